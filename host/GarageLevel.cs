// The additive level "Garage" that GarageObject loads: its content is tagged "GarageContent" and moves under the
// GarageObject. Built in world units around the screen's centre: the bike inventory (one UI per bike, a screen apart,
// its strip turned round as the code's spacing needs), Get Cash with the cash, Get Helmets, and 0.35 garage units
// (one screen) below it the story map: its background, StoryMap, the levels' RadioButtonController and Play.
using UnityEngine;

static partial class GarageLevel
{
	const int MapLevels = 5;
	static readonly float MapY = -0.35f * MainMenu.GarageUnits;

	// The bikes on sale: id (also the BikeSettings prefab's name, Bikes.names), name, class, price, description.
	static readonly (string id, string name, BikeClass bikeClass, int price, string description)[] bikes =
	{
		("default", "Sport Bike", BikeClass.Sportbikes, 0, "A quick sport bike, good for splitting lanes."),
		("FriscoChopper", "Frisco Chopper", BikeClass.Cruisers, 5000, "A long chopper with a loud exhaust."),
		("Dirtbike", "Dirt Bike", BikeClass.Novelty, 10000, "Light and tough, it jumps over anything."),
		("Scooter", "Scooter", BikeClass.Novelty, 15000, "Small and nimble in city traffic."),
		("PocketBike", "Pocket Bike", BikeClass.Novelty, 20000, "Tiny, low and faster than it looks."),
		("CafeRacer", "Cafe Racer", BikeClass.OldSchool, 25000, "An old school racer with clip-on bars."),
	};

	public static void Build()
	{
		var content = global::Build.Obj("GarageContent", null, Vector3.zero);
		content.tag = "GarageContent";

		var invObject = global::Build.Obj("BikeInventory", content.transform, new Vector3(0.491f, 0.97f, 0));
		invObject.tag = "BikeInventory";
		invObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
		global::Build.Audio(invObject);
		var inv = global::Build.Add<BikeInventoryController>(invObject);
		inv.bikes = System.Array.ConvertAll(bikes, b => new BikePrefab { id = b.id, prefabName = b.id, name = b.name, bikeClass = b.bikeClass, price = b.price,
			description = b.description, bikeJpegName = "", bikePicture = new Material { name = b.id }, uiSelectSound = global::Build.Clip(b.id + "Rev", 1.5f) });
		inv.prefab = BikeUi();
		inv.prefabSpacing = 20;
		inv.nextArrow = Shape("NextArrow", content.transform, new Vector3(7.8f, 1, 0), new Vector3(0.6f, 1, 0.1f));
		inv.prevArrow = Shape("PrevArrow", content.transform, new Vector3(-7.8f, 1, 0), new Vector3(0.6f, 1, 0.1f));
		inv.addCashSound = global::Build.Clip("AddCash", 1);
		inv.spendCashSound = global::Build.Clip("SpendCash", 1);

		global::Build.Add<TextMesh>(global::Build.Touchable("GetCash", content.transform, new Vector3(-6.5f, -5, -0.5f), new Vector3(2.6f, 0.8f, 1), typeof(GetCash))).text = "Get Cash";
		var cash = global::Build.Text("Cash", content.transform, new Vector3(-6.5f, -4.2f, 0), "");
		var cashText = global::Build.Add<PlayerPrefTextMesh>(cash.gameObject);
		cashText.playerPrefKey = "PlayerCash";
		cashText.prefix = "$";
		var helmets = global::Build.Touchable("GetHelmets", content.transform, new Vector3(-6.5f, 3.8f, -0.5f), new Vector3(2.6f, 0.8f, 1));
		var helmetsText = global::Build.Add<TextMesh>(helmets);
		global::Build.Add<GetHelmets>(helmets).buttonText = helmetsText;

		var background = Shape("MapBackground", content.transform, new Vector3(0, MapY, 0.5f), new Vector3(17, 11.5f, 0.1f));
		background.tag = "MapBackground";
		var map = global::Build.Add<StoryMap>(global::Build.Obj("StoryMap", content.transform, new Vector3(0, MapY, 0)));
		map.levelPassedMaterial = new Material { name = "LevelPassed" };
		map.levelNotPassedMaterial = new Material { name = "LevelLocked" };
		map.activeStarMaterial = new Material { name = "StarEarned" };
		map.unactiveStarMaterial = new Material { name = "StarNotEarned" };
		inv.storyMap = map;
		// The map's levels become its buttons when a map loads; until then it has none to select on enable.
		var radio = global::Build.Add<RadioButtonController>(global::Build.Obj("MapLevels", background.transform, Vector3.zero));
		radio.gameObject.tag = "MapRadioButtonController";
		radio.buttons = new Button[0];
		radio.enabled = false;
		var play = global::Build.Touchable("StoryPlayButton", content.transform, new Vector3(6, MapY - 4.5f, -0.5f), new Vector3(2.6f, 0.8f, 1), typeof(StoryPlayButton));
		play.tag = "StoryPlayButton";
		global::Build.Add<TextMesh>(play).text = "Play";
	}

	// The UI each bike gets (BikeInventoryController.UpdateBikeUi finds these children by name).
	static GameObject BikeUi()
	{
		var ui = new GameObject("BikeUi");
		Shape("BikePicture", ui.transform, new Vector3(0, 1.3f, 0.1f), new Vector3(5, 3, 0.1f));
		global::Build.Add<JPGImage>(Shape("BikeJpeg", ui.transform, new Vector3(0, 1.3f, 0.1f), new Vector3(5, 3, 0.1f)));
		global::Build.Text("Name", ui.transform, new Vector3(0, 4.4f, 0), "");
		global::Build.Text("Class", ui.transform, new Vector3(0, 3.6f, 0), "");
		global::Build.Text("Description", ui.transform, new Vector3(0, -1.4f, 0), "");
		global::Build.Text("DescriptionBackground", ui.transform, new Vector3(0.05f, -1.45f, 0.05f), "");
		global::Build.Text("Price", ui.transform, new Vector3(-1, -3.6f, 0), "");
		Shape("LockIcon", ui.transform, new Vector3(-2.5f, -3.6f, 0), new Vector3(0.8f, 0.8f, 0.1f));
		global::Build.Add<TextMesh>(global::Build.Touchable("Buy", ui.transform, new Vector3(2, -3.6f, -0.5f), new Vector3(2.4f, 1, 1), typeof(BuyRideSelectButton)));
		return global::Build.Prefab(ui);
	}

	// Each bike's story mode: its map prefab ("LevelObject<n>" buttons, each with its three award stars) and as many
	// story levels, each with one difficulty level.
	public static void StoryMode(StoryModeSettings story)
	{
		var map = new GameObject("StoryMapLevels");
		map.tag = "MapPrefabParent";
		var levels = new StoryLevelSettings[MapLevels];
		for (int i = 0; i < MapLevels; i++)
		{
			var level = global::Build.Touchable("LevelObject" + i, map.transform, new Vector3(-6 + 3 * i, 1, -0.5f), new Vector3(2, 2, 1));
			global::Build.Add<TextMesh>(level).text = (i + 1).ToString();
			for (int s = 0; s < 3; s++) Shape("AwardObject" + s, level.transform, new Vector3(-0.6f + 0.6f * s, -1.4f, 0), new Vector3(0.5f, 0.5f, 0.1f));
			levels[i] = new StoryLevelSettings { difficultyLevels = new[] { new DifficultyLevel("Level " + (i + 1), new Vector2(60, 90), 20, 1, 1, 0, 0) } };
		}
		global::Build.Prefab(map);   // before its scripts, so that they never run on the template
		foreach (Transform level in map.transform) { level.gameObject.AddComponent(typeof(Button)); level.gameObject.AddComponent(typeof(MapButton)); }
		story.storyMap = map;
		story.storyLevelSettings = levels;
		story.storyIndexes = new[] { 0, 1, 2, 3, 4 };
	}

	static GameObject Shape(string name, Transform parent, Vector3 position, Vector3 size)
	{
		var go = global::Build.Obj(name, parent, position);
		global::Build.Shape(go, size);
		return go;
	}
}
