/*
 * On OnFingerUp, calls ScrollBack on the stats, then ScrollCenterRight on the text UI, ending one
 * frame later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LeftArrow : MonoBehaviour
{
	public ScrollTextUiStats ScrollTextUiStats;
	public ScrollTextUi ScrollTextUi;

	virtual public IEnumerator OnFingerUp ()
	{
		ScrollTextUiStats.ScrollBack();
		ScrollTextUi.ScrollCenterRight();
		yield return null;
	}

	virtual public void Main ()
	{
	}

}
