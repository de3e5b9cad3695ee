/*
 * At start, moves this object to a fixed local position when the screen height exceeds 1.5 times
 * its width.
 */
using System;
using UnityEngine;

[Serializable]
public class SetUiView : MonoBehaviour
{
	public float scaleX;

	public float scaleY;

	public virtual void Start(){
		scaleX = Screen.width * 0.5f + Screen.width;
		scaleY = Screen.height;
		// For example, 640x1136 gives scaleX 960, which is below 1136, so the object moves.
		if (!(scaleX >= scaleY))
		{
			transform.localPosition = new Vector3(2.546236E-06f, -1.615845E-07f, 0.0432965f);
		}
	}

	public new virtual void Main()
	{
	}
}
