/*
 * Tracks which paid bikes are unlocked and responds to store and Tapjoy callbacks. Each product is
 * keyed by the MonoHashCode of its lowercased id. Store purchases go in the static purchasedItems
 * set and tap-point unlocks in tapjoyItems, and IsBikePurchased checks both. Registration runs as
 * Starting, then Register for each item, then Finished; the Finished step reconciles real-money
 * ownership with the LSPU PlayerPrefs flag that controls ads. The unlock flows show a yes/no
 * dialog inside a coroutine and poll each frame until it closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LaneSplitterPurchases : ProductHandler
{
	public static string tapPointCurrencyName = "Lane Splitter credits";
	public static string tapPointCurrencyShortName = "credits";
	public static bool hasPurchasedItemWithRealMoney = false;
	/// <summary>
	/// Static, so the sets live across scenes and instances; the Starting...Registration methods
	/// replace them with empty sets.
	/// </summary>
	public static  HashSet<int> purchasedItems = new HashSet<int> ();


    public static  HashSet<int> tapjoyItems = new HashSet<int> ();
    public static void RequestUpgrade()
    {
	    AppStore.RequestPurchase("upgrade");
	}
 
	public static bool DoesBikeRequirePurchase(string bikeName)
	{
                // Lowercasing before hashing makes the lookup match the keys stored by
                // PurchaseSucceeded and RegisterOwnedItem.
                return DoesBikeRequirePurchase(bikeName.ToLower().MonoHashCode());
	}

	public static bool DoesBikeRequirePurchase(int hashCode)
	{
		switch(hashCode)
		{
		case 335551442:
		case 259855848:
        case 1923926513:
        case 621215351:
        case 2035421252:
			return true;
		default:
			return false;
		}
		
	}

	/// <summary>
	/// Holds the same hashes as DoesBikeRequirePurchase except 335551442; IsBikePurchased treats
	/// owning 335551442 as unlocking all four of them.
	/// </summary>
	public static bool BikeIsInFourPack1(int hashCode)
	{
		switch(hashCode)
		{
		case 259855848:
        case 1923926513:
        case 621215351:
        case 2035421252:
			return true;
		default:
			return false;
		}
	}

	public static bool IsBikePurchased(string bikeName)
	{

        // A bike counts as available when it isn't paid at all, or its own hash was bought, or
        // 335551442 was bought and it is a four-pack member, or it was unlocked with tap points. A
        // hash not in the paid list returns true at once.
        return !(DoesBikeRequirePurchase(bikeName) &&
					!purchasedItems.Contains(bikeName.ToLower().MonoHashCode()) &&
				  !(purchasedItems.Contains(335551442) && BikeIsInFourPack1(bikeName.ToLower().MonoHashCode())) &&
				  !(tapjoyItems.Contains(bikeName.ToLower().MonoHashCode())));
	}

	public static void PrintHashes()
	{
	}


    /// <summary>
    /// Only the four pack members have a tap-point price (5000); every other id returns -1.
    /// </summary>
    public override int GetProductTapPointCost(string productId) {
        switch(productId.ToLower().MonoHashCode())
		{
		case 259855848:
        case 1923926513:
        case 621215351:
        case 2035421252:
			return 5000;
		default:
			return -1;
		}
	}
	
    public override string GetProductName(string productId) {
		switch(productId.ToLower().MonoHashCode())
		{
		case 259855848:
            return "Megan";
        case 1923926513:
            return "Kim";
        case 621215351:
            return "Pocket Mike";
        case 2035421252:
			return "Jonny";
		}
		
		return "(Error)";
	}

    public override void PurchaseSucceeded(string productId)
    {
        // Acts only the first time a paid id is reported, so a repeated callback doesn't repeat
        // the upgrade or the dialog. AdRemovalUpgrade sets LSPU and shuts down Admob.
        if (!purchasedItems.Contains(productId.ToLower().MonoHashCode()) && DoesBikeRequirePurchase(productId))
        {
            AdRemovalUpgrade(false);
			purchasedItems.Add(productId.ToLower().MonoHashCode());
            
            // The success dialog shows only for a purchase requested in this session;
            // AdRemovalUpgrade shows the "restored" dialog in the other case.
            if(AppStore.HasRequestedPurchase())
                IOSUtils.ShowOKAlertDialog("Purchase Succeded", "Congratulations, you have successfully upgraded Lane Splitter.");
        }
    }

	public override void PurchaseCancelled(string errorMsg)
	{
        IOSUtils.ShowOKAlertDialog("Purchase Cancelled", errorMsg);
	}

    public override void PurchasesRestored()
	{
        IOSUtils.ShowOKAlertDialog("Purchases Restored", "Your Lane Splitter purchase(s) have been restored to the device");
	}
	
	public override IEnumerator DoTapjoyUnlock(string productId) {
		bool YES = true;
	        IOSUtils.ShowYesNoAlertDialog("Confirm Unlock", string.Format("Do you want to unlock {0} for {1} {2}?",GetProductName(productId),GetProductTapPointCost(productId),tapPointCurrencyShortName));
	        while(IOSUtils.IsAlertDialogShowing()) yield return null;
	        if (YES == IOSUtils.GetAlertDialogResult())
			{
	        	Tapjoy.SpendTapPoints(GetProductTapPointCost(productId),productId);
		
			}
		
	}

	public override void TapjoyUnlock(string productId)
	{
		StartCoroutine_Auto(DoTapjoyUnlock(productId));
	}

    public override void EarnedTapPoints(string amount)
    {
        IOSUtils.ShowOKAlertDialog(string.Format("Earned {0}",tapPointCurrencyShortName), string.Format("You earned {0} {1}!", amount, tapPointCurrencyName));
    }

	virtual public void SpentTapPoints(string productId)
	{
		// productId is parsed as a decimal integer hash here, not hashed from a name.
		tapjoyItems.Add(UnityScript.Lang.UnityBuiltins.parseInt(productId));
	}

	virtual public IEnumerator DoNotEnoughTapPointsMessage(int cost, int pointTotal)
	{
		bool YES = true;
		// Example: with cost 5000 and pointTotal 3200 the message asks for 1800 more credits.
		IOSUtils.ShowYesNoAlertDialog(string.Format("Not Enough {0}",tapPointCurrencyShortName), string.Format("You need {0} more {1} to unlock this item.  Get more {2}?", cost - pointTotal, tapPointCurrencyShortName, tapPointCurrencyShortName));
		while(IOSUtils.IsAlertDialogShowing()) yield return null;
        if (YES == IOSUtils.GetAlertDialogResult())
            Tapjoy.ShowOffers();
	}
	
	virtual public void NotEnoughTapPoints(int cost, int pointTotal)
	{
        StartCoroutine_Auto(DoNotEnoughTapPointsMessage(cost,pointTotal));
	}
	
	virtual public void StartingOwnedItemRegistration()
	{
		Debug.Log("Starting owned item registration");
		// Starts a fresh set so that only items re-registered in this pass count as owned.
		purchasedItems = new HashSet<int>();

	}
	
	virtual public void RegisterOwnedItem(string productId)
	{
		Debug.Log("Registered owned item \"" + productId + "\"");
		purchasedItems.Add(productId.ToLower().MonoHashCode());
        // Only a paid bike sets the real-money flag; other registered ids just go into the set.
        if(DoesBikeRequirePurchase(productId))
        {
		    hasPurchasedItemWithRealMoney = true;
        }
	}
	
	virtual public void FinishedOwnedItemRegistration()
	{
		// LSPU 1 means ads are removed. When a paid item was found and the flag is 0, the upgrade
		// is restored. When none was found and the flag is 1, the flag is cleared, Admob is
		// started again and the owned set is emptied.
		if (hasPurchasedItemWithRealMoney) {
			if (PlayerPrefs.GetInt("LSPU", 0) == 0) {
				Debug.Log("Restoring upgrade");
				PlayerPrefs.SetInt("LSPU", 1);
                AdRemovalUpgrade(true);
			}
		} else {
			if(PlayerPrefs.GetInt("LSPU", 0) == 1) {
				Debug.Log("Downgrading...");
				PlayerPrefs.SetInt("LSPU", 0);
                EnableAdmob();
				purchasedItems.Clear();
			}
		}
		Debug.Log("Finished owned item registration");
	}
	
	virtual public void StartingTapjoyItemRegistration()
	{
		Debug.Log("Starting Tapjoy item registration");
		tapjoyItems = new HashSet<int>();
	}
	
	virtual public void RegisterTapjoyItem(string productHash)
	{
		Debug.Log("Registered tapjoy item " + productHash);
        int iproductHash = UnityScript.Lang.UnityBuiltins.parseInt(productHash);
        // Only hashes of paid bikes are kept; any other registered value is dropped.
        if(DoesBikeRequirePurchase(iproductHash))
		    tapjoyItems.Add(iproductHash);
	}
	
	virtual public void FinishedTapjoyItemRegistration()
	{
		Debug.Log("Finished Tapjoy item registration");
	}
	
	virtual public void AdRemovalUpgrade(bool restoredUpgrade)
	{
		PlayerPrefs.SetInt("LSPU", 1);
		Admob.Shutdown();
        // With no purchase requested in this session, the call comes from restoring ownership, so
        // the restore message is shown.
        if(!AppStore.HasRequestedPurchase())
            IOSUtils.ShowOKAlertDialog("Upgrade Restored", "Your Lane Splitter purchase(s) were detected and have been restored to this device.");


	}
	
	virtual public void EnableAdmob()
	{
        Admob.Init("ADMOB_PUBLISHER_ID");
	}
	
	virtual public void Start ()
	{
		// Ads start only while no upgrade is recorded; Tapjoy is initialised in every case.
		if (PlayerPrefs.GetInt("LSPU", 0) == 0)
        EnableAdmob();
        Tapjoy.Init("TAPJOY_APP_ID", "TAPJOY_SECRET_KEY");
	}
}
