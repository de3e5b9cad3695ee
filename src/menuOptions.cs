/*
 * On finger up, scrolls the main text panel left and the options panel out.
 */
using UnityEngine;

[System.Serializable]
public class menuOptions : MonoBehaviour {

	public ScrollTextUi ScrollTextUi;
	public ScrollTextUiOptions ScrollTextUiOptions;
	
	public virtual void OnFingerUp () {
		ScrollTextUi.ScrollLeft();
		ScrollTextUiOptions.ScrollOut();

	}
}
