// Level 2, the ride: everything hangs under the GlobalState object (its Awake destroys other roots but "AppStore").
// The road runs along -z past the player near the origin (traffic spawns ahead at z -30 and comes on in +z); the main
// camera follows from behind. The HUD, pause menu and end screen sit at y 100 in front of the GUI camera, whose
// mouseDown takes the touches (while riding only in the top eighth of the screen, where the pause button is).
// Start order as in the scene: GlobalState, the player, trafficDirector, the follower CopLights,
// difficultyProgression, RoadStripGenerator. Parts() is the hook for the rest of the ride (its own file).
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static partial class Ride
{
	/// <summary>
	/// The root that every other part of the ride hangs under; the helpers below read it, so Build
	/// must set it before any of them runs.
	/// </summary>
	public static GameObject root;
	/// <summary>
	/// These static references are filled once while Build runs and read by the later steps, which
	/// is why Build's call order matters.
	/// </summary>
	public static GlobalState state;
	public static playerScript player;
	public static trafficDirector traffic;
	public static difficultyProgression progression;
	public static RoadStripGenerator road;
	/// <summary>
	/// Parent of the HUD, the pause menu and the end screen, placed at y 100 so they sit apart from
	/// the road near y 0.
	/// </summary>
	public static Transform hud;

	/// <summary>
	/// Each step reads what an earlier one stored. Traffic and Hud use player, Road sets
	/// traffic.rsg, PauseMenu and EndScreen read state.achievementUI from Hud, and EndScreen reads
	/// the character select prefab made in Player. Parts runs last because it reads
	/// player.copLights, progression.carEntries and player.bonusText.
	/// </summary>
	public static void Build()
	{
		root = Obj("GlobalState", null, Vector3.zero);
		state = Add<GlobalState>(root);
		// The rig sits 3.2 up and 8.5 toward +z, behind the player on a road that runs along -z.
		// The yaw of 180 turns it to face -z, and the pitch of 10 tilts it down toward the bike.
		var rig = Obj("CameraRig", root.transform, new Vector3(0, 3.2f, 8.5f));
		rig.transform.localRotation = Quaternion.Euler(10, 180, 0);
		state.cameraObject = global::Build.Camera("MainCamera", rig.transform, Vector3.zero, "MainCamera");
		// The GUI camera shares the HUD's height of 100 and sits 10 units from the HUD root in z.
		var gui = global::Build.Camera("GUICamera", root.transform, new Vector3(0, 100, -10));
		// This mouseDown is stored on the state, and Player hands the same instance to
		// playerScript, so both read one touch source.
		state.guiInteraction = Add<mouseDown>(gui.gameObject);
		state.guiInteraction.touchRegionFactor = 8;
		hud = Obj("HUD", root.transform, new Vector3(0, 100, 0)).transform;

		Player();
		Traffic();
		Road();
		Hud();
		PauseMenu();
		EndScreen();
		// Parts is the last step, so the whole ride is built before it runs.
		Parts();
	}

	/// <summary>
	/// The body of this partial method lives in RideParts.cs. A partial void method with no body
	/// compiles away, and the call in Build would then do nothing.
	/// </summary>
	static partial void Parts();

	// ---- building helpers ----
	// A script as the inspector leaves it: serialized arrays empty and serializable classes made, never null.
	public static T Add<T>(GameObject go) where T : Component => Filled(global::Build.Add<T>(go), 0);

	/// <summary>
	/// Reflects over all instance fields, public and private. It fills only fields that serialize
	/// (public or [SerializeField], not [NonSerialized]) and are still null. Arrays become empty
	/// arrays of their element type, and strings become "". A [Serializable] plain class with a
	/// parameterless constructor gets a new instance, filled the same way one level deeper.
	/// UnityEngine.Object fields stay null for the builders to assign.
	/// </summary>
	static T Filled<T>(T o, int depth)
	{
		foreach (var f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			// A value set by a field initializer is not null, so it is kept. Value-type fields box
			// to non-null and so are skipped as well.
			if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(o) != null) continue;
			var t = f.FieldType;
			// The array test comes first, so an array of a serializable class still gets an empty
			// array, not elements.
			if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
			else if (t == typeof(string)) f.SetValue(o, "");
			else if (depth < 4 && t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
				f.SetValue(o, Filled(Activator.CreateInstance(t), depth + 1));
		}
		// The instance passed in is returned, so Add can assign fields on the result directly.
		return o;
	}

	static GameObject Obj(string name, Transform parent, Vector3 at) => global::Build.Obj(name, parent, at);

	static TextMesh Text(string name, Transform parent, float x, float y, string text) => global::Build.Text(name, parent, new Vector3(x, y, 0), text);

	/// <summary>
	/// A touchable 2.6 by 0.8 box with a TextMesh label. Callers give local x and y, and z is 0.
	/// </summary>
	static GameObject Button(string name, Transform parent, float x, float y, string label)
	{
		var go = global::Build.Touchable(name, parent, new Vector3(x, y, 0), new Vector3(2.6f, 0.8f, 0.2f));
		global::Build.Add<TextMesh>(go).text = label;
		return go;
	}

	/// <summary>
	/// Each call makes a separate child object at the parent's origin. The tag is set before its
	/// AudioSource is added.
	/// </summary>
	static AudioSource Audio(string name, Transform parent, string tag = "Untagged")
	{
		var go = Obj(name, parent, Vector3.zero);
		go.tag = tag;
		return global::Build.Audio(go);
	}

	static AudioClip Clip(string name, float length = 0.5f) => global::Build.Clip(name, length);

	/// <summary>
	/// Only the collider's size is set, so its center stays where BoxCollider puts it. Car, by
	/// contrast, moves its collider's center.
	/// </summary>
	static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size)
	{
		var go = Obj(name, parent, at);
		global::Build.Add<BoxCollider>(go).size = size;
		return go;
	}

	// ---- the player: playerScript, turnAndLean and BikeState with their audio sources; the road's edges ----
	static void Player()
	{
		// The player starts at x 1.5, the starting line that the story scenarios line their cones
		// up with.
		var go = Obj("PlayerObject", root.transform, new Vector3(1.5f, 0, 0));
		go.tag = "Player";
		player = Add<playerScript>(go);
		var tal = Add<turnAndLean>(go);
		var bike = Add<BikeState>(go);
		// The player's own AudioSource, reached as go.audio, serves both as pitchedAudioSource and
		// as tal's first looping source. The other sounds get their own child sources.
		global::Build.Audio(go);
		state.playerObject = player;
		player.globalState = state;
		player.guiInteraction = state.guiInteraction;
		player.bikeState = bike;
		player.tal = tal;
		player.audioSource = Audio("PlayerAudio", go.transform);
		player.pitchedAudioSource = go.audio;
		// playerScript, BikeState and turnAndLean are cross-linked by hand, because Add leaves
		// their object references null.
		bike.plyr = player;
		bike.tal = tal;
		bike.globalState = state;
		bike.crossfadeTime = 0.2f;
		bike.voiceAudioSource = Audio("VoiceAudio", go.transform);
		tal.plyr = player;
		tal.loopingSoundObject = go.audio;
		tal.loopingSoundObject2 = Audio("AudioSource2", go.transform, "AudioSource2");
		tal.screechSoundObject = Audio("Screech", go.transform);
		tal.screechSoundObject.clip = Clip("Screech");
		// This source is assigned to no field; only its name and tag mark it.
		Audio("StaticAudioSource", go.transform, "StaticAudioSource");
		player.riderReference = Obj("RiderReference", go.transform, new Vector3(0, 0.7f, 0.2f)).transform;
		player.bikeReference = Obj("BikeReference", go.transform, Vector3.zero).transform;

		// The walls and the road the crash falls on (behind the character select screen's place, which they leave free).
		player.leftShoulder = Obj("LeftShoulder", root.transform, new Vector3(4.6f, 0, 0));
		// Road strips are 14 wide, so the road's edges are at x ±7. The shoulders sit 2.4 inside
		// those edges, and the sidewalls are centered on them and run 400 long, like a strip.
		player.rightShoulder = Obj("RightShoulder", root.transform, new Vector3(-4.6f, 0, 0));
		player.sidewallCollisionLeft = Box("SidewallLeft", root.transform, new Vector3(7, 1, 0), new Vector3(1, 2, 400)).GetComponent<BoxCollider>();
		player.sidewallCollisionRight = Box("SidewallRight", root.transform, new Vector3(-7, 1, 0), new Vector3(1, 2, 400)).GetComponent<BoxCollider>();
		// Centered at z 10 and 20 deep, this spans z 0 to 20, on the player's +z side. Centered at
		// y -0.6 and 1 high, its top is at y -0.1. It starts switched off.
		player.roadCollision = Box("RoadCollision", root.transform, new Vector3(0, -0.6f, 10), new Vector3(14, 1, 20));
		player.roadCollision.tag = "RoadCollision";
		player.roadCollision.active = false;

		player.smallPointSound = Clip("SmallPoint");
		player.bigPointSound = Clip("BigPoint");
		player.lanesplitSound = Clip("LaneSplit");
		player.lanesplitComboSound = Clip("LaneSplitCombo");
		// Lengths given here override the Clip default of 0.5: Crash 1.5, GameOver 2, LevelPassed
		// 3.
		player.crashsnd = Clip("Crash", 1.5f);
		player.gameOverSound = Clip("GameOver", 2);
		player.poppedTire = Clip("PoppedTire");
		player.countdownSound = Clip("Countdown");
		player.coneScoreSound = Clip("ConeScore");
		player.hazardConeSound = Clip("HazardCone");
		player.levelPassedSound = Clip("LevelPassed", 3);
		player.levelUnlockedSound = Clip("LevelUnlocked");
		player.bustedSound = Clip("Busted");

		// The floating text is made a prefab first and only then given audio and its script, the
		// same order the story templates keep.
		var floating = global::Build.Prefab(global::Build.Text("FloatingText", null, Vector3.zero, "").gameObject);
		global::Build.Audio(floating);
		player.floatingText = Add<FloatingText3D>(floating);
		player.charSelectScreenPrefab = CharSelectPrefab();
	}

	// The menu's character select screen, reopened from the end screen (CharacterReselect); it hangs in front of its
	// own camera at the menu's GUI camera place, whose mouseDown takes its touches while the ride's is switched off.
	// Its icons get the materials the ride shows the rider's icon with.
	static CharSelectScreen CharSelectPrefab()
	{
		// The camera is built under the ride's root. Its mouseDown is kept in no field; the
		// screen's icon selector only gets the camera.
		var camera = global::Build.Camera("CharSelectCamera", root.transform, new Vector3(0, 0, -10));
		Add<mouseDown>(camera.gameObject);
		var screen = MainMenu.RideCharSelectScreen();
		screen.iconSelector.guiCamera = camera;
		// Only icons that have a renderer and no shared material get a new material named after
		// the icon, so icons with a material keep it.
		foreach (Transform icon in screen.iconSelector.transform)
			if (icon.renderer != null && icon.renderer.sharedMaterial == null) icon.renderer.sharedMaterial = new Material { name = icon.name };
		return screen;
	}

	// ---- traffic: trafficDirector, the follower cop lights, difficultyProgression and the car prefab ----
	static void Traffic()
	{
		// trafficDirector and difficultyProgression share this one object, and the AudioSource
		// added at 230 goes on it too.
		var go = Obj("TrafficDirector", root.transform, Vector3.zero);
		traffic = Add<trafficDirector>(go);
		state.trafficDir = traffic;
		traffic.globalState = state;
		traffic.playerObject = player;

		// Six units toward +z, the follower starts behind the player.
		var follower = Obj("CopFollower", root.transform, new Vector3(0, 0.5f, 6));
		follower.tag = "CopFollowObject";
		var copGo = Obj("CopLights", follower.transform, Vector3.zero);
		global::Build.Audio(copGo);
		var cop = Add<CopLights>(copGo);
		cop.redLight = Obj("RedLight", copGo.transform, new Vector3(0.3f, 1, 0));
		global::Build.Shape(cop.redLight, new Vector3(0.2f, 0.2f, 0.2f));
		cop.blueLight = Obj("BlueLight", copGo.transform, new Vector3(-0.3f, 1, 0));
		global::Build.Shape(cop.blueLight, new Vector3(0.2f, 0.2f, 0.2f));
		cop.copMeter = Obj("CopMeter", copGo.transform, new Vector3(0, 2, 0));
		global::Build.Shape(cop.copMeter, new Vector3(1, 0.3f, 0.1f));
		cop.player = player;
		cop.flashTiming = 0.25f;
		cop.copLoopSound = Clip("CopLoop", 2);
		cop.pulloverSound = Clip("Pullover", 2);
		cop.copCrashSound = Clip("CopCrash", 1);
		cop.copSkidSound = Clip("CopSkid", 1);
		cop.copEvadeBonusSound = Clip("CopEvade", 1);
		// The cop is reached three ways: playerScript gets the script, and trafficDirector gets
		// both the object and the script.
		player.copLights = cop;
		traffic.copLights = copGo;
		traffic.copLightsScript = cop;

		progression = Add<difficultyProgression>(go);
		global::Build.Audio(go);
		state.diffProg = progression;
		traffic.dp = progression;
		player.diffProg = progression;
		progression.globalState = state;
		progression.td = traffic;
		progression.plyr = player;
		progression.bikeState = player.bikeState;
		progression.speedUpSound = Clip("SpeedUp");
		// There is one car kind, a pool of 8 sedans. RideParts later adds gift holders to each
		// entry's car, so this array must be set before Parts runs.
		progression.carEntries = new[] { new CarDifficultyEntry { carObject = Car("Sedan"), poolSize = 8 } };
	}

	// A car: carBehavior with its driver, horn, blob shadow, blinkers and trigger collider, on the default layer.
	static GameObject Car(string name)
	{
		var go = Obj(name, null, Vector3.zero);
		// The same size serves as both the shape and the collider. With its center moved to y 0.7,
		// the 1.4-high collider spans y 0 to 1.4.
		var size = new Vector3(1.6f, 1.4f, 4.2f);
		global::Build.Shape(go, size);
		var body = global::Build.Add<BoxCollider>(go);
		body.size = size;
		Engine.SetCenter(body, new Vector3(0, 0.7f, 0));
		global::Build.Audio(go);
		var car = Add<carBehavior>(go);
		car.passBy = new[] { Clip("PassBy", 1) };
		// The indicators sit at x ±0.7 and z -2, just inside the car's end at z -2.1, which is
		// half of 4.2.
		car.leftIndicator = Obj("LeftIndicator", go.transform, new Vector3(0.7f, 0.6f, -2));
		car.rightIndicator = Obj("RightIndicator", go.transform, new Vector3(-0.7f, 0.6f, -2));
		// The horn's source is a child that no field here holds.
		Audio("HornSound", go.transform);
		Add<turnAndLean>(go);
		Add<CarHorn>(go).hornSnd = new[] { Clip("Horn1"), Clip("Horn2"), Clip("Horn3"), Clip("Horn4") };
		// The driver is a parentless prefab, given to DrivingCharacter as a one-element array.
		var driver = global::Build.Prefab(Obj("Driver", null, Vector3.zero));
		global::Build.Shape(driver, new Vector3(0.5f, 0.8f, 0.5f));
		Add<DrivingCharacter>(go).characters = new[] { driver };
		var shadow = global::Build.Prefab(Obj("BlobShadow", null, Vector3.zero));
		global::Build.Shape(shadow, new Vector3(1, 1, 0.01f));
		Add<BlobShadow>(go).shadowPrefab = shadow;
		// The car is made a prefab only after all its scripts are added, and the prefab is what
		// Traffic stores.
		return global::Build.Prefab(go);
	}

	// ---- the road: two strip sequences (the second for the traffic stages), each strip twice, then a tunnel ----
	static void Road()
	{
		var go = Obj("RoadStripGenerator", root.transform, Vector3.zero);
		road = Add<RoadStripGenerator>(go);
		state.roadDir = road;
		traffic.rsg = road;
		road.globalState = state;
		road.playerObject = player;
		road.td = traffic;
		road.mainCamera = state.cameraObject;
		// The tunnel strip is the only one built with isTunnel set.
		road.tunnelPrefab = Strip("Tunnel", true);
		// Index 0 is the plain road and index 1 the traffic road. Each sequence has one entry that
		// repeats its strip twice.
		road.sequences = new[] { Sequence(Strip("Road", false)), Sequence(Strip("TrafficRoad", false)) };
	}

	/// <summary>
	/// A strip is 14 by 0.1 by 400, the same length as the sidewall colliders.
	/// </summary>
	static GameObject Strip(string name, bool tunnel)
	{
		var go = Obj(name, null, Vector3.zero);
		global::Build.Shape(go, new Vector3(14, 0.1f, 400));
		Add<RoadStrip>(go).isTunnel = tunnel;
		return global::Build.Prefab(go);
	}

	static RoadSequence Sequence(GameObject strip) =>
		new RoadSequence { entries = new[] { new RoadSequenceEntry { stripPrefabs = new[] { strip }, count = 2 } } };

	// ---- the HUD ----
	static void Hud()
	{
		var score = Obj("Score", hud, new Vector3(-7, 5, 0));
		global::Build.Add<GUIText>(score);
		Add<Score>(score).playerObject = player;
		player.inGameScoreObj = score;

		// One BonusText serves both the player and the state, and RideParts also hands it to the
		// follower cop. The three texts use styles 0, 2 and 1.
		player.bonusText = state.bonusText = Bonus("BonusText", 0, 2.5f, 0);
		player.kudosText = Bonus("KudosText", 0, -1, 2);
		player.scoreAddText = Bonus("ScoreAddText", -6, 4, 1);

		// The countdown object carries its text, an AudioSource, spinningText scaling from 2 down
		// to 1, and Countdown. Countdown's _audio is that same source.
		var countdown = Text("Countdown", hud, 0, 1, "");
		global::Build.Audio(countdown.gameObject);
		var spin = Add<spinningText>(countdown.gameObject);
		spin.startScale = 2;
		spin.endScale = 1;
		player.countDownObject = Add<Countdown>(countdown.gameObject);
		player.countDownObject.playerScript = player;
		player.countDownObject._audio = countdown.gameObject.audio;
		player.countDownObject.countSnd = Clip("Count");
		player.countDownObject.goSnd = Clip("Go", 1);

		player.calibrationText = Text("CalibrationText", hud, 0, 0, "");
		// This WheelieTime display is kept in no field; PlayerVarTextDisplay picks what to show
		// from playerVariable.
		Add<PlayerVarTextDisplay>(Text("WheelieTime", hud, 0, -2.5f, "").gameObject).playerVariable = PlayerVariable.WheelieTime;

		// The dial parent holds the Gage needle, 0.2 by 1, and a separate fill shape that becomes
		// gageRenderer.
		player.gageObject = Obj("GageDial", hud, new Vector3(-7, -4, 0));
		var gage = Obj("Gage", player.gageObject.transform, Vector3.zero);
		global::Build.Shape(gage, new Vector3(0.2f, 1, 0.1f));
		player.gage = Add<Gage>(gage);
		player.gage.gageRenderer = global::Build.Shape(Obj("GageFill", player.gageObject.transform, Vector3.zero), new Vector3(1, 1, 0.1f));
		var shock = Obj("ShockIcon", hud, new Vector3(-7, -2, 0));
		global::Build.Shape(shock, new Vector3(0.5f, 1, 0.1f));
		player.shockIcon = Add<ShockIcon>(shock);

		var flatTire = Obj("FlatTireAudio", hud, Vector3.zero);
		global::Build.Audio(flatTire);
		var tire = Add<FlatTireAudio>(flatTire);
		tire.bikeState = player.bikeState;
		tire.nailWarningSound = Clip("NailWarning");
		tire.flatTireSound = Clip("FlatTire", 1);
		// Both nail warnings share one FlatTireAudio and sit at x -5 and 5 in the HUD.
		player.nailWarningLeft = Nails("NailWarningLeft", -5, tire);
		player.nailWarningRight = Nails("NailWarningRight", 5, tire);

		// This object hangs under the root, not the HUD: it lies just above the road at y 0.05, 20
		// units ahead of the player.
		var warning = Obj("WarningIcon", root.transform, new Vector3(0, 0.05f, -20));
		var icon = Add<WarningIcon>(warning);
		icon.lanes = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// The lanes fall at x 3 - 3i, so i 0, 1 and 2 give x 3, 0 and -3. These are the same x
			// values the story scenarios put their cones and cop on. Each lane is 2.5 wide and 40
			// long.
			icon.lanes[i] = Obj("WarningLane" + i, warning.transform, new Vector3(3 - 3 * i, 0, 0));
			global::Build.Shape(icon.lanes[i], new Vector3(2.5f, 0.01f, 40));
		}
		icon.warningTextObj = Text("WarningText", hud, 0, 3.5f, "").gameObject;
		icon.hazardLaneMaterial = new Material { name = "HazardLane" };
		icon.bonusLaneMaterial = new Material { name = "BonusLane" };
		icon.plyr = player;
		player.warningIcon = traffic.warningIcon = icon;

		// One AchievementUI serves the player and the state; PauseMenu and EndScreen then read it
		// from the state.
		player.achievementUI = state.achievementUI = Achievements();
		// The helmet button is parked at 1000 on every axis, far from the HUD built here.
		player.helmetButton = Obj("HelmetButton", hud, new Vector3(1000, 1000, 1000));
		player.continueUI = Obj("ContinueUI", hud, Vector3.zero);
		player.continueText = Text("ContinueText", player.continueUI.transform, 0, 0, "Continue?").transform;
		player.bustedText = Text("BustedText", hud, 0, 2, "Busted!").gameObject;
		var submitting = Text("SubmittingScoreText", hud, 0, -5, "");
		Add<UIScrollingElement>(submitting.gameObject);
		state.scoreSubmitText = Add<SubmittingScoreText>(submitting.gameObject);
		// The submit text is switched off only after its scroll element and script are added.
		submitting.gameObject.active = false;
	}

	/// <summary>
	/// Each bonus text gets its own AudioSource, and style picks among the three uses in Hud.
	/// </summary>
	static BonusText Bonus(string name, float x, float y, int style)
	{
		var text = Text(name, hud, x, y, "");
		var bonus = Add<BonusText>(text.gameObject);
		bonus.style = style;
		bonus._audio = global::Build.Audio(text.gameObject);
		return bonus;
	}

	/// <summary>
	/// Both warnings take the same tire audio; each has its own hint text one unit below it.
	/// </summary>
	static NailWarning Nails(string name, float x, FlatTireAudio tire)
	{
		var go = Obj(name, hud, new Vector3(x, 0, 0));
		global::Build.Add<GUITexture>(go);
		var warning = Add<NailWarning>(go);
		warning.fltTireAudio = tire;
		warning.warningText = Text("NailWarningText", go.transform, 0, -1, "Nails on the shoulder!").gameObject;
		return warning;
	}

	// The achievements the ride's scripts report (ShowAchievement ids), shown with AchievementUI's scroll.
	static readonly string[] achievementIds = { "p10000", "p20000", "p30000", "Chain10K", "Chain15K", "Chain20K", "FlatTire", "LaneSplit1",
		"Wheelie5", "Wheelie10", "Wheelie30", "Wheelie60", "JohnnyWheelie30", "FirstTunnel", "NavigateTraffic", "TopSpeed", "Slalom",
		"Pass500", "Pass1500", "Pass5000", "Pass10000", "Pass15000", "Pass20000", "Pass30000", "Pass40000", "Pass50000", "Facebook",
		"Score5kWith4Characters", "Score10kWith6Characters", "MaxGiftBonus", "Collect10Roses", "Collect10Burgers", "EvadeCopIn15Seconds",
		"MeganBackflip", "MeganJump20Semis", "MeganJump100", "KryptonFly" };

	/// <summary>
	/// The panel sits at y 4.3 and is tagged AchievementUI. It scrolls on axis 1 from 7 and does
	/// not scroll on start.
	/// </summary>
	static AchievementUI Achievements()
	{
		var go = Obj("AchievementUI", hud, new Vector3(0, 4.3f, 0));
		go.tag = "AchievementUI";
		global::Build.Audio(go);
		var scroll = Add<UIScrollingElement>(go);
		scroll.scrollAxis = 1;
		scroll.scrollStartPos = 7;
		scroll.scrollOnStart = false;
		var ui = Add<AchievementUI>(go);
		ui.audioSource = go.audio;
		ui.achievementSound = Clip("Achievement", 1);
		ui.titleText = Text("AchievementTitle", go.transform, 0, 0.3f, "");
		ui.descText = Text("AchievementText", go.transform, 0, -0.3f, "");
		ui.icon = global::Build.Shape(Obj("AchievementIcon", go.transform, new Vector3(-3, 0, 0)), new Vector3(0.8f, 0.8f, 0.1f));
		ui.bg = Obj("AchievementBg", go.transform, new Vector3(0, 0, 0.1f));
		global::Build.Shape(ui.bg, new Vector3(7, 1.4f, 0.1f));
		// There is one description per id, in array order. All share the same title, and the text
		// is the id itself.
		ui.achievementDescs = Array.ConvertAll(achievementIds, id => new AchievementDesc { achievementId = id, achievementTitle = "Achievement Unlocked!", achievementText = id });
		return ui;
	}

	// ---- the pause button (top right, in the strip that takes touches while riding) and the pause menu ----
	static void PauseMenu()
	{
		// The menu object is made before the pause button, so that button and both resume buttons
		// can point at it.
		var menu = Obj("PauseMenu", hud, Vector3.zero);
		var pause = Button("PauseButton", hud, 7.3f, 5, "II");
		// The pause button is narrowed along x only, to fit its spot in the top right.
		pause.transform.localScale = new Vector3(0.4f, 1, 1);
		var pauseButton = Add<PauseButton>(pause);
		pauseButton.plyrScript = player;
		pauseButton.pauseMenu = menu;
		pauseButton.glblState = state;
		state.pauseButton = pauseButton;
		// The player gets the button's GameObject, while the state gets its PauseButton script.
		player.pauseButton = pause;

		Resume("Resume", 1.5f, "Resume", false, menu, pause);
		// The two resume buttons differ only in label, height (1.5 and 0) and resetTilt.
		Resume("RecalibrateResume", 0, "Resume and recalibrate", true, menu, pause);
		var quit = Add<Menu>(Button("Menu", menu.transform, 0, -1.5f, "Menu"));
		// This pause-menu Menu sets ask and is stored as askQuitButton. The end screen's Menu at
		// 475 leaves ask as added and is stored as menuButton.
		quit.ask = true;
		quit.achievementUI = state.achievementUI;
		quit.glblState = state;
		state.askQuitButton = quit;
	}

	/// <summary>
	/// Every resume button is wired the same way: player, pause button, menu and state.
	/// </summary>
	static void Resume(string name, float y, string label, bool resetTilt, GameObject menu, GameObject pause)
	{
		var resume = Add<ResumeButton>(Button(name, menu.transform, 0, y, label));
		resume.resetTilt = resetTilt;
		resume.plyrScript = player;
		resume.pauseButton = pause;
		resume.pauseMenu = menu;
		resume.glblState = state;
	}

	// ---- the end screen: score, high score, cash, name, play again, menu, character ----
	static void EndScreen()
	{
		var end = Obj("EndGameUI", hud, Vector3.zero);
		player.endGameUIWithCash = end;
		// The score block scrolls in from -12 after a 1-unit yield; the cash lines below start
		// from the other side, at 12.
		var scores = Obj("YourScore", end.transform, new Vector3(0, 3, 0));
		player.yourScoreUI = Add<UIScrollingElement>(scores);
		player.yourScoreUI.scrollStartPos = -12;
		player.yourScoreUI.yieldOnStartTime = 1;
		player.yourScoreText = Text("YourScoreText", scores.transform, -1.5f, 0, "Your Score");
		player.scoreNumText = Text("ScoreNum", scores.transform, 1.5f, 0, "");
		Add<PlayerVarTextDisplay>(player.scoreNumText.gameObject).playerVariable = PlayerVariable.Score;
		player.highScoreText = Text("HighScoreText", scores.transform, -1.5f, -1, "High Score");
		player.highScoreNumb = Text("HighScoreNum", scores.transform, 1.5f, -1, "");
		Add<PlayerVarTextDisplay>(player.highScoreNumb.gameObject).playerVariable = PlayerVariable.HighScore;

		var bonus = Text("CashBonus", end.transform, 0, 1, "Cash Bonus");
		player.cashBonusUI = Add<UIScrollingElement>(bonus.gameObject);
		player.cashBonusUI.scrollStartPos = 12;
		var total = Text("CashTotal", end.transform, 0, 0, "");
		player.cashTotalUI = Add<UIScrollingElement>(total.gameObject);
		player.cashTotalUI.scrollStartPos = 12;
		// The total is shown from the PlayerPrefs key "PlayerCash" with a "Cash: $" prefix.
		var cash = Add<PlayerPrefTextMesh>(total.gameObject);
		cash.playerPrefKey = "PlayerCash";
		cash.prefix = "Cash: $";

		// The name field is a button with an empty label; its tap hint hangs 0.6 below it.
		var name = Button("NameField", end.transform, 0, -1.3f, "");
		var field = Add<NameField>(name);
		field.plyr = player;
		field.tapToChange = Text("TapToChange", name.transform, 0, -0.6f, "Tap to change your name").transform;

		Add<FacebookSubmit>(Button("FacebookSubmit", end.transform, 4.5f, -1.3f, "Post to Facebook")).achievementUI = state.achievementUI;
		Add<PlayAgain>(Button("PlayAgain", end.transform, -4.5f, -3.5f, "Play Again"));
		var menu = Add<Menu>(Button("Menu", end.transform, 4.5f, -3.5f, "Menu"));
		menu.achievementUI = state.achievementUI;
		menu.glblState = state;
		state.menuButton = menu;
		// This button reuses the character select prefab built in Player, which is why Player must
		// run before EndScreen.
		Add<CharacterReselect>(Button("CharacterReselect", end.transform, 0, -3.5f, "Character")).charSelectScreenPrefab = player.charSelectScreenPrefab;
	}
}

static partial class MainMenu
{
	/// <summary>
	/// This internal wrapper lets Ride.CharSelectPrefab build the menu's character select screen
	/// through MainMenu.
	/// </summary>
	internal static CharSelectScreen RideCharSelectScreen() => CharSelectScreen();
}
