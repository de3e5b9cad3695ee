/*
 * Spawns menu traffic. Start builds four inactive instances of each car prefab. At random
 * intervals, Update takes an inactive instance of a weighted-random variant and restarts it in a
 * random lane.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class MenuCarPool
{
	public moveCar[] cars;
}

[System.Serializable]
public class trafficDirectorMenu : MonoBehaviour
{
	public moveCar[] cars;
	public Vector3 lanePositions = new Vector3(-3,0,3);
	public Vector3 laneSpeeds = new Vector3(6,8,10);
	public Vector2 carFrequencyRange = new Vector2(10,30);
	public float[] carChances;
	public float carSpawnZ;
	public int[] lockoutLanes = new int[3];
	
	private MenuCarPool[] pool;
	private AudioSource camAudio;
	private float[] carChanceSums;
	private float totalSum;
	private float nextSpawnTime; 
	
	/// <summary>
	/// Unions the bounds of the object's own renderer and every child renderer. With no renderers
	/// it returns an empty bounds at the origin.
	/// </summary>
	public virtual Bounds GetRenderBounds(GameObject obj)
	{
		Bounds bounds = new Bounds();
		int erbIndex = 0;
		Component[] renderers = obj.GetComponentsInChildren(typeof(Renderer));
		if(obj.renderer)
		{
			bounds = obj.renderer.bounds;
			erbIndex = 1;
		}
		
		foreach(Renderer ren in renderers)
		{
			if(erbIndex == 0)
				bounds = ren.bounds;
			else
			{
				bounds.Encapsulate(ren.bounds.min);
				bounds.Encapsulate(ren.bounds.max);
			}
			erbIndex++;
		}
		return bounds;
	}
	
	public virtual void Update()
	{
		if(Time.time < nextSpawnTime)
		{
			return;
		}
		
		int lane = UnityEngine.Random.Range(0,3);
		float xPos = lanePositions[lane];
		float carSpeed = laneSpeeds[lane];
		Vector3 spawnPos = new Vector3(xPos,0,carSpawnZ);
		
		moveCar newCar = null;
		// This is a weighted pick against cumulative sums: chances {2,1,1} give sums {2,3,4}, so a
		// roll of 2.5 selects variant 1. If that variant has no inactive car, later variants are
		// tried, because the roll is also below their sums.
		float roll = UnityEngine.Random.Range(0,totalSum);
		int carVariant = 0;
		foreach(float chance in carChanceSums)
		{
			if(roll <= chance)
			{
				foreach(moveCar poolCar in pool[carVariant].cars)
				{
					if(!poolCar.gameObject.active)
					{
						newCar = poolCar;
						break;
					}
				}
				
				if(newCar != null)
				{
					break;
				}
			}
			carVariant++;
		}
		
		// With no free car, nextSpawnTime stays unchanged, so the spawn is retried next frame.
		if(newCar == null)
		{
			return;
		}
		
		newCar.transform.position = new Vector3(xPos,0,carSpawnZ);
		newCar.Restart();
		nextSpawnTime = Time.time+UnityEngine.Random.Range(carFrequencyRange.x,carFrequencyRange.y);
		// Matches the car's sound volume to the main camera's audio.
		newCar.audio.volume = camAudio.volume;
	}
	
	public virtual void UpdateProbabilities()
	{
		int index = 0;
		totalSum = 0;
		carChanceSums = new float[carChances.Length];
		foreach(float chance in carChances)
		{
			totalSum += chance;
			carChanceSums[index] = totalSum;
			index++;
		}
	}
	
	public virtual void Start()
	{
		pool = new MenuCarPool[cars.Length];
		for(int i=0; cars.Length > i; i++)
		{
			pool[i] = new MenuCarPool();
			pool[i].cars = new moveCar[4];
			for(int j = 0; j<4; j++)
			{
				pool[i].cars[j] = (moveCar)UnityEngine.Object.Instantiate(cars[i],Vector3.zero,Quaternion.Euler(0,180,0));
				pool[i].cars[j].gameObject.SetActiveRecursively(false);
			}
		}
		
		camAudio = Camera.main.audio;
		UpdateProbabilities();
	}

	public virtual void Main()
	{
	}
}
