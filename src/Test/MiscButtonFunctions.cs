/*
 * On finger release, acts on functionType: GetMoreCoins shows Tapjoy offers, and any other value
 * does nothing.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class MiscButtonFunctions : MonoBehaviour
{
	public MiscButtonFunctionType functionType;
	
	public virtual void OnFingerUp()
	{
		switch(functionType)
		{
		case MiscButtonFunctionType.GetMoreCoins:
			Tapjoy.ShowOffers();
			break;
		}
	}
	
	public virtual void Main()
	{
	}
}
