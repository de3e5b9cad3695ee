// Level 1's menu parts: the menu panel (Options, Stats, Facebook, Game Center, the video link, the logo) in the menu
// region (x < -3), the options and stats panels that slide in over the centre, ads, the Android back key and the
// menu's life (cars passing, the music fade, screen-size and platform fixes). The panels scroll by 0.5 in x
// (ScrollTextUi...), so they hang under "MenuUI", scaled so that 0.5 is one view width at z = 0; each panel is scaled
// back to 1 and rests at ScrollTextUi.ScrollDown's height, which MenuUI's offset puts at y = 0.
using System.Linq;
using UnityEngine;
using B = global::Build;

static partial class MainMenu
{
	// The menu panel that slides away (playTextMenu and GarageObject move it too).
	public static ScrollTextUi mainMenu;
	const float UiScale = 34.64f, RestY = 0.05319344f;

	static partial void MenuParts()
	{
		var cam = guiCamera.gameObject;
		(B.Get<audioFade>(cam) ?? B.Add<audioFade>(cam)).fadeTime = 1;
		var ui = B.Obj("MenuUI", root.transform, new Vector3(0, -RestY * UiScale, 0), typeof(SetUiView));
		ui.transform.localScale = Vector3.one * UiScale;
		var menu = MenuPanel("Menu", ui, 0, 0, typeof(ScrollTextUi));
		mainMenu = B.Get<ScrollTextUi>(menu);
		var options = B.Get<ScrollTextUiOptions>(MenuPanel("OptionsPanel", ui, 0.5f, -1, typeof(ScrollTextUiOptions)));
		var stats = MenuPanel("StatsPanel", ui, -0.5f, -1, typeof(ScrollTextUiStats), typeof(StatWindow));
		var statsScroll = B.Get<ScrollTextUiStats>(stats);

		// The menu panel.
		var logo = B.Touchable("Logo", menu.transform, new Vector3(-6, 4.6f, 0), new Vector3(4, 1.2f, 1), typeof(Waypoints), typeof(MoveToWaypointOnFingerUp));
		var way = B.Get<Waypoints>(logo);
		way.waypoints = new[] { B.Obj("LogoStart", menu.transform, new Vector3(-6, 8, 0)).transform, B.Obj("LogoRest", menu.transform, new Vector3(-6, 4.6f, 0)).transform };
		B.Get<MoveToWaypointOnFingerUp>(logo).waypointFollower = way;
		var toOptions = B.Get<menuOptions>(MenuButton("Options", menu, -6, 3.2f, "Options", typeof(menuOptions), typeof(BigFontSelector)));
		toOptions.ScrollTextUi = mainMenu;
		toOptions.ScrollTextUiOptions = options;
		var big = B.Get<BigFontSelector>(toOptions.gameObject);
		big.bigFont = new Font();
		big.bigMaterial = new Material { name = "BigFont" };
		big.autoAdjustScale = true;
		var toStats = B.Get<menuStats>(MenuButton("Stats", menu, -6, 2.1f, "Stats", typeof(menuStats)));
		toStats.ScrollTextUi = mainMenu;
		toStats.ScrollTextUiStats = statsScroll;
		MenuButton("ConnectFacebook", menu, -6, 1, "Connect", typeof(ConnectFacebook));
		var playerName = B.Text("GameCenterPlayerName", menu.transform, new Vector3(-6, -0.1f, -0.2f), "");
		B.Add<GameCenterPlayerName>(playerName.gameObject);
		B.Obj("GameCenterObserver", playerName.transform, Vector3.zero, typeof(GameCenterObserver));
		var gameCenterIcon = B.Obj("GameCenterIcon", menu.transform, new Vector3(-7.8f, -0.1f, -0.2f), typeof(PlatformSpecificObj));
		B.Shape(gameCenterIcon, new Vector3(0.5f, 0.5f, 0.1f));
		B.Get<PlatformSpecificObj>(gameCenterIcon).platform = RuntimePlatform.IPhonePlayer;
		var achievements = MenuButton("ShowAchievementsButton", menu, -6, -1.2f, "Achievements", typeof(ShowAchievementsButton));
		B.Touchable("WatchTheVideo", menu.transform, new Vector3(-6, -4, 0), new Vector3(2.5f, 1, 1), typeof(WatchTheVideo));

		// The options panel: toggles, volume, defaults, back.
		foreach (var (pref, on, y) in new[] { ("AutoSubmit", true, 3f), ("AutoCalibrate", false, 1.8f), ("LowSensitivity", false, 0.6f), ("Sound", true, -0.6f) })
		{
			var toggle = B.Get<OptionToggle>(MenuButton(pref, options.gameObject, -4, y, "", typeof(OptionToggle)));
			toggle.playerPref = pref;
			toggle.onByDefault = on;
			if (pref == "Sound") B.Add<SoundOptionOnOff>(toggle.gameObject);
		}
		var slider = B.Get<VolumeSlider>(B.Touchable("VolumeSlider", options.transform, new Vector3(3, 3, -0.2f), new Vector3(6, 0.6f, 1), typeof(VolumeSlider), typeof(AudioOnOff)));
		slider.leftSide = B.Obj("VolumeLeft", slider.transform, new Vector3(-3, 0, 0)).transform;
		slider.rightSide = B.Obj("VolumeRight", slider.transform, new Vector3(3, 0, 0)).transform;
		slider.marker = B.Obj("VolumeMarker", slider.transform, new Vector3(3, 0, -0.1f)).transform;
		B.Shape(slider.marker.gameObject, new Vector3(0.3f, 0.6f, 0.1f));
		slider.markerOnMaterial = new Material { name = "MarkerOn" };
		slider.markerOffMaterial = new Material { name = "MarkerOff" };
		B.Get<RestoreDefaults>(MenuButton("RestoreDefaults", options.gameObject, 3, 0.6f, "Restore Defaults", typeof(RestoreDefaults))).MMGlobalState = B.Get<MMGlobalState>(root);
		var right = B.Get<RightArrow>(MenuButton("RightArrow", options.gameObject, 5.5f, -4.3f, ">", typeof(Button), typeof(RightArrow)));
		right.ScrollTextUiOptions = options;
		right.ScrollTextUi = mainMenu;
		B.Get<Button>(right.gameObject).isBackButton = true;

		// The stats panel: the window OnGUI draws into (a drag on it scrolls), its radio tabs, score type, reset, back.
		var window = B.Get<StatWindow>(stats);
		window.windowTopLeft = B.Obj("WindowTopLeft", stats.transform, new Vector3(-3.5f, 4, 0)).transform;
		window.windowBtmRight = B.Obj("WindowBottomRight", stats.transform, new Vector3(6.5f, -4, 0)).transform;
		stats.layer = B.GuiLayer;
		var box = B.Add<BoxCollider>(stats);
		box.size = new Vector3(10, 8, 0.1f);
		Engine.SetCenter(box, new Vector3(1.5f, 0, 0.3f));
		var tabs = B.Obj("StatTabs", stats.transform, Vector3.zero, typeof(RadioButtonController));
		var global = MenuTab("GlobalTab", tabs, -5.5f, 1.5f, "Global", null, 0, null);
		B.Add<RadioButtonController>(global.gameObject).buttons = new[] { ("TodayTab", "Today", "today"), ("WeekTab", "Week", "week"), ("AllTimeTab", "All Time", "all") }
			.Select((t, i) => MenuTab(t.Item1, global.gameObject, 3.5f + 2.5f * i, 3.1f, t.Item2, window, ScoreNetwork.Global, t.Item3)).ToArray();
		var friends = MenuTab("FriendsTab", tabs, -5.5f, 0.5f, "Friends", null, 0, null);
		var friendsTabs = B.Add<RadioButtonController>(friends.gameObject);
		friendsTabs.buttons = new[] { MenuTab("GameCenterTab", friends.gameObject, 3.5f, 4.1f, "Game Center", window, ScoreNetwork.GameCenter, "friends"),
			MenuTab("FacebookTab", friends.gameObject, 6, 4.1f, "Facebook", window, ScoreNetwork.Facebook, "friends") };
		B.Get<RadioButtonController>(tabs).buttons = new[] { MenuTab("StatsTab", tabs, -5.5f, 3.5f, "Stats", window, ScoreNetwork.Local, "stats"),
			MenuTab("TopTenTab", tabs, -5.5f, 2.5f, "Top 10", window, ScoreNetwork.Local, "all"), global, friends };
		MenuButton("ScoreTypeToggle", stats, 5.5f, 4.6f, "", typeof(ScoreTypeToggle));
		B.Get<ResetLocalScores>(MenuButton("ResetLocalScores", stats, -5.5f, -2, "", typeof(ResetLocalScores))).statWindow = window;
		var left = B.Get<LeftArrow>(MenuButton("LeftArrow", stats, -5.5f, -4.3f, "<", typeof(Button), typeof(LeftArrow)));
		left.ScrollTextUiStats = statsScroll;
		left.ScrollTextUi = mainMenu;
		B.Get<Button>(left.gameObject).isBackButton = true;

		// The Android build: no news or achievements buttons, one friends tab, the back key.
		if (!Game.iPhone)
		{
			var fixups = B.Add<AndroidMenuFixups>(root);
			fixups.achievementsButton = achievements;
			fixups.friendsRBController = friendsTabs;
		}

		// Ads, the cars passing behind the menu, the iPad logo.
		B.Obj("Ads", root.transform, Vector3.zero, typeof(CycleAds));
		var car = B.Obj("MenuCar", null, Vector3.zero, typeof(moveCar));
		B.Shape(car, new Vector3(2, 1.5f, 4));
		B.Audio(car);
		var moving = B.Get<moveCar>(car);
		moving.carPassBy1 = moving.carPassBy2 = moving.carPassBy3 = moving.carPassBy4 = B.Clip("CarPassBy", 1);
		moving.honkhorn1 = moving.honkhorn2 = moving.honkhorn3 = moving.honkhorn4 = B.Clip("CarHorn", 0.5f);
		B.Prefab(car);
		var traffic = B.Get<trafficDirectorMenu>(B.Obj("MenuTraffic", root.transform, Vector3.zero, typeof(trafficDirectorMenu)));
		traffic.cars = new[] { moving };
		traffic.carChances = new[] { 1f };
		traffic.carSpawnZ = 150;
		B.Obj("IpadLogo", root.transform, Vector3.zero, typeof(GUITexture), typeof(LaneSplitterIpadLogo));
	}

	// A panel that scrolls in x, resting at x (0.5 = one view width) and z world units from the menu.
	static GameObject MenuPanel(string name, GameObject ui, float x, float z, params System.Type[] scripts)
	{
		var go = B.Obj(name, ui.transform, new Vector3(x, RestY, z / UiScale), scripts);
		go.transform.localScale = Vector3.one * (1 / UiScale);
		return go;
	}

	// A touchable text, a little in front of its parent.
	static GameObject MenuButton(string name, GameObject parent, float x, float y, string text, params System.Type[] scripts)
	{
		var go = B.Touchable(name, parent.transform, new Vector3(x, y, -0.2f), new Vector3(2.2f, 0.8f, 1), scripts);
		B.Add<TextMesh>(go).text = text;
		return go;
	}

	// A radio tab; the scores it shows (DisplayScores) hang under it, and a tab under a tab is hidden, until selected.
	static Button MenuTab(string name, GameObject parent, float x, float y, string text, StatWindow window, ScoreNetwork network, string range)
	{
		var tab = MenuButton(name, parent, x, y, text, typeof(Button));
		if (window != null)
		{
			var scores = B.Get<DisplayScores>(B.Obj("Scores", tab.transform, Vector3.zero, typeof(DisplayScores)));
			scores.statWindow = window;
			scores.scoreNetwork = network;
			scores.scoreRange = range;
			scores.gameObject.active = false;
		}
		if (parent.GetComponent(typeof(Button)) != null) tab.active = false;
		return B.Get<Button>(tab);
	}
}
