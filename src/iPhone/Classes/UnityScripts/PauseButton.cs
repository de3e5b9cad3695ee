/*
 * On finger-up, pauses the game through the global state, hides this button and activates the
 * pause menu with all its children; Restart deactivates the menu again.
 */
using UnityEngine;

[System.Serializable]
public class PauseButton : MonoBehaviour{
	// Public Fields
	public playerScript plyrScript ;
	public GameObject pauseMenu ;
	public GlobalState glblState ;
	public PauseButton () 
	{
	}
	
	public virtual   void  OnFingerUp (){
		glblState.PauseGame();
		// Deactivating this object stops it from getting further finger-ups while the menu is
		// open.
		this.gameObject.active = false;
		pauseMenu.SetActiveRecursively(true);
	}
	
	public virtual   void  Restart (){
		pauseMenu.SetActiveRecursively(false);
	}
	
	public virtual   void  Main (){
	}
	
}
