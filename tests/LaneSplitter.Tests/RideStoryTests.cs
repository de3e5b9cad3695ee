/*
 * Drives the story-related parts of level 2: cone scenarios and gates, slalom, cops, gifts, jumps,
 * poses, story level endings and the thumbs tutorial. Each test starts a Play and may buy and
 * select a bike or switch to story mode. It then fixes Random.seed and loads level 2. Force brings
 * a named scenario forward. Ride(play, seconds) collects show output every half second, so tests
 * can check the order in which floating texts appear. Saved stats are read after CarAhead has
 * caused a crash that ends the ride.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Level 2, the rest of the ride: scenarios and cones, cops, gifts, jumps and poses, story levels. A scenario is brought
// on through the traffic director's own loop-back to its setup, with the scenario distance set to the setup's start.
public class RideStoryTests
{
	/// <summary>
	/// The purchase goes through the test store hook, and its confirmation must be answered yes
	/// before the bike is selected. Story mode, level and seed are all set before level 2 loads, so
	/// the level starts from them.
	/// </summary>
	static Play Ride(string bike = null, int level = -1, int seed = 3)
	{
		var play = new Play().Start();
		play.Do("wait 0.3");
		if (bike != null) { AppStore.TestCompletePurchase(bike); play.Do("wait 0.1", "answer yes"); PlayerPrefs.SetString("CurActiveBikePrefab", bike); }
		if (level >= 0) { PlayerPrefs.SetInt("GameMode", 1); PlayerPrefs.SetInt("CurrentLevel", level); }
		Random.seed = seed;
		Engine.LoadLevel("2");
		return play;
	}

	static playerScript Player => GlobalState.GetInstance().playerObject;

	static void Force(string scenario)
	{
		var settings = BikeSettings.GetBikeSettings();
		// Uses the same settings the ride uses: the story level's when GameMode is 1, otherwise
		// survival. A setup matches on its first scenario name only, and First throws if none
		// matches.
		var level = PlayerPrefs.GetInt("GameMode") == 1 ? settings.storyModeSettings.GetStoryLevel(PlayerPrefs.GetInt("CurrentLevel")) : settings.survivalModeSettings;
		var setup = level.scenarioSetups.First(s => s.scenarioNames[0] == scenario);
		// Loops the director back to the setup's start and puts the player's scenario distance at
		// the same value, so the setup begins right away.
		GlobalState.GetInstance().trafficDir.LoopbackScenarios(setup.startDist);
		Player.scenarioDistanceTraveled = setup.startDist;
	}

	/// <summary>
	/// Takes seconds*2 half-second steps, truncated (7.5 gives 15). It joins each step's show
	/// output with newlines, giving a timeline to search with IndexOf.
	/// </summary>
	static string Ride(Play play, float seconds) => string.Join("\n", Enumerable.Range(0, (int)(seconds * 2)).Select(_ => play.Do("wait 0.5", "show")));

	// A car in the player's lane (x 1.5) coming up from 30 m ahead.
	static void CarAhead(int lane = 1, float laneOffset = 1.5f)
	{
		var td = GlobalState.GetInstance().trafficDir;
		// Spawns the first car type at the player's current distance, turned 180 degrees about y.
		// Unlike the RideTests helper, lane comes first here and laneOffset second.
		td.SpawnCar(td.carTypes[0], null, lane, laneOffset, Player.distanceTraveled, 8, false, new Vector3(0, 180, 0), 0, GameConeType.None, ConeOrientation.None, 0, true, false);
	}

	[Fact]
	public void Cones_AreAnnounced_ComeInOrder_GreenHitsPayTheCombo_AMissedOneBreaksIt_AndAnOrangeHitIsAHazard()
	{
		var play = Ride();
		play.Do("wait 8");
		Force("Cones");
		var shown = play.Do("wait 0.2", "show");
		Assert.Contains("WarningText: Cones Ahead!", shown);
		Assert.True(GameObject.Find("GlobalState/WarningIcon/WarningLane1").active);
		shown = Ride(play, 9);
		int first = shown.IndexOf("FloatingText(Clone): +25"), combo = shown.IndexOf("FloatingText(Clone): +50");
		// Searching from combo finds the +25 that follows it. The expected order is a green +25,
		// +50 as the combo grows, a later +25 after the combo breaks, and finally -25 for an
		// orange hit.
		int again = shown.IndexOf("FloatingText(Clone): +25", combo), hazard = shown.IndexOf("FloatingText(Clone): -25");
		Assert.True(first >= 0 && first < combo && combo < again && again < hazard, shown);
		// On this seeded ride the combo never reaches +75, and the hazard does not kill the rider.
		Assert.DoesNotContain("FloatingText(Clone): +75", shown);
		Assert.True(Player.isAlive);
	}

	[Fact]
	public void ConeGate_PaysWhileRidingBetweenTheRegisteredCones()
	{
		var play = Ride(level: 2);
		play.Do("wait 10");
		Force("ConeGate");
		Assert.Contains("WarningText: Stay between the cones!", play.Do("wait 0.2", "show"));
		play.Do("wait 6.5");
		// Before the gate is ridden, no ConeScore has played; ?. covers the case where no sound
		// has played yet. 1.5 s later the gate pays.
		Assert.NotEqual("ConeScore", Engine.LastOneShot(Player.audioSource)?.name);
		play.Do("wait 1.5");
		Assert.Equal("ConeScore", Engine.LastOneShot(Player.audioSource).name);
	}

	[Fact]
	public void Slalom_InStory_PaysConesAndCarsPassedOnAlternateSides_WithItsCombo()
	{
		var play = Ride(level: 1);
		play.Do("wait 10");
		Force("Slalom");
		var shown = Ride(play, 10);
		Assert.Contains("WarningText: Slalom!", shown);
		// Slalom pays +10 for the first cone, then +30 for a second cone and +20 for a second car,
		// in that order. The total lands between 70 and 90.
		int cone = shown.IndexOf("FloatingText(Clone): +10"), secondCone = shown.IndexOf("FloatingText(Clone): +30"), secondCar = shown.IndexOf("FloatingText(Clone): +20");
		Assert.True(cone >= 0 && cone < secondCone && secondCone < secondCar, shown);
		Assert.InRange(Player.score, 70, 90);
	}

	[Fact]
	public void Cops_TheFollowerChases_AWheeliePullsAway_AndAtZeroTheCopsAreEvaded()
	{
		var play = Ride();
		play.Do("wait 8");
		Force("CopScenario");
		var shown = Ride(play, 7.5f);
		Assert.Contains("WarningText: Cops!", shown);
		Assert.Contains("CopDistance: 2", shown);
		var cop = Player.copLights;
		// distanceFromPlayer drops over a second of normal riding and rises while a wheelie is
		// held. Keeping the wheelie up brings the evade text within 4 s.
		int before = cop.distanceFromPlayer;
		play.Do("wait 1");
		Assert.True(cop.distanceFromPlayer < before);
		play.Do("hold", "wait 1");
		Assert.True(cop.distanceFromPlayer > before);
		Assert.Contains("BonusText: Evaded the cops!", Ride(play, 4));
		play.Do("release", "wait 1");
		CarAhead();
		play.Do("wait 8");
		// These stats are checked after the crash ends the ride. FastestEvadeTime must lie between
		// 4 and 8 s.
		Assert.Equal(1, PlayerPrefs.GetInt("EvadedCops"));
		Assert.InRange(PlayerPrefs.GetFloat("FastestEvadeTime"), 4, 8);
	}

	[Fact]
	public void Cops_AtFullDistance_BustThePlayer_WhoPullsOver_AndTheEndScreenFollows()
	{
		var play = Ride();
		play.Do("wait 8");
		Force("CopScenario");
		play.Do("wait 7");
		// Without a wheelie the cops reach 0 ft and bust the player. The end screen appears within
		// 3 s and the score no longer changes. The rider then pulls over to about x -4.35 and
		// stops.
		var shown = Ride(play, 12);
		Assert.Contains("CopDistance: 0 ft", shown);
		Assert.Contains("BustedText: Busted!", shown);
		Assert.True(Player.busted);
		var score = Player.score;
		shown = play.Do("wait 3", "show");
		Assert.Contains("PlayAgain: Play Again", shown);
		Assert.Equal(score, Player.score);
		play.Do("wait 8");
		Assert.InRange(Player.transform.position.x, -4.4f, -4.3f);
		Assert.Equal(0, Player.playerSpeed);
		Assert.Equal(1, PlayerPrefs.GetInt("BustedByCops"));
		Assert.Equal(0, PlayerPrefs.GetInt("EvadedCops"));
	}

	[Fact]
	public void Gifts_ACarOffersOneOnThePlayersSide_RidingIntoItPaysTheCombo_AndCountsTotalGifts()
	{
		var play = Ride("PocketBike");
		play.Do("wait 8");
		var shown = "";
		// Spawns a car in lane 0 and rides 2 s, up to 8 times, until two gifts are collected. The
		// first gift pays +10 and the second +20. TotalGifts is checked after the crash.
		for (int k = 0; k < 8 && Player.burgerAmount < 2; k++)
		{
			CarAhead(0, 0);
			shown += Ride(play, 2);
		}
		int first = shown.IndexOf("FloatingText(Clone): +10"), second = shown.IndexOf("FloatingText(Clone): +20");
		Assert.True(first >= 0 && first < second, shown);
		Assert.Equal(2, Player.burgerAmount);
		CarAhead();
		play.Do("wait 8");
		Assert.InRange(PlayerPrefs.GetInt("TotalGifts"), 2, 8);
	}

	[Fact]
	public void GiftCombo_StopsAtEight_AndTenRosesOnTheScooterEarnTheirAchievement()
	{
		var play = Ride("Scooter");
		play.Do("wait 8");
		var car = GlobalState.GetInstance().trafficDir.carTypes[0].GetFreeCar().GetComponent<carBehavior>();
		float score = Player.score;
		// Ten pickups with no frames between them, so the score change comes from the gifts alone.
		// On the Scooter each pickup counts as a rose, not a burger.
		for (int i = 0; i < 10; i++) car.GiftPickedUp(Vector3.zero, 10);
		Assert.InRange(Player.score - score, 10 * (36 + 8 + 8), 10 * (36 + 8 + 8) + 2);
		Assert.Equal(10, Player.roseAmount);
		Assert.Equal(0, Player.burgerAmount);
		var shown = Ride(play, 8);
		// Both achievements show within 8 s of the pickups.
		Assert.Contains("AchievementText: MaxGiftBonus", shown);
		Assert.Contains("AchievementText: Collect10Roses", shown);
	}

	[Fact]
	public void Jump_TheRampLaunchesMegan_HerTrickFollowsTheShockIcon_CarsBelowPay_AndTheLandingPaysByDistance()
	{
		var play = Ride("Dirtbike");
		play.Do("wait 8");
		Force("Ramp");
		Assert.Contains("WarningText: Jump!", play.Do("wait 0.2", "show"));
		play.Do("wait 4", "hold");
		// Holds 4 s after the warning, then polls every 0.03 s, at most 200 times, until the jump
		// starts. By then the shock icon is full.
		for (int n = 0; n < 200 && !Player.inJump; n++) play.Do("wait 0.03");
		Assert.Equal(1, Player.shockIcon.percent);
		// Releasing 0.15 s into the jump does the trick. The texts that follow include the trick's
		// +75, a payout for each car below, and a distance payout followed by a Jump! text.
		var shown = play.Do("wait 0.15", "release", "show") + Ride(play, 5);
		Assert.Contains("FloatingText(Clone): Superman +75", shown);
		Assert.Contains("FloatingText(Clone): Car +", shown);
		Assert.Contains("FloatingText(Clone): Distance +", shown);
		Assert.Contains(" Points", shown);
		Assert.Contains("Jump!", shown.Substring(shown.IndexOf("Distance +")));
		Assert.False(Player.inJump);
		Assert.True(Player.isAlive);
		CarAhead();
		play.Do("wait 8");
		// BestJump is saved by the crash that ends the ride and must exceed 200.
		Assert.True(PlayerPrefs.GetInt("BestJump") > 200);
	}

	[Fact]
	public void Poses_TwoTouchesPoseAndPayBetweenRedCones_AndThePoseButtonPosesTheRider()
	{
		var play = Ride("Dirtbike");
		play.Do("wait 8");
		Force("RedGate");
		Assert.Contains("WarningText: Pose through the gate!", play.Do("wait 0.2", "show"));
		play.Do("wait 6.2");
		Assert.NotEqual("ConeScore", Engine.LastOneShot(Player.audioSource)?.name);
		// Two holds act as two touches: they start a pose, not a wheelie. Passing the red gate
		// while posing plays ConeScore.
		play.Do("hold", "hold", "wait 1.2");
		Assert.True(Player.inPose && !Player.wheelie);
		Assert.Equal("ConeScore", Engine.LastOneShot(Player.audioSource).name);
		// Holding PoseButton poses without a wheelie, and releasing resets the pose time to 0. A
		// single ordinary hold then gives a wheelie again.
		play.Do("release", "wait 2", "hold PoseButton", "wait 0.5");
		Assert.True(Player.bikeState.CurrentPoseTime() > 0.4f);
		Assert.False(Player.wheelie);
		play.Do("release", "wait 1");
		Assert.Equal(0, Player.bikeState.CurrentPoseTime());
		play.Do("hold", "wait 1");
		Assert.True(Player.wheelie);
		play.Do("release", "wait 0.2");
		Assert.False(Player.wheelie);
	}

	[Fact]
	public void StoryLevel_ItsDifficultyScenariosAndRoadDriveTheRide_ThenTheFinish_StarsUnlockAndTheNextLevel()
	{
		var play = Ride(level: 0);
		// Story level 0 rides at speed 26 on a StoryRoad. It brings a cones scenario and then the
		// finish banner within 22 s.
		var shown = Ride(play, 22);
		Assert.Equal(26, Player.speed);
		Assert.NotNull(GameObject.Find("StoryRoad(Clone)"));
		Assert.Contains("WarningText: Cones Ahead!", shown);
		Assert.Contains("FinishBanner(Clone): FINISH", shown);
		shown = Ride(play, 2);
		Assert.Contains("LevelPassed: Level Passed!", shown);
		Assert.Contains("BonusText: New Level Unlocked!", shown);
		int score = (int)Player.score;
		Assert.Contains("StoryScore: " + score, shown);
		Assert.Contains("StoryHighScore: " + score, shown);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentMaxLeveldefault"));
		Assert.Equal(score, PlayerPrefs.GetInt("StoryHighScore0default"));
		// Stars by score: 200 or more gives 3, 100 or more gives 2, else 1 (150 gives 2). Both the
		// saved award and the number of StarEarned materials must agree with this.
		int stars = score >= 200 ? 3 : score >= 100 ? 2 : 1;
		Assert.Equal(stars, PlayerPrefs.GetInt("AwardsEarneddefault (UnityEngine.GameObject)0"));
		Assert.Equal(stars, Enumerable.Range(0, 3).Count(i => GameObject.Find("GlobalState/HUD/LevelPassedUI/LevelEndAward/BonusObj" + i).renderer.material.name.StartsWith("StarEarned")));

		// Rewires the button to send PlayNextLevel with 0. After the tap, the current level is 1,
		// the level-passed UI is gone, and the next ride reaches speed 28.
		var next = (ArrowButton)GameObject.Find("NextLevel").GetComponent(typeof(ArrowButton));
		next.tagNames = new[] { "Respawn", "Player" }; // no object in this level is tagged Respawn
		next.functionName = new[] { "PlayNextLevel", "PlayNextLevel" };
		next.functionValue = new[] { 0f, 0f };
		play.Do("tap NextLevel", "wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.True(Player.isAlive);
		Assert.Null(GameObject.Find("GlobalState/HUD/LevelPassedUI"));
		play.Do("wait 8");
		Assert.Equal(28, Player.speed);

		// Setups that roll no scenario count toward the finish.
		foreach (var setup in BikeSettings.GetBikeSettings().storyModeSettings.GetStoryLevel(1).scenarioSetups) setup.noScenarioProbability = 100;
		// With every setup of level 1 rolling no scenario, looping back to 0 brings the finish
		// banner within 3 s.
		GlobalState.GetInstance().trafficDir.LoopbackScenarios(0);
		Assert.Contains("FinishBanner(Clone): FINISH", Ride(play, 3));
	}

	[Fact]
	public void StoryStars_FollowTheLevelsThresholds_AreOnlyRaised_AndTheNextLevelUnlocksOnlyOnce()
	{
		var play = Ride(level: 0);
		play.Do("wait 6");
		// A score of 250 earns 3 stars and raises the max level to 2, showing the unlock text.
		Player.score = 250;
		Player.EndStoryLevel();
		Assert.Contains("BonusText: New Level Unlocked!", play.Do("wait 0.5", "show"));
		Assert.Equal(3, PlayerPrefs.GetInt("AwardsEarneddefault (UnityEngine.GameObject)0"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentMaxLeveldefault"));

		Engine.LoadLevel("2");
		play.Do("wait 6");
		// Replaying level 0 with 150 shows 2 stars on screen. It keeps the saved 3 stars, high
		// score 250 and max level 2, and shows no unlock text.
		Player.score = 150;
		Player.EndStoryLevel();
		Assert.DoesNotContain("New Level Unlocked!", play.Do("wait 0.5", "show"));
		Assert.Equal(2, Enumerable.Range(0, 3).Count(i => GameObject.Find("GlobalState/HUD/LevelPassedUI/LevelEndAward/BonusObj" + i).renderer.material.name.StartsWith("StarEarned")));
		Assert.Equal(3, PlayerPrefs.GetInt("AwardsEarneddefault (UnityEngine.GameObject)0"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentMaxLeveldefault"));
		Assert.Equal(250, PlayerPrefs.GetInt("StoryHighScore0default"));

		// Finishing level 1 with 50 saves 1 star and raises the max level to 3.
		PlayerPrefs.SetInt("CurrentLevel", 1);
		Engine.LoadLevel("2");
		play.Do("wait 6");
		Player.score = 50;
		Player.EndStoryLevel();
		Assert.Contains("BonusText: New Level Unlocked!", play.Do("wait 0.5", "show"));
		Assert.Equal(1, PlayerPrefs.GetInt("AwardsEarneddefault (UnityEngine.GameObject)1"));
		Assert.Equal(3, PlayerPrefs.GetInt("CurrentMaxLeveldefault"));
	}

	[Fact]
	public void TutorialThumbs_ShowOnceOnLevelTwo_ForARiderWithPoses()
	{
		// Story level 2 on the Dirtbike shows the two-thumb hint for less than 4 s and sets
		// ThumbTutorial. A reload shows nothing, and level 1 shows nothing even with the flag
		// cleared.
		var play = Ride("Dirtbike", 2);
		Assert.Contains("ThumbsText: Touch with two thumbs to pose!", play.Do("wait 1", "show"));
		Assert.DoesNotContain("ThumbsText", play.Do("wait 3", "show"));
		Assert.Equal(1, PlayerPrefs.GetInt("ThumbTutorial"));
		Engine.LoadLevel("2");
		Assert.DoesNotContain("ThumbsText", play.Do("wait 1", "show"));
		PlayerPrefs.SetInt("ThumbTutorial", 0);
		PlayerPrefs.SetInt("CurrentLevel", 1);
		Engine.LoadLevel("2");
		Assert.DoesNotContain("ThumbsText", play.Do("wait 1", "show"));
	}
}
