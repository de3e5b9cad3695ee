/*
 * Slides an element along one local axis (0 x, 1 y, 2 z) from scrollStartPos to the position it
 * had in Awake. OnEnable snaps it to the start and, if scrollOnStart, waits yieldOnStartTime and
 * then scrolls in. DoScrollBack runs the same motion in reverse. OnDisable returns the element to
 * its resting position, and finishedScrolling lets other code poll whether the last Scroll has
 * completed.
 */
using System;
using UnityEngine;

[Serializable]
public class UIScrollingElement : MonoBehaviour
{
	public float yieldOnStartTime;

	public bool scrollOnStart;

	public int scrollAxis;

	public float scrollStartPos;

	public float scrollDuration;

	public bool scrollSmooth;

	[HideInInspector]
	public bool finishedScrolling;

	/// <summary>
	/// Captured once in Awake; every scroll-in ends here and OnDisable restores it.
	/// </summary>
	private float scrollEndPos;

	public UIScrollingElement()
	{
		scrollOnStart = true;
		scrollDuration = 0.15f;
		scrollSmooth = true;
	}

	public virtual System.Collections.IEnumerator DoScroll()
	{
		finishedScrolling = false;
		yield return new WaitForSeconds(yieldOnStartTime);
		yield return StartCoroutine_Auto(Scroll(scrollAxis, scrollStartPos, scrollEndPos, scrollDuration, scrollSmooth));
	}

	public virtual System.Collections.IEnumerator DoScrollBack()
	{
		yield return StartCoroutine_Auto(Scroll(scrollAxis, scrollEndPos, scrollStartPos, scrollDuration, scrollSmooth));
	}

	public virtual void Awake()
	{
		scrollEndPos = transform.localPosition[scrollAxis];
	}

	public virtual void OnEnable()
	{
		// An axis outside 0 to 2 leaves the position unchanged here.
		switch (scrollAxis)
		{
		case 0:
		{
			Vector3 position = transform.localPosition;
			position.x = scrollStartPos;
			transform.localPosition = position;
			break;
		}
		case 1:
		{
			Vector3 position = transform.localPosition;
			position.y = scrollStartPos;
			transform.localPosition = position;
			break;
		}
		case 2:
		{
			Vector3 position = transform.localPosition;
			position.z = scrollStartPos;
			transform.localPosition = position;
			break;
		}
		}
		if (scrollOnStart)
		{
			StartCoroutine_Auto(DoScroll());
		}
	}

	public virtual void OnDisable()
	{
		Vector3 position = transform.localPosition;
		position[scrollAxis] = scrollEndPos;
		transform.localPosition = position;
		// Cleared so a re-enabled element starts out not finished.
		finishedScrolling = false;
	}

	public virtual System.Collections.IEnumerator Scroll(int axis, float start, float end, float duration, bool smooth)
	{
		finishedScrolling = false;
		float startTime = Time.time;
		for (;;)
		{
			// e.g. 0.05 s into a 0.15 s scroll gives t of about 0.333.
			float t = MathS.Clamp((Time.time - startTime) / duration, 0f, 1f);
			float axisPos;
			if (smooth)
			{
				axisPos = MathS.SmoothStep(start, end, t);
			}
			else
			{
				// t is already clamped, so the unclamped lerp stays between start and end.
				axisPos = MathS.LerpUnclamped(start, end, t);
			}
			switch (axis)
			{
			case 0:
			{
				Vector3 position = transform.localPosition;
				position.x = axisPos;
				transform.localPosition = position;
				break;
			}
			case 1:
			{
				Vector3 position = transform.localPosition;
				position.y = axisPos;
				transform.localPosition = position;
				break;
			}
			case 2:
			{
				Vector3 position = transform.localPosition;
				position.z = axisPos;
				transform.localPosition = position;
				break;
			}
			}
			if (!(t < 1f))
			{
				break;
			}
			yield return null;
		}
		// Set only after t reaches 1; a scroll stopped early by disabling leaves it false.
		finishedScrolling = true;
	}

	public virtual void Main()
	{
	}
}
