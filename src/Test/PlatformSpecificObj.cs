/*
 * Deactivates its game object, optionally with its children, when the running platform differs
 * from the configured one, checking on both enable and start.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class PlatformSpecificObj : MonoBehaviour
{
	public RuntimePlatform platform;
	public bool recursive = true;
	
	public virtual void PossiblyDisable()
	{
		if(platform != Application.platform)
		{
			if(recursive)
				gameObject.SetActiveRecursively(false);
			else
				gameObject.active = false;
		}
	}
	
	public virtual void OnEnable()
	{
		PossiblyDisable();
	}
	
	public virtual void Start()
	{
		PossiblyDisable();
	}
	
	public virtual void Main()
	{
	}
}
