/*
 * Serializable data for one store entry: icon, name, description and price text.
 */
using UnityEngine;

[System.Serializable]
public class StoreItem {
	public Material itemIcon;
	public string itemName;
    public string itemDescription;
	public string itemPrice;
	
	private string inventoryAmount;
}
