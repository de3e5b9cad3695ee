using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal class RoadStripPoolEntry {
	public GameObject[] strips;
	public uint nextStripIndex;
	
	public virtual GameObject GetNextStrip() {
		// Alternates between exactly two instances, so strips needs at least two. The uint counter
		// wraps to 0 after an even count, so the alternation survives overflow.
		GameObject nextStrip = strips[nextStripIndex % 2];
		++nextStripIndex;
		return nextStrip;
	}
}

[System.Serializable]
public class RoadSequenceEntry {
	// should randomly pick a prefab from the list and instantiate it ("count" times)
	public bool useRandomSeed = true;
	
	// which strip prefab to select from
	public GameObject[] stripPrefabs;
	
	// number of times to instantiate a strip
	public int count = 6;
	
	public bool endWithTunnel = true;
	
	internal int randomPick, curCount;
	
	public int seed;
	
	// instance-pooled strip objects
	internal RoadStripPoolEntry poolEntry;
}

[System.Serializable]
public class RoadSequence {
	public int curIndex; // not set from inspector
	public RoadSequenceEntry[] entries;
}

[System.Serializable]
public class RoadStripGenerator : MonoBehaviour {
	public int dayOffset;

	public GlobalState globalState;
	
	public float startOffset;
	
	// is it really necessary to provide this?
	public float stripLength = 400;

	public GameObject tunnelPrefab;
	public GameObject instantiatedTunnel;
	
	public GameObject instantiatedCurvedRoad;
	
	private Transform[] strip;
	
	public playerScript playerObject;
	
	public Camera mainCamera;
	
	public trafficDirector td;
	public float cameraTransitionDuration = 3;
	
	private GameObject lastPrefab;

	private float cameraTransitionStartTime;
	private Vector3 defaultCameraPos;
	private Quaternion defaultCameraRot;
	private float switchPos;
    private Vector3 toCameraPos;
	private Quaternion toCameraRot;
	private Vector3 fromCameraPos; 
	private Quaternion fromCameraRot;
	private bool doCameraTransition;
	private  int curSequence;
    private RoadStripPoolEntry[] pool;
    private bool setNextDifficulty = false, setNextEntry = false;
    private int curGameMode;
    private int stripNumber = 0;
    private StoryLevelSettings curStoryLevel;
    private float distStamp;
    private RoadStripSpawnState roadStripSpawnState;
    private bool setNextRoadstripEntry;
	
	public RoadSequence[] sequences;
	
	public virtual void SetNextDifficulty()
	{				
		//this is just a forwarded call because event wiring in the inspector is abused
		globalState.diffProg.NextLevel();
		return;
	}
	
	public virtual void NextInSequence(int sequenceIndex) {
        // In story mode, moving to the next entry also queues a tunnel for the next spawn.
        if (curGameMode == (int)GameMode.StoryMode) {
            setNextRoadstripEntry = true;
        }
        
        curSequence = sequenceIndex;
        
		// cyclic iteration to the next road sequence entry
		RoadSequence s = sequences[curSequence];
		s.curIndex++;
		// The index wraps to 0, so the entries repeat cyclically.
		if (s.curIndex >= s.entries.Length)
			s.curIndex = 0;
	}
	
	// instantiate the next strip to attach
	public virtual Transform SpawnNextStrip(Vector3 pos) {
		// instantiate
		GameObject newStrip = null;
        GameObject instantiatedPrefab = null;
        
        RoadSequence s = sequences[curSequence];
        RoadSequenceEntry entry = s.entries[s.curIndex];
        
        // if the next sequence entry was requested, spawn a tunnel first
        if (setNextRoadstripEntry) {
            roadStripSpawnState = RoadStripSpawnState.Tunnel;
            setNextRoadstripEntry = false;
        }
        
        // if it was set to go to the next difficulty, set the distStamp to the distance traveled
        // so we can keep track of when we should activate the next difficulty
        if (setNextDifficulty) {
            distStamp = playerObject.distanceTraveled;
            setNextDifficulty = false;
        }
        
        if (roadStripSpawnState == RoadStripSpawnState.RoadSequenceIndex)
        {
            // The count is raised before the check. With count 6, the sixth strip still comes from
            // this entry and the tunnel follows it. Without endWithTunnel the entry repeats until
            // NextInSequence moves curIndex.
            entry.curCount++;
            if (entry.curCount >= entry.count)
            {
                if (entry.endWithTunnel)
                    roadStripSpawnState = RoadStripSpawnState.Tunnel;
                entry.curCount = 0;
            }
            instantiatedPrefab = entry.stripPrefabs[entry.randomPick];
            newStrip = entry.poolEntry.GetNextStrip();
        } 
        else if (roadStripSpawnState == RoadStripSpawnState.Tunnel)
        {
            // There is one tunnel instance; the Tunnel state always hands back to the sequence
            // state for the following strip.
            newStrip = instantiatedTunnel;
            instantiatedPrefab = tunnelPrefab;
            roadStripSpawnState = RoadStripSpawnState.RoadSequenceIndex;
        }
        
        newStrip.SetActiveRecursively(true);
		
        RoadStrip stripScript = newStrip.GetComponent(typeof(RoadStrip)) as RoadStrip;
		stripScript.globalState = globalState;
		
        Transform newStripTransform = newStrip.transform;

		// reposition newly instatiated (or pool-retrieved) strip
        newStripTransform.position = pos;
		
		// The material is re-rolled only when the prefab changes. Runs of the same prefab keep one
		// look, and the per-entry seed from Restart keeps it the same for the day.
		if (lastPrefab != instantiatedPrefab)
            stripScript.RandomizeMaterial(entry.seed);
		
		lastPrefab = instantiatedPrefab;
		
		return newStripTransform;
	}
	
	// Update is called once per frame
	public virtual void Update() {
        if (setNextDifficulty) {
            // The next level fires 100 units of travel after the stamp taken in SpawnNextStrip.
            if (playerObject.distanceTraveled > distStamp + 100)
            {
                setNextDifficulty = false;
                globalState.diffProg.NextLevel();
            }
        }
        
        // Deactivating the outgoing strip before spawning matters: with two instances per prefab,
        // the next pool pick for the same prefab is often this very object, and SpawnNextStrip
        // reactivates it.
        if (strip[0].position.z >= switchPos) {
            // get position of last strip ("old" strip)
            Vector3 oldPosition = strip[0].position;
			
			// deactivate strip
			strip[0].gameObject.SetActiveRecursively(false);
			
			// move "new" strip to "old" slot
			strip[0] = strip[1];
			
            // make last strip the new strip, and spawn a new strip at the old position
            strip[1] = SpawnNextStrip(new Vector3(0, 0, oldPosition.z - stripLength * 2));
        }
		
		float nextZpos = strip[0].position.z + playerObject.playerSpeed*Time.deltaTime;
		strip[0].position = new Vector3(
									strip[0].position.x,
									strip[0].position.y,
									nextZpos);
									
		nextZpos = strip[1].position.z + playerObject.playerSpeed*Time.deltaTime;
		strip[1].position = new Vector3(
									strip[1].position.x,
									strip[1].position.y,
									nextZpos);
	}
	
    public virtual void StartCameraTransition(Vector3 p, Quaternion r, float delay) {
		fromCameraPos = mainCamera.transform.position;
		fromCameraRot = mainCamera.transform.rotation;
		
		toCameraPos = p;
		toCameraRot = r;
		
		// The delay pushes the start time forward; until then the camera is left untouched.
		cameraTransitionStartTime = Time.time + delay;
		doCameraTransition = true;
	}
	public virtual void AdvanceCameraTransition() {
		if (!doCameraTransition)
			return;
		
		if (Time.time >= cameraTransitionStartTime) {
			float pct = Mathf.Clamp(
							(Time.time - cameraTransitionStartTime) / cameraTransitionDuration,
							0, 1);
			// At the end the exact target is set, so no interpolation error remains; later calls
			// keep reapplying it.
			if (pct >= 1.0) {
				mainCamera.transform.position = toCameraPos;
				mainCamera.transform.rotation = toCameraRot;
			} else
			{
				// SmoothStep eases in and out over the duration.
				pct = Mathf.SmoothStep(0, 1.0f, pct);
				mainCamera.transform.position = Vector3.Lerp(fromCameraPos, toCameraPos, pct);
				mainCamera.transform.rotation = Quaternion.Slerp(fromCameraRot, toCameraRot, pct);
			}
		}
	}
	
	public virtual int ComparePrefabs(GameObject x, GameObject y) 
    {
		// string.CompareTo is culture-sensitive, so the order depends on the current culture.
		return x.name.CompareTo(y.name);
	}
	
	public virtual void Restart() {
        BikeSettings bikeSettings;
        int curLevel;
        
        if (curGameMode == (int)GameMode.StoryMode) {
            bikeSettings = BikeSettings.GetBikeSettings();
            curLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
            curStoryLevel = bikeSettings.storyModeSettings.GetStoryLevel(curLevel);
            
            if (BikeSettings.CheckCurrentStoryModeReferences(curLevel)) {
                // The inspector sequences are replaced only when the references check passes and
                // the level has entries; otherwise the existing ones are kept.
                if (curStoryLevel.roadSequence.entries.Length > 0) {
                    sequences = new RoadSequence[1];
                    sequences[0] = curStoryLevel.roadSequence;
                } else {
                    Debug.LogError("No levels have been specified for level " + curLevel + " on " + bikeSettings.bikeModel.name + "'s story mode");
                }
            }
            
            setNextRoadstripEntry = false;
        }
        
        roadStripSpawnState = RoadStripSpawnState.RoadSequenceIndex;
        
        // save old seed, set to deterministic date-based seed
        int oldSeed = UnityEngine.Random.seed;
        DateTime now = DateTime.Today;
		int day = now.DayOfYear + dayOffset;
		// The same calendar day and dayOffset give the same rolls, so every run that day builds
		// the same road.
		UnityEngine.Random.seed = now.Year * 99 + day * 11;
		
		
		// re-roll roadsequence (before other logic!)
		
		// init sequences
		foreach (RoadSequence s in sequences) {
			s.curIndex = 0;
			// randomPick must be rolled before the casual start pick and before the pool binding
			// below, which both read stripPrefabs[randomPick].
			foreach (RoadSequenceEntry entry in s.entries) {
				entry.curCount = 0;
				if (entry.useRandomSeed)
					entry.randomPick = UnityEngine.Random.Range(0, entry.stripPrefabs.Length);
                
                entry.seed = UnityEngine.Random.Range(System.Int32.MinValue, System.Int32.MaxValue);
			}
		}
			
		RoadSequence firstSequence = null;
        if (curGameMode == (int)GameMode.Casual) {
		    // pick starting road sequence:
		    //  - gather the starting sequence's road strip prefabs into a set
		    //  - alphabetize them
		    //  - use roll over day to index into sorted set to pick starting strip prefab
		    //  - iterate over the starting sequence's entries to find the cached RoadStripEntry that
		    //    contains the starting strip chosen above
		    
            firstSequence = sequences[globalState.diffProg.FirstRoadstripSequence()];
            
            HashSet<GameObject> allPrefabs = new HashSet<GameObject>();
            UnityScript.Lang.Array allPrefabsSorted = new UnityScript.Lang.Array();
            foreach (RoadSequenceEntry e in firstSequence.entries)
                foreach (GameObject obj in e.stripPrefabs)
                    allPrefabs.Add(obj);
			foreach (GameObject prefab in allPrefabs)
				allPrefabsSorted.Add(prefab);	
            
            // HashSet enumeration order is not defined, so the prefabs are sorted by name to make
            // the day index stable. With 5 prefabs and day 37, index 2 is chosen.
            allPrefabsSorted.Sort(delegate(object x, object y) {
            return ComparePrefabs(((GameObject)x), ((GameObject)y));
            });
            object selectedPrefab = allPrefabsSorted[day % allPrefabsSorted.length];

			// find sequence slot
            for (int i = 0; i < firstSequence.entries.Length; ++i) {
                RoadSequenceEntry e = firstSequence.entries[i];
                // Only an entry whose rolled pick is the selected prefab matches. If none does,
                // curIndex keeps the 0 set above.
                if (e.stripPrefabs[e.randomPick] == selectedPrefab) {
                    firstSequence.curIndex = i;
                    break;
                }
            }
        } else {
            stripNumber = 0;
            firstSequence = sequences[globalState.diffProg.FirstRoadstripSequence()];
			
            firstSequence.curIndex = 0;
        }
        
        // restore old seed
        UnityEngine.Random.seed = oldSeed;
		
		curSequence = globalState.diffProg.FirstRoadstripSequence();
		lastPrefab = null;
		
		// With stripLength 400, the leading strip is recycled once its centre passes z = 380.
		switchPos = stripLength - 20;
		strip = new Transform[2];
		
		// Assemble pool of Strip objects.  for each unique prefab specified, instantiate 2 objects
		// and use them in the RoadStrip object pool.
		HashSet<GameObject> uniquePrefabs = new HashSet<GameObject>();
		foreach (RoadSequence sequence in sequences)
			foreach (RoadSequenceEntry entry in sequence.entries)
				foreach (GameObject prefab in entry.stripPrefabs)
					uniquePrefabs.Add(prefab);
		
		// copy the prefabs into an indexable array
		UnityScript.Lang.Array uniquePrefabList = new UnityScript.Lang.Array();
		foreach (GameObject prefab in uniquePrefabs)
			uniquePrefabList.Add(prefab);
		
		// if we have an existing list of Strip objects, destroy them
		if (pool != null && pool.Length > 0) {
			for (var i = 0; i < pool.Length; ++i) {
				for (var j = 0; j < pool[i].strips.Length; ++j) {
					Destroy(pool[i].strips[j]);
				}
			}
		}
		
        if (instantiatedTunnel != null) {
            Destroy(instantiatedTunnel);
        }
        
		// Each unique prefab gets two instances, matching the two on-screen slots.
		pool = new RoadStripPoolEntry[uniquePrefabs.Count];
		
		var poolIndex = 0;
		foreach (GameObject prefab in uniquePrefabList) {
			// allocate double buffer
			pool[poolIndex] = new RoadStripPoolEntry();
			pool[poolIndex].strips = new GameObject[2];
			for (var i = 0; i < 2; ++i) {
				pool[poolIndex].strips[i] = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
				pool[poolIndex].strips[i].SetActiveRecursively(false);
			}
			pool[poolIndex].nextStripIndex = 0;
			++poolIndex;
		}

		// go through all of our sequences, and set the "poolEntry" property for each entry
		foreach (var sequence in sequences) {
			foreach (var entry in sequence.entries) {
				// simple linear search.
				var prefab = entry.stripPrefabs[entry.randomPick];
				// The pool was built in uniquePrefabList order, so the list index equals the pool
				// index.
				for (var i = 0; i < uniquePrefabList.length; ++i) {
					if (uniquePrefabList[i] == prefab) {
						entry.poolEntry = pool[i];
						break;
					}
				}
			}
		}

		instantiatedTunnel = Instantiate(tunnelPrefab) as GameObject;		
		instantiatedTunnel.SetActiveRecursively(false);
		
        foreach (RoadStripPoolEntry e in pool)
            foreach (GameObject g in e.strips)
			    g.SetActiveRecursively(false);
		
		// change to supply initial position
		strip[0] = SpawnNextStrip(new Vector3(0, 0, stripLength * 0.5f + startOffset));
		strip[1] = SpawnNextStrip(new Vector3(0, 0, stripLength * 0.5f - stripLength + startOffset));
	}
	
	public virtual void Start() {
        curGameMode = PlayerPrefs.GetInt("GameMode", 0);
		Restart();
	}
}
