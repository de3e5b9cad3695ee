/*
 * Calls ResetOptionsDefaults on the assigned MMGlobalState when it receives a finger-up event.
 */
using System;
using UnityEngine;

[Serializable]
public class RestoreDefaults : MonoBehaviour
{
	public MMGlobalState MMGlobalState;

	public virtual void OnFingerUp(){
		MMGlobalState.ResetOptionsDefaults();
	}

	public new virtual void Main()
	{
	}

}
