/*
 * Randomly switches off about 40% of headlights when they start.
 */
using UnityEngine;

[System.Serializable]
public class Headlights : MonoBehaviour
{

	virtual public void Start ()
	{
		
		// The integer Range excludes 5, so the result is 0–4; 3 or 4 means off, a 2 in 5 chance.
		int hlOddsToBeOff = Random.Range(0,5);
		
		if (hlOddsToBeOff > 2)
			this.gameObject.SetActiveRecursively(false);
		
	}

}
