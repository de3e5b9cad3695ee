using UnityEngine;

[System.Serializable]
public class WheeliePoseAnimationBundle
{
	
	public string poseName;			// descriptive name of the pose
	public float poseSensitivity;	// min lift value before the animation activates
	public bool duringWheelie;		// should we apply this during a wheelie?
	public bool duringDriving;		// should we apply this when the player is driving normally?
	public AnimationClip startAnimation;	// animation to play when the pose starts
	public AnimationClip loopAnimation;	// animation to play when the pose is maxed out
	public AnimationClip endAnimation;	// animation to play when the pose ends

	public WheeliePoseAnimationBundle () 
	{
	
	}
}
