using System;
using UnityEngine;

[Serializable]
public class SelectScreenAnimation : MonoBehaviour
{
	public virtual System.Collections.IEnumerator DoIntroAnimation()
	{
		float num = 1f;
		while (num > 0f)
		{
			num = Mathf.MoveTowards(num, 0f, Time.deltaTime * 3f);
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
