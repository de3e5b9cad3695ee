/*
 * On finger up, scrolls the main panel right and the stats panel out.
 */
using UnityEngine;

[System.Serializable]
public class menuStats : MonoBehaviour {

	public ScrollTextUi ScrollTextUi;
	public ScrollTextUiStats ScrollTextUiStats;
	
	public virtual void OnFingerUp () {
		ScrollTextUi.ScrollRight();
		ScrollTextUiStats.ScrollOut();
	}
}
