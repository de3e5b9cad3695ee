// Stand-in for the native in-app billing plug-in (App Store / Google Play) and its handler base class.
// Plain and in memory, and it answers unpaid: no purchase is ever completed. InitWithProductHandler makes the
// object named "AppStore" that outlives level loads, with the named handler component, and registers what the
// store holds: nothing, unless a test's own call (TestCompletePurchase, TestGiveTapPoints) set it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Base of the game's purchase handler (LaneSplitterPurchases); the store calls these on it.
public class ProductHandler : MonoBehaviour
{
	public virtual int GetProductTapPointCost(string productId)
	{
		return 0;
	}

	public virtual string GetProductName(string productId)
	{
		return "";
	}

	public virtual void PurchaseSucceeded(string productId)
	{
	}

	public virtual void PurchaseCancelled(string errorMsg)
	{
	}

	public virtual void PurchasesRestored()
	{
	}

	public virtual IEnumerator DoTapjoyUnlock(string productId)
	{
		yield break;
	}

	public virtual void TapjoyUnlock(string productId)
	{
	}

	public virtual void EarnedTapPoints(string amount)
	{
	}

	// The registration members (StartingOwnedItemRegistration, RegisterOwnedItem, FinishedOwnedItemRegistration,
	// StartingTapjoyItemRegistration, RegisterTapjoyItem, FinishedTapjoyItemRegistration, SpentTapPoints,
	// NotEnoughTapPoints) are not declared here: the handler declares them itself and the store calls them by name.
}

public static class AppStore
{
	// The player's Tapjoy credits. They start at 0 and only TestGiveTapPoints adds to them.
	public static int tapPoints = 0;

	static GameObject storeObject;
	static ProductHandler handler;
	static bool requestedPurchase;
	// product ids bought with real money (only TestCompletePurchase adds one)
	static readonly List<string> ownedItems = new List<string>();
	// product hashes (decimal) unlocked with tap points
	static readonly List<string> tapjoyItems = new List<string>();

	public static void InitWithProductHandler(string className)
	{
		Type type = FindType(className);
		if (type == null || !typeof(ProductHandler).IsAssignableFrom(type))
		{
			Debug.Log("AppStore: no ProductHandler class named " + className);
			return;
		}
		storeObject = GameObject.Find("AppStore");
		if (storeObject == null)
		{
			storeObject = new GameObject("AppStore");
			UnityEngine.Object.DontDestroyOnLoad(storeObject);
		}
		handler = storeObject.GetComponent(type) as ProductHandler;
		if (handler == null)
			handler = storeObject.AddComponent(type) as ProductHandler;
		RegisterOwnedItems();
		RegisterTapjoyItems();
	}

	static Type FindType(string className)
	{
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type type = assembly.GetType(className, false);
			if (type != null)
				return type;
		}
		return null;
	}

	// No payment can be made here: every request ends cancelled.
	public static void RequestPurchase(string productId)
	{
		requestedPurchase = true;
		if (handler != null)
			handler.PurchaseCancelled(productId);
	}

	public static bool HasRequestedPurchase()
	{
		return requestedPurchase;
	}

	public static void RestorePurchases()
	{
		if (handler == null)
			return;
		RegisterOwnedItems();
		handler.PurchasesRestored();
	}

	// Unlock with Tapjoy credits: the handler confirms with the player, then spends through Tapjoy.SpendTapPoints.
	public static void SpendTapPoints(string productId)
	{
		if (handler != null)
			handler.TapjoyUnlock(productId);
	}

	static void RegisterOwnedItems()
	{
		CallHandler("StartingOwnedItemRegistration");
		foreach (string productId in ownedItems.ToArray())
			CallHandler("RegisterOwnedItem", productId);
		CallHandler("FinishedOwnedItemRegistration");
	}

	static void RegisterTapjoyItems()
	{
		CallHandler("StartingTapjoyItemRegistration");
		foreach (string productHash in tapjoyItems.ToArray())
			CallHandler("RegisterTapjoyItem", productHash);
		CallHandler("FinishedTapjoyItemRegistration");
	}

	// Called by Tapjoy.SpendTapPoints once the credits are taken.
	internal static void AddTapjoyItem(string productHash)
	{
		if (!tapjoyItems.Contains(productHash))
			tapjoyItems.Add(productHash);
	}

	// Calls a member that the handler declares itself, by name, as the native plug-in's messages did.
	internal static void CallHandler(string methodName, params object[] args)
	{
		if (handler == null)
			return;
		foreach (MethodInfo method in handler.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
		{
			if (method.Name == methodName && method.GetParameters().Length == args.Length)
			{
				method.Invoke(handler, args);
				return;
			}
		}
		Debug.Log("AppStore: the handler has no " + methodName);
	}

	// ---- For tests ONLY, not part of the plug-in: the only ways anything is ever bought or credited. ----

	// Completes a purchase as if the player had paid: the store then holds the item.
	public static void TestCompletePurchase(string productId)
	{
		if (!ownedItems.Contains(productId))
			ownedItems.Add(productId);
		if (handler != null)
			handler.PurchaseSucceeded(productId);
	}

	// Credits n Tapjoy points, as if the player had earned them with an offer.
	public static void TestGiveTapPoints(int n)
	{
		tapPoints += n;
		if (handler != null)
			handler.EarnedTapPoints(n.ToString());
	}

	// For the host, not part of the plug-in: a new run of the program starts from nothing.
	public static void Reset()
	{
		tapPoints = 0; storeObject = null; handler = null; requestedPurchase = false; ownedItems.Clear(); tapjoyItems.Clear();
	}
}
