/*
 * Turns all audio on or off by setting the global AudioListener volume to 1 or 0.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundOptionOnOff : MonoBehaviour
{
	public virtual void OptionOn(){
		AudioListener.volume = 1f;
	}

	public virtual void OptionOff(){
		AudioListener.volume = 0f;
	}

	public new virtual void Main()
	{
	}

}
