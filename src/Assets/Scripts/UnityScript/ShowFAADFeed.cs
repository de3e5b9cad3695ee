/*
 * Calls Tapjoy.ShowVirtualGoods when it receives a finger-up event.
 */
using System;
using UnityEngine;

[Serializable]
public class ShowFAADFeed : MonoBehaviour
{
	public virtual void OnFingerUp(){
		Tapjoy.ShowVirtualGoods();
	}

	public new virtual void Main()
	{
	}

}
