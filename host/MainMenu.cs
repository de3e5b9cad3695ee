// Level 1, the main menu: MMGlobalState's object is the root of the menu, so its broadcasts reach every part;
// the GUI camera (tagged MainCamera) carries mouseDown, which turns touches into OnFinger... messages.
using UnityEngine;

static partial class MainMenu
{
	public static GameObject root;
	public static Camera guiCamera;

	public static void Build()
	{
		guiCamera = global::Build.Camera("GUICamera", null, new Vector3(0, 0, -10), "MainCamera");
		global::Build.Add<mouseDown>(guiCamera.gameObject);
		global::Build.Audio(guiCamera.gameObject);
		// The main camera's sound is the music (audioFade, trafficDirectorMenu and Button treat it so).
		var menuMusic = global::Build.Add<MenuMusic>(guiCamera.gameObject);
		menuMusic.musicIntro = global::Build.Clip("MenuMusicIntro", 8);
		menuMusic.musicLoop = global::Build.Clip("MenuMusicLoop", 30);

		root = global::Build.Obj("MainMenu", null, Vector3.zero);
		var state = global::Build.Add<MMGlobalState>(root);
		state.fakeBG_iPad = Background("fakeBG_iPad", new Vector3(20.5f, 15.4f, 1));
		state.fakeBG_iPhone4 = Background("fakeBG_iPhone4", new Vector3(17.3f, 11.5f, 1));
		state.fakeBG_iPhone = Background("fakeBG_iPhone", new Vector3(17.3f, 11.5f, 1));

		MenuParts();
		CharacterSelect();
		GarageButton();
		OnlineParts();
	}

	// The menu's parts, each built in its own file.
	static partial void MenuParts();
	static partial void CharacterSelect();
	static partial void GarageButton();
	static partial void OnlineParts();

	static GameObject Background(string name, Vector3 size)
	{
		var go = global::Build.Obj(name, root.transform, new Vector3(0, 0, 5));
		global::Build.Shape(go, size);
		return go;
	}
}
