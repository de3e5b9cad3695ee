/*
 * Locks the object's world rotation to its value at Start, ignoring parent rotation.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class NoInfluenceOfRotationFromParent : MonoBehaviour
{
	private Quaternion OrgRotation;
	
	public virtual void Start()
	{
		OrgRotation = transform.rotation;
	}
	
	/// <summary>
	/// Runs after Update, so rotation changes made there are overwritten each frame.
	/// </summary>
	public virtual void LateUpdate()
	{
		transform.rotation = OrgRotation;
	}
	
	public virtual void Main()
	{
	}
}
