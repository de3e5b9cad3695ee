// Level 1's garage part: the Garage button and the Story and Survival arrows on the menu panel (ArrowButton:
// SetGameMode on the GarageObject, then the Garage button's DoButton), and the GarageObject that loads the additive
// level "Garage" and slides it in, with its close arrow. The garage scrolls in the original GUI's small units
// (0.35 = one screen height), so the GarageObject hangs under "GarageUnits", scaled to the GUI camera's view.
using UnityEngine;

static partial class MainMenu
{
	public const float GarageUnits = 33;

	static partial void GarageButton()
	{
		var units = global::Build.Obj("GarageUnits", root.transform, Vector3.zero);
		units.transform.localScale = Vector3.one * GarageUnits;
		var traffic = Object.FindObjectOfType(typeof(trafficDirectorMenu)) as trafficDirectorMenu;

		var garage = global::Build.Add<GarageObject>(global::Build.Obj("GarageObject", units.transform, new Vector3(0, -0.35f, 0)));
		garage.mainMenu = mainMenu;

		var button = GarageKeep(GarageLabel(global::Build.Touchable("GarageButton", root.transform, new Vector3(6.2f, -4.7f, 0), new Vector3(3, 0.9f, 1), typeof(global::GarageButton)), "Garage"), mainMenu.transform);
		var garageButton = global::Build.Get<global::GarageButton>(button);
		global::Build.Audio(button, "GarageDoor", 1);
		garageButton.bikeInGear = global::Build.Clip("BikeInGear", 0.5f);
		garageButton.mainMenu = mainMenu;
		garageButton.garageObject = garage;

		foreach (var (name, text, x, mode) in new[] { ("StoryArrow", "< Story", 4.6f, 0f), ("SurvivalArrow", "Survival >", 7.4f, 1f) })
		{
			var arrow = global::Build.Get<ArrowButton>(GarageKeep(GarageLabel(global::Build.Touchable(name, root.transform, new Vector3(x, -3.5f, 0), new Vector3(2.6f, 0.8f, 1), typeof(ArrowButton)), text), mainMenu.transform));
			arrow.gameObjectToCallFunction = new[] { garage.gameObject, button };
			arrow.functionName = new[] { "SetGameMode", "DoButton" };
			arrow.functionValue = new[] { mode, 0f };
			if (traffic) arrow.trafficDirector = traffic.gameObject;
		}

		// Placed where it shows once the garage is in (0.35 up), and moving with it.
		var close = global::Build.Get<ArrowButton>(GarageKeep(GarageLabel(global::Build.Touchable("GarageArrowClose", root.transform, new Vector3(-7.4f, 5 - 0.35f * GarageUnits, -0.5f), new Vector3(1.6f, 0.8f, 1), typeof(Button), typeof(ArrowButton)), "< Back"), garage.transform));
		global::Build.Get<Button>(close.gameObject).isBackButton = true;
		close.gameObjectToCallFunction = new[] { garage.gameObject, garage.gameObject, mainMenu.gameObject };
		close.functionName = new[] { "ScrollDown", "DeactivateGarage", "ScrollDown" };
		close.functionValue = new[] { 0.35f, 0f, 0f };
		if (traffic) close.trafficDirector = traffic.gameObject;
	}

	static GameObject GarageLabel(GameObject go, string text)
	{
		global::Build.Add<TextMesh>(go).text = text;
		return go;
	}

	// Parents an object built in world units, keeping its place and size.
	static GameObject GarageKeep(GameObject go, Transform parent)
	{
		go.transform.parent = parent;
		return go;
	}
}
