/*
 * Hides a bike's lock once it is bought. It checks at Awake and then every half second. On unlock
 * it removes the purchase button components and listed objects, shows the hidden ones, and
 * destroys its own object.
 */
using UnityEngine;

[System.Serializable]
public class CharacterLockIcon : MonoBehaviour {
    public string bikeName;
    public string[] bikeFourPack;
    public Button buttonToDestroy;
    public PurchaseItemButton purchaseItemToDestroy;
    public GameObject[] objsToDestroy;
    public GameObject[] objsToShow;

    private float nextCheckTime;
    private Renderer[] _renderers;
    private Renderer _renderer;

    public virtual void Awake() {
        
        // objsToShow is not null-checked here, unlike in CheckForPurchase.
        foreach( GameObject o in objsToShow )
        {
            o.SetActiveRecursively(false);
        }
        
        CheckForPurchase(true);
    }

    public virtual void CheckForPurchase(bool awake) {
        int numberPurchased=0;
        if (bikeFourPack!=null && bikeFourPack.Length>0) {
            foreach (string bike in bikeFourPack) {
                if (LaneSplitterPurchases.IsBikePurchased(bike)) numberPurchased++;
            }
        }
        // A bike is unlocked if bought directly or if at least three names in bikeFourPack are
        // bought. For example, with four names and three of them bought, numberPurchased is 3 and
        // the lock is removed.
        if (LaneSplitterPurchases.IsBikePurchased(bikeName) || numberPurchased>=3) {
            if (buttonToDestroy) {
                // OnUnlocked is sent only from the periodic check, not at Awake.
                if (!awake) buttonToDestroy.gameObject.SendMessage("OnUnlocked");
                // This destroys only the Button component; its GameObject stays.
                Destroy(buttonToDestroy);
            }
            if (purchaseItemToDestroy) Destroy(purchaseItemToDestroy);
            
            GameObject obj=null;

            if( objsToDestroy != null )
            {
                foreach( GameObject o in objsToDestroy )
                {
                    obj=o;
                    Destroy(obj);
                }
            }
            
            if( objsToShow != null )
            {
                foreach( GameObject o in objsToShow )
                {
                    obj=o;
                    obj.SetActiveRecursively(true);
                }
            }
            
            Destroy(this.gameObject);
        }

        // Schedules the next check half a second ahead, which Update polls.
        nextCheckTime=Time.time+0.5f;
    }

    public virtual void Update() {
        if (Time.time>=nextCheckTime) CheckForPurchase(false);
    }
}
