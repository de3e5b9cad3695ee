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
		Assert.True(three >= 0 && three < two && two < one && one < shown.IndexOf("Countdown: Go!"));
		Assert.Equal(1, PlayerPrefs.GetInt("NumPlays"));
		Assert.NotNull(GameObject.Find("GlobalState/PlayerObject/FriscoChopper(Clone)"));
		Assert.NotNull(GameObject.Find("GlobalState/PlayerObject/FriscoChopperRider(Clone)"));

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
		play.Do("tilt 0 0.2", "wait 0.3");
		Assert.True(Player.transform.position.x > start + 1);
		play.Do("tilt 0 -0.2", "wait 0.3", "tilt 0 0", "wait 1");
		Assert.InRange(Player.transform.position.x, start - 0.1f, start + 0.1f);
		Assert.Equal(28, Player.playerSpeed);
		var shown = string.Join("\n", Enumerable.Range(0, 24).Select(_ => play.Do("wait 1", "show")));
		Assert.Contains("BonusText: Speeding Up!", shown);
		Assert.Equal(32, Player.speed);
		Assert.True(Player.score >= Player.distanceTraveled && Player.distanceTraveled > 600);
		Assert.True(Player.carsPassed > 0);
		Assert.Contains("FloatingText(Clone): 1", shown);
	}
}
