/*
 * Drives the level 1 menu's rider screen, store and purchase buttons through the Play harness.
 * Each test starts a fresh game and sends it taps, drags, waits and dialog answers with Do. It
 * then checks the text that "show" returns, along with PlayerPrefs and the AppStore and Admob
 * state the buttons change. Purchases and credits come only from AppStore.TestCompletePurchase and
 * AppStore.TestGiveTapPoints, so a Buy tap on its own ends cancelled. Preferences that must be in
 * place when the game starts are set between new Play() and Start().
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Character select and purchases (issue 5): the Play, Store, RestorePurchases and playNow buttons of level 1.
public class CharSelectTests
{
	/// <summary>
	/// The prefab names of the four riders that must be paid for; FriscoChopper and default are
	/// free. Only the four-pack purchase unlocks all of them at once.
	/// </summary>
	static readonly string[] paid = { "Dirtbike", "Scooter", "PocketBike", "CafeRacer" };

	static Play Menu()
	{
		var play = new Play().Start();
		// The one-second wait lets the menu finish appearing before any tap, so a tap is not lost
		// on a screen that is still coming in.
		play.Do("wait 1");
		return play;
	}

	// The menu with the character select screen open, stepped `steps` riders on from the active one.
	static Play CharSelect(int steps = 0)
	{
		var play = Menu();
		play.Do("tap Play", "wait 1");
		// Each 50-pixel drag moves one rider along. With no active prefab saved, one step lands on
		// FriscoChopper and two land on Megan's Dirtbike (Icon2), which is paid.
		for (int i = 0; i < steps; i++) play.Do("drag CharIconSelector 50 0", "wait 1");
		return play;
	}

	[Fact]
	public void Play_OpensOnTheActiveRider_StepsBetweenRiders_AndBackClosesIt()
	{
		var play = new Play();
		// These are set before Start so the screen opens on Frisco and shows the saved 4321.
		PlayerPrefs.SetString("CurActiveBikePrefab", "FriscoChopper");
		PlayerPrefs.SetInt("CharHighScore_FriscoChopper", 4321);
		play.Start().Do("wait 1", "tap Play", "wait 1");
		var shown = play.Do("show");
		Assert.DoesNotContain("text Play: Play", shown);
		Assert.Contains("text CharName: Frisco", shown);
		Assert.Contains("text CharHighScoreText: 4321", shown);
		// The active rider's icon, Icon1 here, sits centred at x 0 to three decimals.
		Assert.Equal(0, GameObject.Find("CharSelectScreen(Clone)").transform.Find("CharIconSelector/Icon1").localPosition.x, 3);

		play.Do("drag CharIconSelector 50 0", "wait 1");
		shown = play.Do("show");
		Assert.Contains("text CharName: Megan", shown);
		Assert.Contains("text CharText: Megan rides a dirt bike.", shown);
		Assert.Contains("text CharAbilities: Wheelie | Jump", shown);
		// Megan has no CharHighScore_ key, so the high score line is left out rather than shown as
		// 0.
		Assert.DoesNotContain("CharHighScoreText", shown);

		Assert.Contains("CharName: Frisco", play.Do("drag CharIconSelector -50 0", "wait 1", "show"));
		Assert.Contains("text Play: Play", play.Do("tap CharSelectBackButton", "wait 1", "show"));
		Assert.Null(GameObject.Find("CharSelectScreen(Clone)"));
		// Closing the screen leaves the menu music at full volume, unlike Ride, which fades it.
		Assert.Equal(1f, Camera.main.audio.volume);
	}

	[Fact]
	public void Ride_OnAFreeRider_SavesTheChoice_AndLoadsTheRide()
	{
		var play = CharSelect(1);
		// After 0.6 s the loading text and the ad are up, and the music is already below half
		// volume.
		var shown = play.Do("tap RideButton", "wait 0.6", "show");
		Assert.Contains("text LoadingText: Loading...", shown);
		Assert.Contains("ad: showing", shown);
		Assert.True(Camera.main.audio.volume < 0.5f);
		Assert.Equal("FriscoChopper", PlayerPrefs.GetString("CurActiveBikePrefab"));
		// GameMode 0 is the mode the ride writes; -1 as the default shows the key was actually
		// set.
		Assert.Equal(0, PlayerPrefs.GetInt("GameMode", -1));
		play.Do("wait 2");
		Assert.Equal("2", Engine.loadedLevel);
	}

	[Fact]
	public void PaidRider_ShowsUpgradeNow_AndTheRideButtonRefusesIt()
	{
		var play = CharSelect(2);
		var shown = play.Do("show");
		Assert.Contains("text UpgradeNowText: Upgrade now", shown);
		Assert.DoesNotContain("RideButton", shown);

		// Forces the hidden Ride button active. This proves the tap itself refuses a paid rider:
		// nothing is saved (the pref stays empty) and level 1 stays loaded.
		GameObject.Find("CharSelectScreen(Clone)").transform.Find("RideButton").gameObject.active = true;
		play.Do("tap RideButton", "wait 2");
		Assert.Equal("", PlayerPrefs.GetString("CurActiveBikePrefab"));
		Assert.Equal("1", Engine.loadedLevel);
	}

	[Fact]
	public void Buy_IsCancelledByTheStore_UntilATestCompletesTheFourPack()
	{
		var play = CharSelect(2);
		// Without a completed purchase, the store answers Buy on Icon2 with a Purchase Cancelled
		// dialog that names Dirtbike, and the Lock stays.
		Assert.Contains("Dialog: Purchase Cancelled | Dirtbike", play.Do("tap Icon2/Buy"));
		play.Do("answer yes");
		Assert.False(LaneSplitterPurchases.IsBikePurchased("Dirtbike"));
		Assert.NotNull(GameObject.Find("CharSelectScreen(Clone)").transform.Find("CharIconSelector/Icon2/Lock"));

		// Completing fourpack1 removes the locks on Icon2 to Icon5 (i from 2 to 5). It also sets
		// LSPU to 1 and shuts Admob down.
		AppStore.TestCompletePurchase("fourpack1");
		Assert.Contains("Dialog: Purchase Succeded", play.Do("wait 1"));
		var icons = GameObject.Find("CharSelectScreen(Clone)").transform.Find("CharIconSelector");
		for (int i = 2; i < 6; i++) Assert.Null(icons.Find("Icon" + i + "/Lock"));
		Assert.Contains("text RideButton: Ride", play.Do("show"));
		Assert.Equal(1, PlayerPrefs.GetInt("LSPU"));
		Assert.True(Admob.isShutDown);
	}

	[Fact]
	public void Restore_WithNothingOwned_SaysRestored_AndBringsTheAdsBack()
	{
		var play = Menu();
		PlayerPrefs.SetInt("LSPU", 1);
		// Starts from the bought state, LSPU 1 with ads off, so the restore has something to undo.
		Admob.Shutdown();
		Assert.Contains("Dialog: Purchases Restored", play.Do("tap RestorePurchases"));
		Assert.Equal(0, PlayerPrefs.GetInt("LSPU"));
		Assert.False(Admob.isShutDown);
	}

	[Fact]
	public void Credits_TooFewOpenTheOffers_EnoughUnlockTheRider()
	{
		var play = CharSelect(2);
		Assert.Contains("text Credits: You have 0 Lane Splitter credits", play.Do("show"));
		// Megan costs 5000 and the player has 0, so confirming reports 5000 more needed. Answering
		// yes to that dialog opens the Tapjoy offers.
		Assert.Contains("Dialog: Confirm Unlock | Do you want to unlock Megan for 5000 credits?", play.Do("tap Icon2/Unlock"));
		Assert.Contains("Dialog: Not Enough credits | You need 5000 more credits", play.Do("answer yes"));
		Assert.Contains("Tapjoy: offers shown", play.Do("answer yes"));
		Assert.False(LaneSplitterPurchases.IsBikePurchased("Dirtbike"));

		// 6000 points against a 5000 price leave 1000. Only Dirtbike is unlocked, and Scooter
		// stays locked.
		AppStore.TestGiveTapPoints(6000);
		play.Do("answer yes", "tap Icon2/Unlock", "answer yes", "wait 1");
		Assert.True(LaneSplitterPurchases.IsBikePurchased("Dirtbike"));
		Assert.False(LaneSplitterPurchases.IsBikePurchased("Scooter"));
		Assert.Equal(1000, AppStore.tapPoints);
		Assert.Contains("text RideButton: Ride", play.Do("show"));
	}

	[Fact]
	public void GetBikeSettings_GivesDefaultForARiderNotBought()
	{
		Menu();
		PlayerPrefs.SetString("CurActiveBikePrefab", "CafeRacer");
		// An unbought CafeRacer gives the default settings and also rewrites the saved prefab to
		// default. After the purchase, the same call keeps CafeRacer.
		Assert.Equal("default", BikeSettings.GetBikeSettings(false).name);
		Assert.Equal("default", PlayerPrefs.GetString("CurActiveBikePrefab"));

		AppStore.TestCompletePurchase("CafeRacer");
		PlayerPrefs.SetString("CurActiveBikePrefab", "CafeRacer");
		Assert.Equal("CafeRacer", BikeSettings.GetBikeSettings(false).name);
	}

	[Fact]
	public void PlayNow_RevsTheBike_FadesTheMusic_AndLoadsTheRide()
	{
		var play = Menu();
		var button = GameObject.Find("playNow");
		var shown = play.Do("tap playNow", "wait 0.6", "show");
		// playNow plays the BikeInGear one-shot on its own AudioSource and starts fading the menu
		// music.
		Assert.Equal("BikeInGear", Engine.LastOneShot(button.audio).name);
		Assert.True(button.audio.isPlaying);
		Assert.True(Camera.main.audio.volume < 1f);
		Assert.Contains("text LoadingText: Loading...", shown);
		Assert.Contains("ad: showing", shown);
		play.Do("wait 2");
		Assert.Equal("2", Engine.loadedLevel);
	}

	[Fact]
	public void Store_ListsItsItems_AndATapOpensOneAndPushesTheOthersDown()
	{
		var play = Menu();
		var shown = play.Do("tap Store", "wait 1", "show");
		Assert.Contains("text ItemName: Pocket Mike", shown);
		Assert.Contains("text ItemName: Four Pack", shown);
		Assert.Contains("text ItemPrice: $2.99", shown);
		var items = GameObject.Find("StoreScreen(Clone)").transform.Find("StoreList/Items").Cast<Transform>().ToList();
		var second = items[1];
		float y = second.localPosition.y;
		// Converts the first item's Background world position to screen pixels, so the following
		// taps land on that item.
		var point = Camera.main.WorldToScreenPoint(items[0].Find("Background").position);

		shown = play.Do($"tap {point.x:0} {point.y:0}", "wait 0.5", "show");
		Assert.Contains("text ItemDescription: Megan rides a dirt bike.", shown);
		// Opening the first item moves the next item down by 0.085 units. A second tap closes the
		// item and puts the next one back.
		Assert.Equal(y - 0.085f, second.localPosition.y, 3);

		shown = play.Do($"tap {point.x:0} {point.y:0}", "wait 0.5", "show");
		Assert.DoesNotContain("ItemDescription", shown);
		Assert.Equal(y, second.localPosition.y, 3);
	}

	[Fact]
	public void IsBikePurchased_LocksEveryPaidRider_UntilItsOwnPurchase()
	{
		Menu();
		foreach (var bike in paid) Assert.False(LaneSplitterPurchases.IsBikePurchased(bike));
		Assert.True(LaneSplitterPurchases.IsBikePurchased("default"));
		Assert.True(LaneSplitterPurchases.IsBikePurchased("FriscoChopper"));

		AppStore.TestCompletePurchase("Scooter");
		Assert.True(LaneSplitterPurchases.IsBikePurchased("scooter"));
		Assert.False(LaneSplitterPurchases.IsBikePurchased("Dirtbike"));
		Assert.False(LaneSplitterPurchases.IsBikePurchased("fourpack1"));

		AppStore.TestCompletePurchase("FourPack1");
		foreach (var bike in paid) Assert.True(LaneSplitterPurchases.IsBikePurchased(bike));
	}

	[Fact]
	public void PurchaseSucceeded_IgnoresAnItemThatIsNotForSale()
	{
		Menu();
		// "upgrade" is not a product on sale, so LSPU stays 0 and ads stay on.
		AppStore.TestCompletePurchase("upgrade");
		Assert.Equal(0, PlayerPrefs.GetInt("LSPU"));
		Assert.False(Admob.isShutDown);
	}
}
