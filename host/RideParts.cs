// Level 2, the rest of the ride (Ride.Build's Parts hook): the object tagged "ConeHandler", what the follower cop
// shows and says, the cars' gift holders "GiftL"/"GiftR" (left is +x; cars ride turned round), the story finish
// line, the level passed screen (LevelEndAward's "BonusObj<n>" stars, the story score, the Next Level button whose
// ArrowButton sends "PlayNextLevel" to the player), the tutorial thumbs and, for a rider with poses, the pose buttons
// in the top strip that takes touches while riding.
using UnityEngine;

static partial class Ride
{
	static partial void Parts()
	{
		var cones = Obj("ConeHandler", root.transform, Vector3.zero);
		cones.tag = "ConeHandler";
		player.coneHandler = Add<ConeHandler>(cones);
		player.coneHandler.playerObject = player;
		player.coneHandler.boundsBuffer = 0.5f;

		var cop = player.copLights;
		cop.bonusText = player.bonusText;
		var distance = Add<PlayerVarTextDisplay>(Text("CopDistance", cop.copMeter.transform, 0, 0.4f, "").gameObject);
		distance.playerVariable = PlayerVariable.CopDistance;
		distance.copLights = cop;

		foreach (var entry in progression.carEntries)
		{
			global::Build.Prefab(Obj("GiftL", entry.carObject.transform, new Vector3(-1.15f, 0.8f, 0)));
			global::Build.Prefab(Obj("GiftR", entry.carObject.transform, new Vector3(1.15f, 0.8f, 0)));
		}

		var finish = global::Build.Prefab(Obj("FinishLine", null, Vector3.zero));
		var banner = Template("FinishBanner", finish.transform, 0, 0, new Vector3(14, 4, 0.2f));
		Add<ScenarioObjectMover>(banner);
		global::Build.Add<TextMesh>(banner).text = "FINISH";
		traffic.finishLine = new ScenarioDef { scenarioPrefab = finish };

		var passed = Obj("LevelPassedUI", hud, Vector3.zero);
		player.levelPassedUI = passed;
		Text("LevelPassed", passed.transform, 0, 3.5f, "Level Passed!");
		player.levelEndAward = Add<LevelEndAward>(Obj("LevelEndAward", passed.transform, new Vector3(0, 2, 0)));
		player.levelEndAward.coinOnMaterial = new Material { name = "StarEarned" };
		player.levelEndAward.coinOffMaterial = new Material { name = "StarNotEarned" };
		for (int i = 0; i < 3; i++) global::Build.Shape(Obj("BonusObj" + i, player.levelEndAward.transform, new Vector3(1.2f * i - 1.2f, 0, 0)), new Vector3(0.8f, 0.8f, 0.1f));
		Add<PlayerVarTextDisplay>(Text("StoryScore", passed.transform, 0, 0.8f, "").gameObject).playerVariable = PlayerVariable.Score;
		Add<PlayerVarTextDisplay>(Text("StoryHighScore", passed.transform, 0, -0.2f, "").gameObject).playerVariable = PlayerVariable.HighScore;
		var next = Add<ArrowButton>(Button("NextLevel", passed.transform, 0, -3.5f, "Next Level"));
		next.useTag = true;
		next.tagNames = new[] { "Player" };
		next.functionName = new[] { "PlayNextLevel" };
		next.functionValue = new[] { 0f };

		var thumbs = Obj("TutorialThumbs", hud, new Vector3(0, -2, 0));
		Text("ThumbsText", thumbs.transform, 0, 1, "Touch with two thumbs to pose!");
		global::Build.Shape(Obj("LeftThumb", thumbs.transform, new Vector3(-6, -1.5f, 0)), new Vector3(1, 1.5f, 0.1f));
		global::Build.Shape(Obj("RightThumb", thumbs.transform, new Vector3(6, -1.5f, 0)), new Vector3(1, 1.5f, 0.1f));
		traffic.tutorialThumbs = thumbs;

		if (!BikeSettings.GetBikeSettings().storyModeSettings.riderUsesWheelieAnimations) return;
		foreach (var (name, x, trick) in new[] { ("PoseButton", -3.5f, false), ("TrickButton", -0.5f, true) })
		{
			var pose = Add<NonMultitouchWheelieButtons>(Button(name, hud, x, 5, trick ? "Trick" : "Pose"));
			pose.trickButton = trick;
			pose.plyr = player;
			pose.bikeState = player.bikeState;
		}
	}
}
