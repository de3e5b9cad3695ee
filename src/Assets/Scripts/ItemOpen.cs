/*
 * Animates a store item opening and closing over actionTime seconds by lerping its z scale and
 * local height. Each frame it asks the StoreItemHandler to move the other items by the same
 * percent. OpenItem and CloseItem only act on an Idle item, so one animation finishes before
 * another starts. The description text and buy button appear when opening ends and are hidden as
 * soon as closing begins.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class ItemOpen : MonoBehaviour
{
	public float actionTime = 0.2f;
	private float openAmount = 0.5f;
	private float startTime;
	private float closedScale;
	private float openScale;
	private float startPosY;
	private float endPosY;
	private float percent;
	
	public bool itemIsOpen;
	public string description;
	public TextMesh descriptionText;
	public GameObject buyButton;
	public StoreItemHandler stItemHandler;
	private float oldPosition;
	
	[HideInInspector]
	public ItemState curItemState;
	
	
	//Initialization
	public virtual void Awake()
	{
		// This 0.08 replaces the field's initial value. The open scale is therefore closedScale
		// plus 0.08, and endPosY is 0.04 times 1.165, about 0.047.
		openAmount = 0.08f;
		closedScale = transform.localScale.z;
		openScale = closedScale + openAmount;
		startPosY = transform.localPosition.y;
		
		
		//y end pos = amount scaled * default y * the dist from origin
		endPosY = (openAmount / 2) * 1.165f;
		
		itemIsOpen = false;
		curItemState = ItemState.Idle;
	}
	
	

	public virtual void Update()
	{
		
		switch(curItemState)
		{
			case ItemState.Idle:
				return;
			
			case ItemState.Open:
			
				//set percent move with respect to time
				percent = Mathf.Min( (Time.time - startTime) / actionTime, 1);
				
				//set this as old pos to know which direction were going in
				oldPosition = transform.localPosition.y;
				
				//scale
				var newScale = Mathf.Lerp(closedScale, openScale, percent);
				var openingScale = transform.localScale;
				openingScale.z = newScale;
				transform.localScale = openingScale;
				
				//position
				var newPosY = Mathf.Lerp(startPosY, endPosY, percent);
				var openingPosition = transform.localPosition;
				openingPosition.y = newPosY;
				transform.localPosition = openingPosition;
				
				//move other items
				stItemHandler.MoveOtherItems(transform.parent.localPosition.y, true, percent);
				
				
				if(percent >= 1)
				{
					curItemState = ItemState.Idle;
					descriptionText.gameObject.SetActiveRecursively(true);
					descriptionText.text = description;
					buyButton.SetActiveRecursively(true);
				}
				
				break;
				
			case ItemState.Close:
				percent = Mathf.Min( (Time.time - startTime) / actionTime, 1);	
				
				
				
				oldPosition = transform.localPosition.y;
				var newScale1 = Mathf.Lerp(openScale, closedScale, percent);
				var closingScale = transform.localScale;
				closingScale.z = newScale1;
				transform.localScale = closingScale;
				

				var newPosY1 = Mathf.Lerp(endPosY, startPosY, percent);
				var closingPosition = transform.localPosition;
				closingPosition.y = newPosY1;
				transform.localPosition = closingPosition;
				
				stItemHandler.MoveOtherItems(transform.parent.localPosition.y, false, percent);
				
				if(percent >= 1)
					
					curItemState = ItemState.Idle;
				
				break;
			}
	}
	
	
	
	
	public virtual void OpenItem()
	{
		if(curItemState != ItemState.Idle) return;
		
		// Called before the state changes, so it runs ahead of the first MoveOtherItems call from
		// Update.
		stItemHandler.GetCurrentItemTransforms();
		
		curItemState = ItemState.Open;
		itemIsOpen = true;
		startTime = Time.time;
	}
	
	

	public virtual void CloseItem()
	{
		if(curItemState != ItemState.Idle) return;
		
		stItemHandler.GetCurrentItemTransforms();
		
		curItemState = ItemState.Close;
		
		// Hidden at the start of closing, unlike opening, which shows them only when its animation
		// completes.
		descriptionText.gameObject.SetActiveRecursively(false);
		
		buyButton.SetActiveRecursively(false);
		
		itemIsOpen = false;
		startTime = Time.time;
	}
	
	

	public virtual IEnumerator OnFingerUp()
	{
		if(curItemState != ItemState.Idle) yield break;
		
		if(!itemIsOpen)
		{
			//If some other item is open, close it and then open this one
			if(stItemHandler.CloseAllItems())
			{
				// When CloseAllItems returns true, opening waits one animation length plus a frame
				// before this item opens.
				yield return new WaitForSeconds(actionTime + Time.deltaTime);
				OpenItem();
			}
			else
				OpenItem();
		}
		else
			CloseItem();
	}	
}
