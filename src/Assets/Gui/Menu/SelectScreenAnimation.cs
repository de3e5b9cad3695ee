/*
 * On Start, lowers the local y from 1 to 0 at 3 units per second, one step per frame, taking about
 * a third of a second.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectScreenAnimation : MonoBehaviour
{
	public virtual System.Collections.IEnumerator DoIntroAnimation()
	{
		float height = 1f;
		while (height > 0f)
		{
			height = Mathf.MoveTowards(height, 0f, Time.deltaTime * 3f);
			Vector3 position = transform.localPosition;
			position.y = height;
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
