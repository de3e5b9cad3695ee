/*
 * Covers a survival ride on level 2, from the countdown to the end screen: steering, speed stages
 * and road strips, wheelies and crashes, lane splits, the top-ten name entry, pause and
 * recalibration, and replay with another rider. Ride starts a Play and waits briefly. It may pick
 * a bike, then fixes Random.seed and loads level 2. After about 8 s the countdown is over, and
 * tests act through tilt, hold and tap commands or force a crash with CarAhead. Results come from
 * show output, the live player and the PlayerPrefs written when the ride ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Level 2, survival: the round from the countdown to the end screen. Traffic is random: each ride fixes the seed.
public class RideTests
{
	static Play Ride(int seed = 3, string bike = null)
	{
		var play = new Play().Start();
		play.Do("wait 0.3");
		// The bike is picked only by the preference, with no purchase. It is set before level 2
		// loads.
		if (bike != null) PlayerPrefs.SetString("CurActiveBikePrefab", bike);
		Random.seed = seed;
		Engine.LoadLevel("2");
		return play;
	}

	static playerScript Player => GlobalState.GetInstance().playerObject;

	[Fact]
	public void RoundStart_CountsDown_TellsTheFirstPlaysToTilt_AndRidesTheChosenBike()
	{
		var play = Ride(bike: "FriscoChopper");
		var shown = string.Join("\n", Enumerable.Range(0, 16).Select(_ => play.Do("wait 0.5", "show")));
		Assert.Contains("Tilt to steer!", shown);
		int three = shown.IndexOf("Countdown: 3"), two = shown.IndexOf("Countdown: 2"), one = shown.IndexOf("Countdown: 1");
		// Countdown 3, 2, 1 and Go! must appear in that order within 8 s. The tilt hint shows on
		// the first play.
		Assert.True(three >= 0 && three < two && two < one && one < shown.IndexOf("Countdown: Go!"));
		Assert.Equal(1, PlayerPrefs.GetInt("NumPlays"));
		Assert.NotNull(GameObject.Find("GlobalState/PlayerObject/FriscoChopper(Clone)"));
		Assert.NotNull(GameObject.Find("GlobalState/PlayerObject/FriscoChopperRider(Clone)"));

		// Two quick reloads make three plays in total, and by then the tilt hint no longer shows.
		Engine.LoadLevel("2");
		play.Do("wait 0.1");
		Engine.LoadLevel("2");
		Assert.DoesNotContain("Tilt to steer!", play.Do("wait 2", "show"));
		Assert.Equal(3, PlayerPrefs.GetInt("NumPlays"));
	}

	[Fact]
	public void Riding_SteersByTilt_SpeedsUpToTheStage_ScoresByDistance_AndTheTunnelRaisesTheStage()
	{
		var play = Ride();
		play.Do("wait 8");
		var start = Player.transform.position.x;
		// A 0.2 tilt held for 0.3 s moves the rider more than 1 unit right. The same tilt back for
		// the same time returns the rider to within 0.1 of the start.
		play.Do("tilt 0 0.2", "wait 0.3");
		Assert.True(Player.transform.position.x > start + 1);
		play.Do("tilt 0 -0.2", "wait 0.3", "tilt 0 0", "wait 1");
		Assert.InRange(Player.transform.position.x, start - 0.1f, start + 0.1f);
		// The first stage rides at 28. Within 24 s Speeding Up! raises the speed to 32, and the
		// score is at least the distance travelled, which passes 600.
		Assert.Equal(28, Player.playerSpeed);
		var shown = string.Join("\n", Enumerable.Range(0, 24).Select(_ => play.Do("wait 1", "show")));
		Assert.Contains("BonusText: Speeding Up!", shown);
		Assert.Equal(32, Player.speed);
		Assert.True(Player.score >= Player.distanceTraveled && Player.distanceTraveled > 600);
		Assert.True(Player.carsPassed > 0);
		Assert.Contains("FloatingText(Clone): 1", shown);

		// The road starts on the first stage's sequence; an entry of two strips picks one by the day.
		var road = GlobalState.GetInstance().roadDir;
		// Pointing the first difficulty level at sequence 1 and restarting the road builds
		// TrafficRoad strips instead of Road.
		GlobalState.GetInstance().diffProg.difficultyLevels[0].roadstripSequence = 1;
		road.Restart();
		play.Do("wait 0.1");
		Assert.NotNull(GameObject.Find("TrafficRoad(Clone)"));
		Assert.Null(GameObject.Find("Road(Clone)"));
		GlobalState.GetInstance().diffProg.difficultyLevels[0].roadstripSequence = 0;
		var entry = road.sequences[0].entries[0];
		// The first entry gets two prefabs, its own and sequence 1's. Over 20 values of dayOffset
		// both must be chosen, so the set of "Road missing" results has exactly 2 values.
		entry.stripPrefabs = new[] { entry.stripPrefabs[0], road.sequences[1].entries[0].stripPrefabs[0] };
		Assert.Equal(2, Enumerable.Range(0, 20).Select(day => { road.dayOffset = day; road.Restart(); play.Do("wait 0.1"); return GameObject.Find("Road(Clone)") == null; }).Distinct().Count());
	}

	// A car in the player's lane (x 1.5) coming up from 30 m ahead, as the traffic director spawns them.
	static void CarAhead(float laneOffset = 1.5f, int lane = 1)
	{
		// Here laneOffset comes first and lane second. The defaults, offset 1.5 in lane 1, put the
		// car in the rider's path.
		var td = GlobalState.GetInstance().trafficDir;
		td.SpawnCar(td.carTypes[0], null, lane, laneOffset, Player.distanceTraveled, 8, false, new Vector3(0, 180, 0), 0, GameConeType.None, ConeOrientation.None, 0, true, false);
	}

	[Fact]
	public void Crash_IntoACar_AfterAWheelie_ShowsTheEndScreen_CountsTheCash_CommitsTheStats_AndReportsThem()
	{
		var play = Ride();
		PlayerPrefs.SetInt("PlayerCash", 100);
		play.Do("wait 8");
		// Places a car in lane 0 at offset 0. The wheelie sounds the horn, and 0.6 s later
		// CheckLane shows the car has moved into the rider's lane at 1.5.
		CarAhead(0, 0);
		play.Do("wait 0.8", "hold");
		Assert.True(Player.wheelie);
		Assert.Equal("Horn", Engine.LastOneShot(Player.audioSource).name);
		var car = GameObject.Find("Sedan(Clone)").GetComponent<carBehavior>();
		Assert.False(car.CheckLane(1.5f));
		play.Do("wait 0.6");
		Assert.True(car.CheckLane(1.5f));
		play.Do("wait 2.4", "release");
		// A wheelie of about 3 s pushes the speed past 40 and earns the kudos text.
		Assert.True(Player.playerSpeed > 40);
		Assert.Contains("KudosText: 3 second wheelie!", play.Do("wait 1.2", "show"));
		CarAhead();
		Assert.Contains("Vibrate", play.Do("wait 2"));
		Assert.False(Player.isAlive);
		var shown = play.Do("wait 5", "show");
		int score = PlayerPrefs.GetInt("LastScore");
		Assert.Contains("YourScoreText: New High Score!", shown);
		Assert.Contains("ScoreNum: " + score, shown);
		// Cash was preset to 100, and this ride adds 3.
		Assert.Contains("CashTotal: Cash: $103", shown);
		Assert.Equal(0, Player.playerSpeed);
		Assert.Equal(score, PlayerPrefs.GetInt("High Score"));
		Assert.Equal(score, PlayerPrefs.GetInt("Score1"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalGamesPlayed"));
		Assert.InRange(PlayerPrefs.GetFloat("LongestWheelie"), 3, 3.2f);
		// The new high score was reported to the TopScores board and reads back as the first
		// friend score.
		GameCenter.LoadFriendsScores("TopScores");
		Assert.Equal(score.ToString(), GameCenter.GetFriendScore(0));

		// A second, lower ride shows Your Score with the old high score, which stays saved.
		// TotalGamesPlayed rises to 2.
		Engine.LoadLevel("2");
		play.Do("wait 9");
		CarAhead();
		shown = play.Do("wait 8", "show");
		Assert.Contains("YourScoreText: Your Score", shown);
		Assert.Contains("HighScoreNum: " + score, shown);
		Assert.Equal(score, PlayerPrefs.GetInt("High Score"));
		Assert.Equal(2, PlayerPrefs.GetInt("TotalGamesPlayed"));
	}

	[Fact]
	public void Crash_ByTheShouldersFlatTire_OrIntoTheWall_EndsTheRound_AndTheAchievementShowsOnce()
	{
		var play = Ride();
		// Tilting right for 0.35 s reaches the shoulder. The nail warning shows, and within 3 s
		// the ride ends with nailDeath and the FlatTire achievement.
		play.Do("wait 8", "tilt 0 0.3", "wait 0.35", "tilt 0 0");
		Assert.Contains("NailWarningText: Nails on the shoulder!", play.Do("wait 0.5", "show"));
		Assert.True(Player.isAlive);
		var shown = play.Do("wait 3", "show");
		Assert.True(Player.nailDeath && !Player.isAlive);
		Assert.Contains("AchievementText: FlatTire", shown);
		play.Do("wait 2");
		Assert.True(GameCenter.IsAchievementCompleted("FlatTire"));

		// A full left tilt rides into the wall. That ends the ride without nailDeath, and the
		// achievement text does not show again.
		play.Do("tap PlayAgain", "wait 8", "tilt 0 -1", "wait 1");
		Assert.False(Player.isAlive);
		Assert.False(Player.nailDeath);
		Assert.DoesNotContain("AchievementText", play.Do("wait 2", "show"));
	}

	[Fact]
	public void SplittingTwoCars_PaysLaneSplit_OnlyBetweenOccupiedLanes()
	{
		var play = Ride();
		GlobalState.GetInstance().trafficDir.SetRandomCars(true);
		play.Do("wait 9");
		// A lone car in lane 0 gives no split. Then cars in lanes 1 and 0, both at offset 0, pay
		// one Lane Split. The gain exceeds 25 plus 1.4 s at 28 (39.2), less 1.
		CarAhead(0, 0);
		play.Do("wait 2");
		Assert.Equal(0, Player.laneSplits);
		CarAhead(0, 1);
		CarAhead(0, 0);
		var before = Player.score;
		Assert.Contains("BonusText: Lane Split!", play.Do("wait 1.4", "show"));
		Assert.Equal(1, Player.laneSplits);
		Assert.True(Player.score > before + 25 + 1.4f * 28 - 1);
	}

	[Fact]
	public void NameEntry_RenamesTheNewTopTenEntry_AndAnEmptyNameKeepsTheOld()
	{
		var play = Ride();
		// Preset top ten: Ann first with 100000 and Al second with 5. The ride's score falls
		// between them, so it takes slot 2 and moves Al to slot 3.
		PlayerPrefs.SetString("PlayerName1", "Ann");
		PlayerPrefs.SetInt("Score1", 100000);
		PlayerPrefs.SetString("PlayerName2", "Al");
		PlayerPrefs.SetInt("Score2", 5);
		play.Do("wait 9");
		CarAhead();
		play.Do("wait 8");
		Assert.Equal("Al", PlayerPrefs.GetString("PlayerName3"));
		Assert.Equal(5, PlayerPrefs.GetInt("Score3"));
		// Typing renames both slot 2 and Player Name. Tapping again and typing nothing keeps Bob.
		Assert.Contains("keyboard open", play.Do("tap NameField", "show"));
		Assert.Contains("NameField: Bob", play.Do("type Bob", "show"));
		Assert.Equal("Bob", PlayerPrefs.GetString("Player Name"));
		Assert.Equal("Bob", PlayerPrefs.GetString("PlayerName2"));
		Assert.Equal("Ann", PlayerPrefs.GetString("PlayerName1"));
		Assert.Contains("NameField: Bob", play.Do("tap NameField", "type", "show"));
		Assert.Equal("Bob", PlayerPrefs.GetString("Player Name"));
	}

	[Fact]
	public void Pause_StopsTimeAndSound_ResumeGoesOn_AndMenuAsksBeforeQuitting()
	{
		var play = Ride();
		play.Do("wait 9");
		var shown = play.Do("tap PauseButton", "wait 2", "show");
		// Read after 2 s of pause. It may advance by at most 0.01 s over 2 more seconds. Resume
		// restores both time and volume.
		var paused = Time.time;
		Assert.Contains("Resume: Resume", shown);
		Assert.DoesNotContain("RecalibrateResume", shown);
		Assert.Equal(0, AudioListener.volume);
		play.Do("wait 2");
		Assert.InRange(Time.time, paused, paused + 0.01f);
		play.Do("tap Resume", "wait 1");
		Assert.True(Time.time > paused + 0.9f);
		Assert.Equal(1, AudioListener.volume);

		// Menu asks before quitting, and no stays on level 2. Escape during play asks the same
		// question, and yes loads level 1.
		Assert.Contains("Dialog: Really Quit?", play.Do("tap PauseButton", "tap Menu"));
		play.Do("answer no", "wait 1");
		Assert.Equal("2", Engine.loadedLevel);
		play.Do("tap Resume", "wait 1");
		Assert.Contains("Dialog: Really Quit?", play.Do("key Escape"));
		play.Do("answer yes", "wait 1");
		Assert.Equal("1", Engine.loadedLevel);
	}

	[Fact]
	public void RecalibratingResume_AsksToRestart_AndRestartsWithATiltCalibration()
	{
		var play = Ride();
		// With AutoCalibrate on, the pause menu offers RecalibrateResume. Answering no leaves the
		// game paused.
		PlayerPrefs.SetInt("AutoCalibrate", 1);
		play.Do("wait 14");
		Assert.Contains("Dialog: Restart Game?", play.Do("tap PauseButton", "tap RecalibrateResume"));
		play.Do("answer no");
		Assert.True(GlobalState.GetInstance().isPaused);
		// Yes restarts the ride: 1.5 s later the calibration countdown shows and the score is back
		// under 30. The 0.2 tilt held through calibration becomes neutral, so the rider stays near
		// x 1.5.
		play.Do("tap RecalibrateResume", "answer yes", "tilt 0 0.2", "wait 1.5");
		Assert.Contains("CalibrationText: Resetting Tilt In 3...", play.Do("show"));
		Assert.True(Player.score < 30);
		play.Do("tilt 0 0.2", "wait 5");
		Assert.InRange(Player.transform.position.x, 1.4f, 1.6f);
	}

	[Fact]
	public void PlayAgain_RestartsTheRound_AndTheCharacterButtonChangesTheRider()
	{
		var play = Ride();
		play.Do("wait 9");
		CarAhead();
		// After the crash, the selector is dragged 50 to the right, and RideButton saves
		// FriscoChopper. PlayAgain then restarts on that bike as the second play, without adding a
		// finished game.
		play.Do("wait 8", "tap CharacterReselect", "wait 1", "drag CharIconSelector 50 0", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("TotalGamesPlayed"));
		play.Do("tap RideButton", "wait 3");
		Assert.Equal("FriscoChopper", PlayerPrefs.GetString("CurActiveBikePrefab"));
		play.Do("tap PlayAgain", "wait 1");
		Assert.True(Player.isAlive);
		Assert.True(Player.score < 10);
		Assert.Null(GameObject.Find("GlobalState/HUD/EndGameUI"));
		Assert.NotNull(GameObject.Find("GlobalState/PlayerObject/FriscoChopper(Clone)"));
		Assert.Equal(2, PlayerPrefs.GetInt("NumPlays"));
		Assert.Contains("Countdown: Ready", play.Do("wait 0.5", "show"));
	}
}
