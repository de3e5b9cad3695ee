/*
 * A finger release spends points on itemToPurchase unless LaneSplitterPurchases reports it already
 * bought; OnUnlocked wiggles the button and plays the item's sound through charSelector.
 */
using System;
using UnityEngine;

[Serializable]
public class UnlockTapjoyItemButton : MonoBehaviour
{
	public CharIconSelector charSelector;

	public string itemToPurchase;

	public UnlockTapjoyItemButton()
	{
		itemToPurchase = string.Empty;
	}

	public virtual void OnFingerUp()
	{
		if (!LaneSplitterPurchases.IsBikePurchased(itemToPurchase))
		{
			AppStore.SpendTapPoints(itemToPurchase);
		}
	}

	public virtual void OnUnlocked()
	{
		StartCoroutine(GarletecUtils.Wiggle(transform));
		charSelector.PlayCharSound(itemToPurchase);
	}

	public virtual void Main()
	{
	}
}
