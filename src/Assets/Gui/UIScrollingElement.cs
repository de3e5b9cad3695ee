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
		switch (scrollAxis)
		{
		case 0:
		{
			float num = scrollStartPos;
			Vector3 vector = transform.localPosition;
			float num2;
			vector.x = num2 = num;
			Vector3 vector2;
			transform.localPosition = vector2 = vector;
			break;
		}
		case 1:
		{
			float num3 = scrollStartPos;
			Vector3 vector3 = transform.localPosition;
			float num4;
			vector3.y = num4 = num3;
			Vector3 vector4;
			transform.localPosition = vector4 = vector3;
			break;
		}
		case 2:
		{
			float num5 = scrollStartPos;
			Vector3 vector5 = transform.localPosition;
			float num6;
			vector5.z = num6 = num5;
			Vector3 vector6;
			transform.localPosition = vector6 = vector5;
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
		Vector3 vector = transform.localPosition;
		vector[scrollAxis] = scrollEndPos;
		transform.localPosition = vector;
		finishedScrolling = false;
	}

	public virtual System.Collections.IEnumerator Scroll(int axis, float start, float end, float duration, bool smooth)
	{
		finishedScrolling = false;
		float startTime = Time.time;
		for (;;)
		{
			float t = MathS.Clamp((Time.time - startTime) / duration, (float)0, 1f);
			float num = default(float);
			if (smooth)
			{
				num = MathS.SmoothStep(start, end, t);
			}
			else
			{
				num = MathS.LerpUnclamped(start, end, t);
			}
			switch (axis)
			{
			case 0:
			{
				float num2 = num;
				Vector3 vector;
				Vector3 vector2 = vector = transform.localPosition;
				float num3;
				vector2.x = num3 = num2;
				Vector3 vector3;
				transform.localPosition = vector3 = vector2;
				break;
			}
			case 1:
			{
				float num4 = num;
				Vector3 vector4;
				Vector3 vector5 = vector4 = transform.localPosition;
				float num5;
				vector5.y = num5 = num4;
				Vector3 vector6;
				transform.localPosition = vector6 = vector5;
				break;
			}
			case 2:
			{
				float num6 = num;
				Vector3 vector7;
				Vector3 vector8 = vector7 = transform.localPosition;
				float num7;
				vector8.z = num7 = num6;
				Vector3 vector9;
				transform.localPosition = vector9 = vector8;
				break;
			}
			}
			if (!(t < 1f))
			{
				break;
			}
			yield return null;
		}
		finishedScrolling = true;
	}

	public virtual void Main()
	{
	}
}
