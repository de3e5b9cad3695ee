/*
 * Slides this object's local position with time-based coroutines: Scroll along x, ScrollY along y,
 * each easing from start to end over a duration and finishing exactly at end. The x helpers move
 * between 0 and ±0.5 on either side; the y helpers start from the current y, so a move can begin
 * wherever the object now sits.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ScrollTextUi : MonoBehaviour
{
	/// <summary>
	/// Clamping elapsed over duration keeps t in 0..1; smooth picks SmoothStep easing over a
	/// straight Lerp.
	/// </summary>
	public virtual IEnumerator Scroll(float start, float end, float duration, bool smooth)
	{
		float startTime = Time.time;
		while (true)
		{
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
	
	/// <summary>
	/// Same timing as Scroll, but writes the y coordinate and leaves x and z alone.
	/// </summary>
	public virtual IEnumerator ScrollY(float start, float end, float duration, bool smooth)
	{
		float startTime = Time.time;
		while (true)
		{
			float t = MathS.Clamp((Time.time - startTime) / duration, 0f, 1f);
			if (smooth)
			{
				Vector3 p = transform.localPosition;
				p.y = MathS.SmoothStep(start, end, t);
				transform.localPosition = p;
			}
			else
			{
				Vector3 p = transform.localPosition;
				p.y = MathS.Lerp(start, end, t);
				transform.localPosition = p;
			}
			if (!(t < 1f))
			{
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// The CenterRight and CenterLeft calls bring the object in from 0.5 or -0.5 to x 0, while
	/// ScrollRight and ScrollLeft send it from 0 out to those sides.
	/// </summary>
	public virtual void ScrollCenterRight()
	{
		StartCoroutine(Scroll(0.5f, 0f, 0.15f, true));
	}

	public virtual void ScrollCenterLeft()
	{
		StartCoroutine(Scroll(-0.5f, 0f, 0.15f, true));
	}

	public virtual void ScrollRight()
	{
		StartCoroutine(Scroll(0f, 0.5f, 0.15f, true));
	}

	public virtual void ScrollLeft()
	{
		StartCoroutine(Scroll(0f, -0.5f, 0.15f, true));
	}

	/// <summary>
	/// Starting at the current y means calling this mid-move continues from there without a jump.
	/// </summary>
	public virtual void ScrollUp()
	{
		StartCoroutine(ScrollY(transform.localPosition.y, 0.7f, 0.15f, true));
	}

	public virtual void ScrollDown()
	{
		StartCoroutine(ScrollY(transform.localPosition.y, 0.05319344f, 0.15f, true));
	}

	public new virtual void Main()
	{
	}

}
