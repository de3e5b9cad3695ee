/*
 * On finger-up, requests an app store purchase of itemToPurchase unless it is already bought;
 * OnUnlocked wiggles the button and plays the matching character sound.
 */
using UnityEngine;

[System.Serializable]
public class PurchaseItemButton : MonoBehaviour{
	// Public Fields
	public CharIconSelector charSelector ;
	public string itemToPurchase ;
	public PurchaseItemButton () 
	{
		itemToPurchase = string.Empty;
	}
	
	public virtual   void  OnFingerUp (){
		// Owned items return early, so no second store request is made.
		if ((bool) LaneSplitterPurchases.IsBikePurchased(itemToPurchase))
		{
			return ;
		}
		AppStore.RequestPurchase(itemToPurchase);
	}
	
	public virtual   void  OnUnlocked (){
		StartCoroutine(GarletecUtils.Wiggle(transform));
		charSelector.PlayCharSound(itemToPurchase);
	}
	
	public virtual   void  Main (){
	}
	
}
