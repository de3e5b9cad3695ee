/*
 * Deactivates its GameObject and all children on Awake and whenever re-enabled, keeping it hidden.
 */
using UnityEngine;

[System.Serializable]
public class HideObject : MonoBehaviour
{
	public virtual void Awake()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	
	public virtual void OnEnable()
	{
		gameObject.SetActiveRecursively(false);
	}
}
