/*
 * Holds a scenario prefab plus runtime state hidden from the Inspector: its items, current index,
 * start distance and spawn offset.
 */
using UnityEngine;
[System.Serializable]
public class ScenarioDef {
	public GameObject scenarioPrefab;
	[HideInInspector]
	public ScenarioWarnings scenarioWarnings;
	[HideInInspector]
	internal ScenarioItem[] items;
	[HideInInspector]
	public int currentIndex;
	[HideInInspector]
	public float scenarioStartDist;
	[HideInInspector]
	public float scenarioSpawnOffset;
}
