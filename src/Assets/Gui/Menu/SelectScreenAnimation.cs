using System;
using UnityEngine;

[Serializable]
public class SelectScreenAnimation : MonoBehaviour
{
	public virtual System.Collections.IEnumerator DoIntroAnimation()
	{
		float num = 1f;
		while (num > (float)0)
		{
			num = Mathf.MoveTowards(num, (float)0, Time.deltaTime * (float)3);
			float num2;
			float num3 = num2 = num;
			Vector3 vector2;
			Vector3 vector3 = vector2 = transform.localPosition;
			float num4;
			vector3.y = num4 = num3;
			Vector3 vector4;
			transform.localPosition = vector4 = vector3;
			yield return null;
		}
	}

	public virtual void Start()
	{
		StartCoroutine_Auto(DoIntroAnimation());
	}

	public virtual void Main()
	{
	}
}
