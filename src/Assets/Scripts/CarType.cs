/*
 * Holds spawn settings for one car type and a pool of car objects, from which GetFreeCar hands out
 * the first inactive one.
 */
using UnityEngine;
[System.Serializable]
public class CarType {
	public GameObject carPrefab;
	public int chance;
	public float spawnOffset;
	public int chanceSum;
	public int[] laneChances;
	public int laneSum;
	public float carLength;
	public int poolSize = 12;
	internal GameObject[] pool;
	public virtual GameObject GetFreeCar(){
		if (pool == null)
			Debug.LogWarning(("Null pool: "+carPrefab.name));	
		foreach (var current in pool) {
			if (!current.active)
				return current;
		}
		// Reached only when every pooled car is active.
		Debug.LogWarning(("Ran out of free cars in pool for "+carPrefab.name));
		return null;
	}
}
