/*
 * Opens a fixed web address externally when a finger lifts.
 */
using UnityEngine;

[System.Serializable]
public class WatchTheVideo : MonoBehaviour {

	public virtual void OnFingerUp (){
		Application.OpenURL("http://www.youtube.com/watch?v=VIDEO_ID");
	}
}
