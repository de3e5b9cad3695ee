using UnityEngine;

[System.Serializable]
public class StoreItemHandler : MonoBehaviour {

    public StoreItem[] storeItems;
    public GameObject defaultItemPrefab;
    private GameObject[] itemReferences;
    private float[] itemPositions;

    public void Start() {
        FillStoreItems();
    }


    public void FillStoreItems() {

        int count = 0;

        // Index i here matches storeItems[i] and itemPositions[i]. GetCurrentItemTransforms and
        // MoveOtherItems depend on that order.
        itemReferences = new GameObject[storeItems.Length];

        float yTranslate = 0.21f;
    
        foreach ( StoreItem item in storeItems ) {
            GameObject itemReference = GameObject.Instantiate( defaultItemPrefab, new Vector3(0, 0 , 0),
                                              Quaternion.Euler(0, 0, 0) ) as GameObject;    //instansiate default prefab
            
            itemReferences[count] = itemReference;                                     // keep track of all the items in the store item array
            
            count++;
            
            itemReference.transform.parent = transform.FindChild("Items");                       // parent the prefab under the items parent game object
            itemReference.transform.localPosition = new Vector3(0.008f, yTranslate, 0);           // first item is positioned under the header
            
            // Each entry sits 0.105 lower than the one before: y = 0.21, 0.105, 0.0, -0.105, and
            // so on.
            yTranslate -= 0.105f;                                            // starting position for second item, second and third item are accounted for in the loop

            
            // Icon, name and price textMesh references for each itemPrefab
            Renderer icon = itemReference.transform.FindChild("ItemIcon").GetComponent<Renderer>();
            TextMesh iconName = itemReference.transform.FindChild("ItemName").GetComponent<TextMesh>();
            TextMesh iconPrice = itemReference.transform.FindChild("ItemPrice").GetComponent<TextMesh>();
            
            icon.material = item.itemIcon;                                  // setting the material of the texture (for rider or background images)
            iconName.text = item.itemName;                                   // setting the name of the item
            iconPrice.text = item.itemPrice;                                 // setting the price of the item
            
            ItemOpen itemOpen = itemReference.transform.FindChild("Background").GetComponent<ItemOpen>();
           
            Transform itemData = itemReference.transform.FindChild("ItemDescription");
            Transform itemBuy = itemReference.transform.FindChild("BuyButton");
            
            itemOpen.buyButton = itemBuy.gameObject;
            
            // The buy button and description start hidden. ItemOpen keeps references to them so it
            // can show them when the entry opens.
            itemBuy.gameObject.SetActiveRecursively(false);
            
            itemOpen.descriptionText = itemData.GetComponent<TextMesh>();
            
            itemData.gameObject.SetActiveRecursively(false);
            
            // breaks the string up into individual lines
            itemOpen.description     = GarletecUtils.WordWrapText(item.itemDescription, 30);
            
            // reference to this script within the item entry, uses when closing the other items when this one is pushed down
            itemOpen.stItemHandler = this;
         }
    }
 
    public bool CloseAllItems() {        // checking all the items back into their resting position (used when another item is pushed down)
        foreach (GameObject itemReference in itemReferences) {
            ItemOpen itemOpen = itemReference.transform.FindChild("Background").GetComponent<ItemOpen>();
        
            // Returns true if an entry was closed, or false if none was open. Any open entries
            // after the first are left as they are.
            if (itemOpen.itemIsOpen) {              // only the one item is open at a time, so exit the loop once we find it
                itemOpen.CloseItem();               // an ItemOpen reference within each item entry, use that to close the item
                return true;
            }
        }
        
        return false;
    }
 
    public void GetCurrentItemTransforms() {
 
        // Must run before a MoveOtherItems sequence. The lerp starts from these stored values, not
        // the live ones, so each percent maps to an absolute position.
        itemPositions = new float[ storeItems.Length ];                      // store of all the item positions
        for (int i = 0; i < storeItems.Length; i++) {
            itemPositions[i] = itemReferences[i].transform.localPosition.y;  // position before we move the items (need to store as they move at different speeds)
        }
    }
 
    public void MoveOtherItems(float startPos, bool down, float percent) {
        int itemCount = 0;
 
        foreach (GameObject itemReference in itemReferences) {
            // Compares each entry's current y with startPos, so only entries lower than the opened
            // one move.
            if (itemReference.transform.localPosition.y < startPos) {        // only items below the opened one are moved
                if (down) {                                    // moving the other items down to make space for the last one (clicked on item)
                    // Moves each entry down to at most 0.085 below its stored y. At percent 0.5
                    // the entry sits 0.0425 lower.
                    float _lowPosition = Mathf.Lerp ( itemPositions[itemCount],
                                                                  itemPositions[itemCount] - 0.085f,
                                                                  percent );
 
                    Vector3 _lowPositionT = itemReference.transform.localPosition ;
                    _lowPositionT.y = _lowPosition;
                    itemReference.transform.localPosition = _lowPositionT;

                }
                else {                                         // moving the items back up to the original positions
                    // Moves up from the stored y, so the snapshot has to be taken while the
                    // entries are still lowered.
                    float _highPosition = Mathf.Lerp ( itemPositions[itemCount],
                                                                   itemPositions[itemCount] + 0.085f,
                                                                   percent );
 
                    Vector3 _higherPositionT = itemReference.transform.localPosition;
                    _higherPositionT.y = _highPosition;
                    itemReference.transform.localPosition = _higherPositionT;
                }
            }
            
            // Counts every entry, moved or not, so itemCount stays in step with itemPositions.
            itemCount++;
        }
    }
}
