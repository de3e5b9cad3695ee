/*
 * Slides the stats panel along local x between -0.5 and 0 and tells other components on this
 * object when it becomes active or inactive.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ScrollTextUiStats : MonoBehaviour
{
	public virtual IEnumerator Scroll(float start, float end, float duration, bool smooth)
	{
		float startTime = Time.time;

		for (;;){
			float t = MathS.Clamp((Time.time - startTime) / duration, 0f, 1f);
			if (smooth)
			{
				Vector3 p = transform.localPosition;
				p.x = MathS.SmoothStep(start, end, t);
				transform.localPosition = p;
			}
			else
			{
				Vector3 p = transform.localPosition;
				p.x = MathS.Lerp(start, end, t);
				transform.localPosition = p;
			}
			if (!(t < 1f))
			{
				break;
			}
			yield return null;

		}
	}

	public virtual void ScrollOut()
	{
		StartCoroutine(Scroll(-0.5f, 0f, 0.15f, true));
		// The StatWindow singleton refreshes its stats as the slide starts, and ActivatingUI goes
		// out with the default SendMessage options, which expect some component on this object to
		// receive it.
		StatWindow.GetInstance().RefreshStats();
		SendMessage("ActivatingUI");
	}

	public virtual void ScrollBack(){
		StartCoroutine(Scroll(0f, -0.5f, 0.15f, true));
		SendMessage("DeactivatingUI");
	}

	public new virtual void Main()
	{
	}

}
