/*
 * On finger-up, restarts the game by running RestartGame as a coroutine on the player object held
 * by the GlobalState instance.
 */
using UnityEngine;

[System.Serializable]
public class PlayAgain : MonoBehaviour{
	// Public Fields
	public PlayAgain () 
	{
	}
	
	public virtual   void  OnFingerUp (){
		StartLevel();
	}
	
	public virtual   void  StartLevel (){
		GlobalState.GetInstance().playerObject.StartCoroutine_Auto(GlobalState.GetInstance().playerObject.RestartGame()) ;
	}
	
	public virtual   void  Main (){
	}
	
}
