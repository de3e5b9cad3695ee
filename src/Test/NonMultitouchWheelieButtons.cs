/*
 * Touch-down starts a pose on both the player and the bike state, without a wheelie for trick
 * buttons; lifting or sliding the finger off ends both.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class NonMultitouchWheelieButtons : MonoBehaviour
{
	public bool trickButton;
	public playerScript plyr;
	public BikeState bikeState;
	
	public virtual void OnFingerDown()
	{
		if(trickButton)
			plyr.StartPoseNoWheelie();
		else
			plyr.StartPoseWheelie();
		bikeState.DoPose();
	}
	
	public virtual void OnFingerUp()
	{
		plyr.EndPose();
		bikeState.EndPose();
	}
	
	public virtual void OnFingerOut()
	{
		plyr.EndPose();
		bikeState.EndPose();
	}
	
	public virtual void Main()
	{
	}
}
