using UnityEngine;

[System.Serializable]
public class RoadStrip : MonoBehaviour
{
	// cache attached transform
	private Transform _transform;
	
	// globalState is only used for tunnel activation notifications.  this is a
	// bit odd, but unavoidable since a road strip's tunnel property had to be
	// set before a RoadSequence could be selected at runtime
	public GlobalState globalState;
	
	public bool isTunnel;
	
	private bool enteredTunnel, exitedTunnel;
	
	// material set selection properties
    private int probSum;
    public RoadStripMaterialSet[] materialSets;
	
	// Update is called once per frame
    public virtual void Update() {
        if (isTunnel) {
            if (!enteredTunnel && _transform.position.z >= -80) {
                enteredTunnel = true;
                globalState.diffProg.OnEnterTunnel();
                globalState.trafficDir.OnEnterTunnel();
            } else if (enteredTunnel && !exitedTunnel && _transform.position.z >= 80f) {
                globalState.trafficDir.OnExitTunnel();
                exitedTunnel = true;
            }
        }
    }
	public virtual void Awake() {
		// cache attached transform
		_transform = this.transform;
		
		// cache material set probability sum
		foreach (RoadStripMaterialSet mset in materialSets)
			probSum += mset.probability;
	}
	
	public virtual void OnDisable() {
		// sanity for reenabling this strip
		if (isTunnel) {
			enteredTunnel = false;
			exitedTunnel = false;
		}
	}
	
	// randomizes the material set
	public virtual void RandomizeMaterial(int seed) {
		// no materials to randomize!  return
		if (materialSets.Length == 0)
			return;
		
		// save seed and set to given seed temporarily
		int oldSeed = Random.seed;
		Random.seed = seed;
		
		// select material set to use
		//  - get random value in range [0, probSum)
		//  - iterate through all sets, checking if random value falls inside 
		//    current set's "slot" (ie in range [accumProb, accumProb+set.prob))
		//  - select the current set if the value does fall into the slot range
		//  - increment accumProb by current set's probability to set next "slot" range	
		RoadStripMaterialSet curSet = materialSets[0];
		int random = Random.Range(0, probSum);
		int accumProb = 0;
		foreach (RoadStripMaterialSet mset in materialSets) {
			accumProb += mset.probability;
			if (random < accumProb) {
				curSet = mset;
				break;
			}
		}
		
		// randomize all materials in this set
		foreach (RoadStripMaterial mat in curSet.materials) {
			RoadStripMaterialDiffuse diffuse = mat.diffuse[Random.Range(0, mat.diffuse.Length)];
			mat.material.mainTexture = diffuse.texture;
			if (diffuse.doColorTint)
				mat.material.color = diffuse.colorTint;
			else
				mat.material.color = Color.white;
		}
		
		// restore old random seed!
		Random.seed = oldSeed;
	}
}
