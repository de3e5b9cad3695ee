/*
 * Serializable settings for one car type: pool size, starting level, prefab, spawn probability and
 * three lane probabilities, with constructor defaults.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class CarDifficultyEntry
{
	public CarDifficultyEntry()
	{
		poolSize = 12;
		probability = 100;
		laneProbabilities = new int[]
		{
			50,
			50,
			50
		};
	}


	public int poolSize;

	public int startLevel;

	public GameObject carObject;

	public int probability;

	public int[] laneProbabilities;
}
