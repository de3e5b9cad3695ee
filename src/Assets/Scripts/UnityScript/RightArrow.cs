/*
 * On finger-up, calls ScrollBack on the options scroller, then ScrollCenterLeft on the text
 * scroller, and ends after one yield.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class RightArrow : MonoBehaviour
{
	public ScrollTextUiOptions ScrollTextUiOptions;

	public ScrollTextUi ScrollTextUi;
	
	public virtual IEnumerator OnFingerUp()
	{
		ScrollTextUiOptions.ScrollBack();
		ScrollTextUi.ScrollCenterLeft();
		yield return null;
	}

	public new virtual void Main()
	{
	}

}
