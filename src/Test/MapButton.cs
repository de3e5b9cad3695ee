/*
 * On finger release, sends this button's level number to the tagged story play button.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class MapButton : MonoBehaviour
{
	public int buttonNumber = 0;
	private StoryPlayButton storyPlayButton;
	
	public virtual void Start()
	{
		// Looked up once at Start, so the tagged object must already exist by then.
		storyPlayButton = GameObject.FindWithTag("StoryPlayButton").GetComponent(typeof(StoryPlayButton)) as StoryPlayButton;
		
	}
	
	public virtual void OnFingerUp()
	{
		storyPlayButton.SetLevel(buttonNumber);
	}
	
	public virtual void Main()
	{
	}
}
