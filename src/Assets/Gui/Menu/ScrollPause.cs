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
			float t = MathS.Clamp((Time.time - startTime) / duration, (float)0, 1f);
			if (smooth)
			{
				float num;
				float num2 = num = MathS.SmoothStep(start, end, t);
				Vector3 vector2;
				Vector3 vector3 = vector2 = transform.localPosition;
				float num3;
				vector3.x = num3 = num2;
				Vector3 vector4;
				transform.localPosition = vector4 = vector3;
			}
			else
			{
				float num4;
				float num5 = num4 = MathS.Lerp(start, end, t);
				Vector3 vector7;
				Vector3 vector6 = vector7 = transform.localPosition;
				float num6;
				vector6.x = num6 = num5;
				Vector3 vector8;
				transform.localPosition = vector8 = vector6;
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
		StartCoroutine_Auto(Scroll(-0.07f, (float)0, 0.15f, true));
	}

	public virtual void ScrollBack()
	{
		StartCoroutine_Auto(Scroll((float)0, -0.07f, 0.15f, true));
	}

	public virtual void Main()
	{
	}
}
