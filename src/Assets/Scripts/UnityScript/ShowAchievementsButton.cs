/*
 * Calls GameCenter.ShowAchievements when it receives a finger-up event.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowAchievementsButton : MonoBehaviour
{
	public virtual void OnFingerUp(){
		GameCenter.ShowAchievements();
	}

	public new virtual void Main()
	{
	}

}
