// Stand-in for the native Tapjoy plug-in: offer walls that earn credits, and spending those credits.
// Plain and in memory: offers are reported (counted for the host), never paid; points are spent only from
// AppStore.tapPoints.
public static class Tapjoy
{
	// ---- For the host, not part of the plug-in: what the game asked Tapjoy for. ----
	public static bool initialized;
	public static int offersShown;
	public static int virtualGoodsShown;

	public static void Init(string appId, string secretKey)
	{
		// Both arguments are ignored here, while the device plug-in connects to Tapjoy with them.
		initialized = true;
	}

	public static void ShowOffers()
	{
		offersShown++;
		UnityEngine.Debug.Log("Tapjoy: offers shown");
	}

	public static void ShowVirtualGoods()
	{
		virtualGoodsShown++;
	}

	// Takes amount from AppStore.tapPoints and tells the handler SpentTapPoints(product hash in decimal),
	// or NotEnoughTapPoints(cost, total) when the credits are short. Nothing is unlocked for free.
	public static void SpendTapPoints(int amount, string productId)
	{
		if (amount <= 0)
		{
			UnityEngine.Debug.Log("Tapjoy: " + productId + " cannot be bought with tap points");
			return;
		}
		if (AppStore.tapPoints < amount)
		{
			AppStore.CallHandler("NotEnoughTapPoints", amount, AppStore.tapPoints);
			return;
		}
		AppStore.tapPoints -= amount;
		string productHash = ProductHash(productId).ToString();
		AppStore.AddTapjoyItem(productHash);
		AppStore.CallHandler("SpentTapPoints", productHash);
	}

	// The product's hash as the game computes it on the device: Mono's string hash of the lower-cased id
	// (h = 31*h + c over the UTF-16 chars, 32-bit wrap), as src/StringHash.cs gives it; the plug-ins can't see src/.
	static int ProductHash(string productId)
	{
		int h = 0;
		foreach (char c in productId.ToLower())
			h = unchecked(h * 31 + c);
		return h;
	}

	// For the host, not part of the plug-in: a new run of the program starts from nothing.
	public static void Reset()
	{
		initialized = false; offersShown = 0; virtualGoodsShown = 0;
	}
}
