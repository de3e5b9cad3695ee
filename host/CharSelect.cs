// Level 1's character select and purchases: the Play and Store buttons (playTextMenu), RestorePurchases and the
// playNowButton quick start on the menu panel (MenuParts.cs, which also gives the camera its audioFade), with the
// CharSelectScreen and store screen prefabs they open. The screens hang 1 unit in front of the GUI camera (the view
// there spans x -0.87..0.87, y -0.58..0.58), the scale their scripts' small steps (icon spacing, snapping, the
// store's item rows) were made for.
using UnityEngine;

static partial class MainMenu
{
	// The riders (Bikes.names order): bike, name, description, abilities; default keeps CharDescription's Jake.
	static readonly string[][] riders =
	{
		new[] { "default", null, null, null },
		new[] { "FriscoChopper", "Frisco", "Frisco rides a chopper.", "Wheelie" },
		new[] { "Dirtbike", "Megan", "Megan rides a dirt bike.", "Wheelie\nJump" },
		new[] { "Scooter", "Kim", "Kim rides a scooter.", "Wheelie" },
		new[] { "PocketBike", "Pocket Mike", "Pocket Mike rides a pocket bike.", "Wheelie" },
		new[] { "CafeRacer", "Jonny", "Jonny rides a cafe racer.", "Wheelie" },
	};

	static partial void CharacterSelect()
	{
		// MainMenu.Build runs MenuParts before this method, and MenuParts is where this audioFade
		// is added to the GUI camera; with the order swapped, this lookup would find no component
		// to hand to the menus below.
		var fade = global::Build.Get<audioFade>(guiCamera.gameObject);
		// One "Loading..." text, hidden at first, is shared by the Play and Store menus and the
		// Play Now button, so whichever of them starts a load shows the same object.
		var loading = global::Build.Text("LoadingText", root.transform, new Vector3(0, -4.5f, 0), "Loading...").gameObject;
		loading.active = false;

		// MenuButton comes from MenuParts.cs, and mainMenu is assigned there too. The four buttons
		// stack 1 unit apart down the menu panel, at y 1.5, 0.5, -0.5 and -1.5.
		var playMenu = global::Build.Get<playTextMenu>(MenuButton("Play", mainMenu.gameObject, 0, 1.5f, "Play", typeof(playTextMenu)));
		playMenu.buttonType = ButtonType.CharSelectScreen;
		// The screen is built and turned into a prefab right here, so each menu holds a finished
		// template rather than a live object.
		playMenu.charSelectScreenPrefab = CharSelectScreen();
		var storeMenu = global::Build.Get<playTextMenu>(MenuButton("Store", mainMenu.gameObject, 0, 0.5f, "Store", typeof(playTextMenu)));
		storeMenu.buttonType = ButtonType.Store;
		storeMenu.storeSelectScreenPrefab = StoreScreen();
		// Both menus get the same fade, menu panel and loading text.
		foreach (var m in new[] { playMenu, storeMenu }) { m.audFade = fade; m.mainMenu = mainMenu; m.loadingText = loading; }

		MenuButton("RestorePurchases", mainMenu.gameObject, 0, -0.5f, "Restore Purchases", typeof(RestorePurchases));
		var now = global::Build.Get<playNowButton>(MenuButton("playNow", mainMenu.gameObject, 0, -1.5f, "Play Now", typeof(playNowButton)));
		// The AudioSource starts with motoRev as its clip. bikeInGear is kept only as a field, so
		// the button script can play it later.
		now.motoRev = global::Build.Clip("MotoRev", 2);
		now.bikeInGear = global::Build.Clip("BikeInGear", 1);
		global::Build.Audio(now.gameObject).clip = now.motoRev;
		now.audFade = fade;
		now.loadingText = loading;
	}

	// The character select screen: icons Icon0..5 (a lock, Buy and Unlock on each paid one), the shown rider's texts,
	// "Upgrade now" with the credits, Ride and Back.
	static CharSelectScreen CharSelectScreen()
	{
		var screen = Screen("CharSelectScreen");
		// The selector is a single touch area 1.7 wide, and every icon is parented to it.
		var selector = global::Build.Touchable("CharIconSelector", screen.transform, new Vector3(0, 0.25f, 0), new Vector3(1.7f, 0.3f, 0.01f), typeof(CharIconSelector));
		var icons = global::Build.Get<CharIconSelector>(selector);
		icons.charSelectScreen = screen.gameObject;
		icons.nextIconSound = global::Build.Clip("NextIcon", 0.2f);
		// i follows the riders table, so Icon0 is "default" and Icon5 is "CafeRacer".
		for (int i = 0; i < riders.Length; i++)
		{
			// Every icon starts at the same local spot. Only Icon0 gets full scale; the other five
			// start at 0.6.
			var icon = global::Build.Obj("Icon" + i, selector.transform, new Vector3(0, 0, -0.01f), typeof(CharDescription));
			global::Build.Shape(icon, new Vector3(0.25f, 0.25f, 0.01f));
			icon.transform.localScale = Vector3.one * (i == 0 ? 1 : 0.6f);
			var desc = global::Build.Get<CharDescription>(icon);
			desc.bikeSettingsName = riders[i][0];
			// For a rider with a name, the image name is its bike id plus ".jpg". For example,
			// "Dirtbike" gives "Dirtbike.jpg".
			if (riders[i][1] != null) { desc.characterName = riders[i][1]; desc.textDescription = riders[i][2]; desc.abilityList = riders[i][3]; desc.jpgImageName = riders[i][0] + ".jpg"; }
			desc.selectSound = global::Build.Clip(riders[i][0] + "Select", 1);
			Engine.RegisterResource("Images/" + desc.jpgImageName, Engine.TextAsset(desc.jpgImageName, new byte[0]));
			// Bikes that LaneSplitterPurchases says need no purchase stop here. Paid bikes go on
			// to get Buy, Unlock and a lock.
			if (!LaneSplitterPurchases.DoesBikeRequirePurchase(riders[i][0])) continue;
			var buy = global::Build.Touchable("Buy", icon.transform, new Vector3(-0.07f, -0.25f, -0.01f), new Vector3(0.12f, 0.08f, 0.01f), typeof(Button), typeof(PurchaseItemButton));
			var unlock = global::Build.Touchable("Unlock", icon.transform, new Vector3(0.07f, -0.25f, -0.01f), new Vector3(0.12f, 0.08f, 0.01f), typeof(UnlockTapjoyItemButton));
			var lockIcon = global::Build.Get<CharacterLockIcon>(global::Build.Obj("Lock", icon.transform, new Vector3(0, 0, -0.01f), typeof(CharacterLockIcon)));
			global::Build.Shape(lockIcon.gameObject, new Vector3(0.08f, 0.08f, 0.01f));
			// A chained assignment gives the same bike id to the Buy item, the Unlock item and the
			// lock icon.
			global::Build.Get<PurchaseItemButton>(buy).itemToPurchase = global::Build.Get<UnlockTapjoyItemButton>(unlock).itemToPurchase = lockIcon.bikeName = riders[i][0];
			global::Build.Get<PurchaseItemButton>(buy).charSelector = global::Build.Get<UnlockTapjoyItemButton>(unlock).charSelector = icons;
			lockIcon.buttonToDestroy = global::Build.Get<Button>(buy);
			lockIcon.purchaseItemToDestroy = global::Build.Get<PurchaseItemButton>(buy);
			// The lock icon lists both of this icon's buttons to destroy. objsToShow is left
			// empty.
			lockIcon.objsToDestroy = new[] { buy, unlock };
			lockIcon.objsToShow = new GameObject[0];
		}

		var info = global::Build.Obj("CharInfo", screen.transform, Vector3.zero, typeof(SelectScreenAnimation));
		// The info texts step down 0.08 at a time, from y -0.02 through -0.26.
		icons.charName = global::Build.Text("CharName", info.transform, new Vector3(0, -0.02f, -0.01f), "");
		icons.charTextDescription = global::Build.Text("CharText", info.transform, new Vector3(0, -0.1f, -0.01f), "");
		icons.charAbilityList = global::Build.Text("CharAbilities", info.transform, new Vector3(0, -0.18f, -0.01f), "");
		icons.charHighScoreObj = global::Build.Obj("CharHighScore", info.transform, new Vector3(0, -0.26f, -0.01f));
		icons.charHighScoreText = global::Build.Text("CharHighScoreText", icons.charHighScoreObj.transform, Vector3.zero, "");
		icons.charImage = global::Build.Add<JPGImage>(global::Build.Obj("CharImage", info.transform, new Vector3(-0.65f, -0.15f, -0.01f)));
		global::Build.Shape(icons.charImage.gameObject, new Vector3(0.3f, 0.2f, 0.01f));
		// UpgradeNow and ComingSoon share the same spot at y -0.34.
		icons.upgradeNow = global::Build.Obj("UpgradeNow", info.transform, new Vector3(0, -0.34f, -0.01f));
		icons.upgradeNowText = global::Build.Text("UpgradeNowText", icons.upgradeNow.transform, Vector3.zero, "Upgrade now").transform;
		// The credits text sits 0.08 below "Upgrade now" and moves with it.
		global::Build.Add<UpdateTapjoyPointBalance>(global::Build.Text("Credits", icons.upgradeNow.transform, new Vector3(0, -0.08f, 0), "").gameObject);
		icons.comingSoon = global::Build.Text("ComingSoon", info.transform, new Vector3(0, -0.34f, -0.01f), "Coming soon").gameObject;

		var ride = global::Build.Get<RideButton>(global::Build.Touchable("RideButton", screen.transform, new Vector3(0.6f, -0.45f, -0.01f), new Vector3(0.3f, 0.12f, 0.01f), typeof(RideButton)));
		global::Build.Add<TextMesh>(ride.gameObject).text = "Ride";
		ride.charSelectScreen = screen;
		ride.charSelector = icons;
		// The scroller is the UIScrollingElement that Screen added to this same object.
		ride.selectScreenScroller = global::Build.Get<UIScrollingElement>(screen.gameObject);
		// The selector and the screen both point at this one RideButton.
		icons.rideButton = screen.rideButton = ride;
		screen.iconSelector = icons;
		global::Build.Prefab(screen.gameObject);
		return screen;
	}

	// The store screen: its item list (StoreItemHandler) and Back.
	static CharSelectScreen StoreScreen()
	{
		var screen = Screen("StoreScreen");
		// The list sits 0.1 above the screen's centre. Its empty "Items" child is a parent for
		// rows.
		var list = global::Build.Add<StoreItemHandler>(global::Build.Obj("StoreList", screen.transform, new Vector3(0, 0.1f, 0)));
		global::Build.Obj("Items", list.transform, Vector3.zero);
		var item = new GameObject("StoreItem");
		global::Build.Shape(global::Build.Obj("ItemIcon", item.transform, new Vector3(-0.35f, 0, -0.01f)), new Vector3(0.08f, 0.08f, 0.01f));
		global::Build.Text("ItemName", item.transform, new Vector3(-0.1f, 0, -0.01f), "");
		global::Build.Text("ItemPrice", item.transform, new Vector3(0.3f, 0, -0.01f), "");
		global::Build.Text("ItemDescription", item.transform, new Vector3(0, -0.05f, -0.01f), "");
		global::Build.Touchable("BuyButton", item.transform, new Vector3(0.3f, -0.05f, -0.02f), new Vector3(0.12f, 0.04f, 0.01f));
		global::Build.Touchable("Background", item.transform, Vector3.zero, new Vector3(0.8f, 0.09f, 0.01f), typeof(ItemOpen));
		list.defaultItemPrefab = global::Build.Prefab(item);
		list.storeItems = new StoreItem[5];
		// Rows 0 to 3 use riders[i + 2], so they skip "default" and "FriscoChopper" and cover the
		// Dirtbike to CafeRacer riders. For example, i = 0 reads riders[2] and gives "Megan",
		// "Megan rides a dirt bike. Unlocks Megan.", "$0.99". Row 4 is the $2.99 four pack.
		for (int i = 0; i < 5; i++)
			list.storeItems[i] = i < 4
				? new StoreItem { itemIcon = new Material { name = riders[i + 2][0] }, itemName = riders[i + 2][1], itemDescription = riders[i + 2][2] + " Unlocks " + riders[i + 2][1] + ".", itemPrice = "$0.99" }
				: new StoreItem { itemIcon = new Material { name = "fourpack1" }, itemName = "Four Pack", itemDescription = "Unlocks Megan, Kim, Pocket Mike and Jonny.", itemPrice = "$2.99" };
		global::Build.Prefab(screen.gameObject);
		return screen;
	}

	// A screen (made a prefab once complete) that slides in from above, with its Back button.
	static CharSelectScreen Screen(string name)
	{
		// Screens have no parent. They sit at z -9 with both screen scripts attached from the
		// start.
		var go = global::Build.Obj(name, null, new Vector3(0, 0, -9), typeof(CharSelectScreen), typeof(UIScrollingElement));
		global::Build.Audio(go);
		var scroll = global::Build.Get<UIScrollingElement>(go);
		scroll.scrollAxis = 1;
		// Scrolling runs along axis 1 and starts from 1.2.
		scroll.scrollStartPos = 1.2f;
		var screen = global::Build.Get<CharSelectScreen>(go);
		// The store's back button is named "StoreBackButton". Every other screen gets
		// "CharSelectBackButton". Both sit at the top left, at (-0.7, 0.48).
		var back = global::Build.Get<CharSelectBackButton>(global::Build.Touchable(name == "StoreScreen" ? "StoreBackButton" : "CharSelectBackButton", go.transform, new Vector3(-0.7f, 0.48f, -0.01f), new Vector3(0.25f, 0.1f, 0.01f), typeof(Button), typeof(CharSelectBackButton)));
		global::Build.Get<Button>(back.gameObject).isBackButton = true;
		back.charSelectScreen = screen;
		// The back button shares the screen's scroller, the same one the Ride button uses on the
		// character screen.
		back.selectScreenScroller = scroll;
		screen.backButton = back;
		return screen;
	}
}
