// What the rest of the ride takes from each bike's settings (Bikes.Register calls StoryParts): the scenario prefabs
// (a root with ScenarioWarnings; its children are the items in the order of their z, cars named like the car prefab),
// the survival scenarios, the story levels (difficulty stages, scenarios in order, road, the scores for 2 and 3 stars),
// Megan's jumps and poses on the Dirtbike, the gifts of the PocketBike (burgers) and the Scooter (roses).
// Templates are marked as prefabs before their scripts are added, so that the scripts never run on them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static partial class Ride
{
	static Dictionary<string, GameObject> scenarioPrefabs;
	static GameObject storyRoad;

	public static void StoryParts(BikeSettings s, string name)
	{
		if (name == Bikes.names[0]) Scenarios();   // once a run, shared by the bikes
		var story = s.storyModeSettings;
		bool jumps = name == "Dirtbike";
		if (jumps) Megan(s);
		if (name == "PocketBike") Gifts(story, "Burger", "Soda");
		if (name == "Scooter") Gifts(story, "Rose");

		var survival = s.survivalModeSettings;
		survival.usesScenarios = true;
		var names = jumps ? new[] { "Cones", "CopScenario", "Ramp", "RedGate" } : new[] { "Cones", "CopScenario" };
		survival.scenarios = Defs(names);
		survival.scenarioSetups = names.Select((n, i) => Setup(n, 1500 + 800 * i)).ToArray();

		string gate = jumps ? "RedGate" : "ConeGate";
		var levels = new[]
		{
			new[] { "Cones" },
			new[] { "Cones", "Slalom" },
			new[] { gate, "CopScenario" },
			new[] { "Slalom", "CopScenario", gate },
			new[] { "Cones", gate, "Slalom", "CopScenario" },
		};
		story.storyLevelSettings = levels.Select((l, i) => StoryLevel(jumps ? l.Append("Ramp").ToArray() : l, i)).ToArray();
	}

	// A level: two difficulty stages (the first scenario's end raises it, the second's brings a tunnel).
	static StoryLevelSettings StoryLevel(string[] scenarios, int i)
	{
		var setups = scenarios.Select((n, k) => Setup(n, 80 + 450 * k)).ToArray();
		setups[0].changesDifficulty = setups.Length > 1;
		if (setups.Length > 1) setups[1].changesScenery = true;
		return new StoryLevelSettings
		{
			difficultyLevels = new[]
			{
				new DifficultyLevel("", new Vector2(90, 120), 26 + 2 * i, 1, 1, 0, 100),
				new DifficultyLevel("Speeding Up!", new Vector2(60, 90), 30 + 2 * i, 1, 1, 0, 100),
			},
			usesScenarios = true,
			scenarios = Defs(scenarios.Distinct().ToArray()),
			scenarioSetups = setups,
			roadSequence = new RoadSequence { entries = new[] { new RoadSequenceEntry { stripPrefabs = new[] { storyRoad }, count = 3 } } },
			award1Value = 100 * (i + 1),
			award2Value = 200 * (i + 1),
		};
	}

	static ScenarioDef[] Defs(string[] names) => names.Select(n => new ScenarioDef { scenarioPrefab = scenarioPrefabs[n] }).ToArray();

	// A cop scenario sets the follower's get-away and catch-up (x 0.00001 per frame at 180 fps).
	static ScenarioSetup Setup(string scenario, float at)
	{
		var setup = new ScenarioSetup { scenarioNames = new[] { scenario }, minStartDist = at, maxStartDist = at + 30, scenarioData = new float[0] };
		if (scenario == "CopScenario") { setup.scenarioDataType = ScenarioDataType.Cop; setup.scenarioData = new float[] { 70, 28 }; }
		if (scenario == "Slalom") { setup.slalomScenarioItems = true; setup.scenarioSlalomType = ScenarioSlalomType.All; }
		return setup;
	}

	// ---- the scenario prefabs ----
	static void Scenarios()
	{
		var road = Template("StoryRoad", null, 0, 0, new Vector3(14, 0.1f, 400));
		Add<RoadStrip>(road);
		storyRoad = road;
		scenarioPrefabs = new Dictionary<string, GameObject>();

		// green cones along the player's starting line (x 1.5), one beside it that breaks the combo, an orange one last
		var t = Scenario("Cones", "Cones Ahead!", false, LaneTypes.Bonus, LaneTypes.Bonus, LaneTypes.None);
		Cone(t, 1.5f, 0, GameConeType.Green);
		Cone(t, 1.5f, -8, GameConeType.Green);
		Cone(t, 0, -16, GameConeType.Green);
		Cone(t, 1.5f, -24, GameConeType.Green);
		Cone(t, 1.5f, -32, GameConeType.Orange);

		// gates of cones (left is +x) between two ConeTriggers: riding between them pays (orange) or pays a pose (red)
		foreach (var (gate, type) in new[] { ("ConeGate", GameConeType.Orange), ("RedGate", GameConeType.Red) })
		{
			t = Scenario(gate, type == GameConeType.Red ? "Pose through the gate!" : "Stay between the cones!", false, LaneTypes.Bonus, LaneTypes.Bonus, LaneTypes.None);
			ConeTrigger(t, 0, true);
			for (int k = 0; k < 5; k++)
			{
				Cone(t, 3, -5 - 8 * k, type, ConeOrientation.Left);
				Cone(t, 0, -5.5f - 8 * k, type, ConeOrientation.Right);
			}
			ConeTrigger(t, -45, false);
		}

		// cones in the middle lane and parked cars in the left one: the starting line passes them on alternate sides
		t = Scenario("Slalom", "Slalom!", false, LaneTypes.Hazard, LaneTypes.Bonus, LaneTypes.Hazard);
		for (int k = 0; k < 2; k++)
		{
			Cone(t, 0, -20 * k, GameConeType.None);
			var car = Template("Sedan", t, 3, -10 - 20 * k, Vector3.zero);
			car.transform.localRotation = Quaternion.Euler(0, 180, 0);
			Add<carBehavior>(car);
		}

		// a parked cop in the right lane; once behind the player its on-bike lights send the follower after him
		t = Scenario("CopScenario", "Cops!", false, LaneTypes.None, LaneTypes.None, LaneTypes.Hazard);
		var cop = Template("CopBike", t, -3, 0, new Vector3(0.8f, 1.2f, 2.2f));
		global::Build.Add<BoxCollider>(cop).size = new Vector3(0.8f, 1.2f, 2.2f);
		Add<ScenarioObjectMover>(cop);
		var lightsGo = Template("CopLights", cop.transform, 0, 0, Vector3.zero);
		global::Build.Audio(lightsGo);
		var lights = Add<CopLights>(lightsGo);
		lights.onBike = true;
		lights.flashTiming = 0.25f;
		lights.redLight = Template("RedLight", lightsGo.transform, 0.3f, 0, new Vector3(0.2f, 0.2f, 0.2f));
		lights.blueLight = Template("BlueLight", lightsGo.transform, -0.3f, 0, new Vector3(0.2f, 0.2f, 0.2f));
		lights.pulloverSound = Clip("Pullover", 2);

		// a ramp across the road that starts the jump, then a parked car to jump over
		t = Scenario("Ramp", "Jump!", true, LaneTypes.Bonus, LaneTypes.Bonus, LaneTypes.Bonus);
		var ramp = Template("Ramp", t, 0, 0, new Vector3(9, 0.5f, 3));
		ramp.tag = "JumpTrigger";
		Trigger(ramp, new Vector3(9, 1, 3));
		Add<ScenarioObjectMover>(ramp);
		var jump = Add<CollisionDetection>(ramp);
		jump.objectsToSendMessageTag = new[] { "Player" };
		jump.tagMessages = new[] { "StartJump" };
		Add<carBehavior>(Template("Sedan", t, 1.5f, -14, Vector3.zero)).transform.localRotation = Quaternion.Euler(0, 180, 0);
	}

	static Transform Scenario(string name, string warning, bool jump, params LaneTypes[] lanes)
	{
		var go = Template(name, null, 0, 0, Vector3.zero);
		var warnings = Add<ScenarioWarnings>(go);
		warnings.scenarioWarningText = warning;
		warnings.warningLaneTypes = lanes;
		warnings.isJumpScenario = jump;
		scenarioPrefabs[name] = go;
		return go.transform;
	}

	static GameObject Template(string name, Transform parent, float x, float z, Vector3 size)
	{
		var go = global::Build.Prefab(Obj(name, parent, new Vector3(x, 0, z)));
		if (size != Vector3.zero) global::Build.Shape(go, size);
		return go;
	}

	static BoxCollider Trigger(GameObject go, Vector3 size)
	{
		var box = global::Build.Add<BoxCollider>(go);
		box.size = size;
		box.isTrigger = true;
		Engine.SetCenter(box, new Vector3(0, size.y / 2, 0));
		return box;
	}

	// "Cone1": the traffic director reads SetConeType; ObjectPhysics moves it and reports it; ConeType pays a hit.
	static void Cone(Transform scenario, float x, float z, GameConeType type, ConeOrientation side = ConeOrientation.None)
	{
		var go = Template("Cone1", scenario, x, z, new Vector3(0.5f, 0.8f, 0.5f));
		go.tag = "IgnoreCollision";
		Trigger(go, new Vector3(0.5f, 0.8f, 0.5f));
		global::Build.Audio(go);
		var set = Add<SetConeType>(go);
		set.curConeType = type;
		set.curConeOrientation = side;
		Add<ObjectPhysics>(go).impactSnd = new[] { Clip("ConeHit", 0.3f) };
		var cone = Add<ConeType>(go);
		cone.curConeType = type;
		cone.greenPointValue = 25;
		cone.orangePointValue = -25;
		cone.redPointValue = -50;
		cone.greenColor = Color.green;
		cone.redColor = Color.red;
	}

	static void ConeTrigger(Transform scenario, float z, bool activates)
	{
		var go = Template(activates ? "ConesStart" : "ConesEnd", scenario, 1.5f, z, Vector3.zero);
		go.tag = "IgnoreCollision";
		Trigger(go, new Vector3(12, 2, 1));
		Add<ScenarioObjectMover>(go);
		Add<ConeTrigger>(go).activates = activates;
	}

	// ---- Megan on the Dirtbike: the animated bike with the jump and trick clips, the rider's tricks and poses ----
	static readonly string[] tricks = { "", "Backflip", "Superman", "WhipLeft", "WhipRight" };

	static void Megan(BikeSettings s)
	{
		var story = s.storyModeSettings;
		story.canJump = true;
		story.jumpingCharacterType = JumpingCharacterType.Megan;
		var bike = global::Build.Prefab(new GameObject("DirtbikeAnimated"));
		global::Build.Shape(bike, new Vector3(0.8f, 1.2f, 2.2f));
		var bikeClips = global::Build.Add<Animation>(bike);
		var riderClips = global::Build.Get<Animation>(s.animatedCharacter);
		foreach (var trick in tricks)
		{
			Engine.AddClip(bikeClips, "Jumping" + trick, 1.5f);
			Engine.AddClip(bikeClips, "Landing" + trick, 0.5f);
			if (trick == "") continue;
			Engine.AddClip(riderClips, "Jumping" + trick, 1.5f);
			Engine.AddClip(riderClips, "Landing" + trick, 0.5f);
		}
		s.animatedBikeModel = bike;
		story.riderUsesWheelieAnimations = true;
		story.riderPoseAnimations = new[] { new WheeliePoseAnimationBundle { poseName = "Superman Pose", duringWheelie = true, duringDriving = true,
			startAnimation = Engine.AnimationClip("PoseStart", 0.3f), loopAnimation = Engine.AnimationClip("PoseLoop", 1), endAnimation = Engine.AnimationClip("PoseEnd", 0.3f) } };
	}

	// ---- gifts: each kind a template whose grandchild "Pickup" (tagged GiftTrigger) is the GiftPickup ----
	static void Gifts(StoryModeSettings story, params string[] kinds)
	{
		story.receivesGifts = true;
		story.giftSounds = new[] { Clip("GiftOffer", 0.5f) };
		story.gifts = kinds.Select(kind =>
		{
			var gift = Template(kind, null, 0, 0, Vector3.zero);
			var pickup = Template("Pickup", Template("Offer", gift.transform, 0, 0, Vector3.zero).transform, 0, 0, new Vector3(0.6f, 0.8f, 1.5f));
			pickup.tag = "GiftTrigger";
			Trigger(pickup, new Vector3(0.6f, 0.8f, 1.5f));
			Add<GiftPickup>(pickup).pointsValue = 10;
			return new GiftType { gifts = new GiftStruct { leftGift = gift, rightGift = gift }, poolSize = 3 };
		}).ToArray();
	}
}
