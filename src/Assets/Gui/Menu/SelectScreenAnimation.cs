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
			Vector3 position = transform.localPosition;
			position.y = num;
			transform.localPosition = position;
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
