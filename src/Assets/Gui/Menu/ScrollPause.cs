/*
 * Slides the object along local x between -0.07 and 0 over 0.15 s with smooth easing: ScrollOut
 * moves it to 0, ScrollBack to -0.07.
 */
using System;
using UnityEngine;

[Serializable]
public class ScrollPause : MonoBehaviour
{
	public virtual void Update()
	{
	}

	public virtual System.Collections.IEnumerator Scroll(float start, float end, float duration, bool smooth)
	{
		float startTime = Time.time;
		for (;;)
		{
			// Normalised progress, e.g. 0.075 s into a 0.15 s scroll gives 0.5.
			float t = MathS.Clamp((Time.time - startTime) / duration, 0f, 1f);
			if (smooth)
			{
				float x = MathS.SmoothStep(start, end, t);
				Vector3 position = transform.localPosition;
				position.x = x;
				transform.localPosition = position;
			}
			else
			{
				float x = MathS.Lerp(start, end, t);
				Vector3 position = transform.localPosition;
				position.x = x;
				transform.localPosition = position;
			}
			// The position for t = 1 is written before the loop ends, so the end value is reached
			// exactly.
			if (!(t < 1f))
			{
				break;
			}
			yield return null;
		}
	}

	public virtual void ScrollOut()
	{
		StartCoroutine_Auto(Scroll(-0.07f, 0f, 0.15f, true));
	}

	public virtual void ScrollBack()
	{
		StartCoroutine_Auto(Scroll(0f, -0.07f, 0.15f, true));
	}

	public virtual void Main()
	{
	}
}
