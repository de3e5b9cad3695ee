/*
 * Moves a scenario object along z at the player's speed times variableSpeed. Past
 * deactivateOnPosZ, it deactivates itself and its children.
 */
using UnityEngine;

[System.Serializable]
public class ScenarioObjectMover : MonoBehaviour
{
	public playerScript plyr;
	public float deactivateOnPosZ = 35;
    public float variableSpeed = 1;
	
	public virtual void Awake() {
        // Needs an object tagged Player that carries a playerScript.
        plyr = (GameObject.FindWithTag("Player").GetComponent(typeof(playerScript)) as playerScript);
	}

	// Update is called once per frame
	public virtual void Update () {
		float nextZpos = transform.position.z + plyr.playerSpeed*Time.deltaTime*variableSpeed;
		transform.position = new Vector3(
									transform.position.x,
									transform.position.y,
									nextZpos);
									
		if (transform.position.z > deactivateOnPosZ)
			gameObject.SetActiveRecursively(false);
	}
}
