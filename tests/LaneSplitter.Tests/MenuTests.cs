/*
 * Checks the level 1 menu's side panels and services through the Play harness: options and the
 * volume slider, stats and the top ten, resetting scores, Game Center, Facebook, ad cycling and
 * hiding, the back key and the menu's moving parts. Menu starts the Android variant unless iPhone
 * is asked for. Tests read panel positions with X, where a shown panel sits at x 0 and a hidden
 * one lies beyond -17 or 17. Engine's screen size is global state, so the screen-size test puts
 * 480 by 320 back in a finally block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The main menu's parts (issue 4): options, stats, reset, Game Center, Facebook, ads, the back key, the menu's life.
public class MenuTests
{
	/// <summary>
	/// iPhone picks the iPhone variant of the level. The default is the Android one, which has no
	/// achievements button and has a working back key.
	/// </summary>
	static Play Menu(bool iPhone = false)
	{
		var play = new Play(iPhone).Start();
		play.Do("wait 1");
		return play;
	}

	/// <summary>
	/// The world x of a named object, used to tell whether a panel has slid in or out.
	/// </summary>
	static float X(string name) => GameObject.Find(name).transform.position.x;

	[Fact]
	public void Options_SlideIn_TogglesFlipPrefAndText_SoundOffMutes_DefaultsRestoreAll()
	{
		var play = new Play();
		// Set before Start so AutoCalibrate shows On. RestoreDefaults later turns it Off, so Off
		// is its default.
		PlayerPrefs.SetInt("AutoCalibrate", 1);
		play.Start().Do("wait 1", "hold Options");
		// Cancels the held touch instead of lifting it. A cancelled touch must not count as a tap,
		// so the menu stays in place (x above -1).
		Engine.Touch(1, TouchPhase.Canceled, Engine.TouchPositions(1).Single());
		play.Do("wait 0.5");
		Assert.True(X("Menu") > -1);
		play.Do("tap Options", "wait 0.5");
		Assert.Equal(0, X("OptionsPanel"), 2);
		Assert.True(X("Menu") < -17);
		var shown = play.Do("show");
		Assert.Contains("text AutoSubmit: On", shown);
		Assert.Contains("text AutoCalibrate: On", shown);
		Assert.Contains("text LowSensitivity: Off", shown);

		// Each tap flips one option. AutoSubmit 1 becomes 0, LowSensitivity becomes 1, and Sound
		// off sets the listener volume to 0.
		play.Do("tap AutoSubmit", "tap LowSensitivity", "tap Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("AutoSubmit"));
		Assert.Equal(1, PlayerPrefs.GetInt("LowSensitivity"));
		Assert.Equal(0f, AudioListener.volume);
		shown = play.Do("show");
		Assert.Contains("text AutoSubmit: Off", shown);
		Assert.Contains("text Sound: Off", shown);
		Assert.Contains("text AutoSubmit: On", play.Do("tap AutoSubmit", "show"));

		// Changes AutoSubmit and the volume first, so RestoreDefaults has several things to put
		// back, including the volume at 1.
		play.Do("tap AutoSubmit", "drag VolumeSlider -60 0", "tap RestoreDefaults");
		shown = play.Do("show");
		Assert.Contains("text AutoSubmit: On", shown);
		Assert.Contains("text AutoCalibrate: Off", shown);
		Assert.Contains("text LowSensitivity: Off", shown);
		Assert.Contains("text Sound: On", shown);
		Assert.Equal(1f, PlayerPrefs.GetFloat("VolumePercent"));
		Assert.Equal(1f, AudioListener.volume);

		play.Do("tap RightArrow", "wait 0.5");
		// RightArrow sends the options panel off to the right and brings the menu back to x 0.
		Assert.True(X("OptionsPanel") > 17);
		Assert.Equal(0, X("Menu"), 2);
	}

	[Fact]
	public void VolumeSlider_SetsTheShareOfTheBar_SnapsAtTheEnds_AndMovesItsMarker()
	{
		var play = Menu();
		play.Do("tap Options", "wait 0.5", "drag VolumeSlider -60 0");
		float v = PlayerPrefs.GetFloat("VolumePercent");
		// A 60-pixel drag left lands between 10% and 30% of the bar, and the same share is applied
		// to the listener.
		Assert.InRange(v, 0.1f, 0.3f);
		Assert.Equal(v, AudioListener.volume);
		var slider = GameObject.Find("VolumeSlider").transform;
		// The marker sits at VolumeLeft plus 6 times the share, so the bar is 6 units wide. At
		// 0.2, for example, the marker is 1.2 units right of VolumeLeft.
		Assert.Equal(slider.Find("VolumeLeft").position.x + 6 * v, slider.Find("VolumeMarker").position.x, 3);

		play.Do("drag VolumeSlider -91 0");   // 2% of the bar: snaps to 0
		Assert.Equal(0f, PlayerPrefs.GetFloat("VolumePercent"));
		Assert.Equal("MarkerOff", slider.Find("VolumeMarker").renderer.material.name);
		play.Do("drag VolumeSlider 91 0");
		// The 91-pixel drag back right leaves a share close to 1, and the snap at that end makes
		// it exactly 1.
		Assert.Equal(1f, PlayerPrefs.GetFloat("VolumePercent"));
		// A drag that ends beyond the left end is clamped to 0.
		play.Do("drag VolumeSlider -400 0");  // left of the bar
		Assert.Equal(0f, PlayerPrefs.GetFloat("VolumePercent"));
	}

	[Fact]
	public void Stats_ShowTheLocalStats_TheTopTen_AndTheScoreType_LeftArrowSlidesBack()
	{
		var play = new Play();
		PlayerPrefs.SetInt("High Score", 4200);
		PlayerPrefs.SetFloat("LongestWheelie", 75);
		PlayerPrefs.SetInt("Score1", 4200);
		PlayerPrefs.SetString("PlayerName1", "Ann");
		// Score2 has no PlayerName2, so its row below shows the name Lane Splitter. The 75 s
		// longest wheelie is shown as 1m15s.
		PlayerPrefs.SetInt("Score2", 900);
		play.Start().Do("wait 1");
		// Before the panel opens, no labels are drawn.
		Assert.DoesNotContain("label:", play.Do("show"));

		var shown = play.Do("tap Stats", "wait 0.5", "show");
		Assert.Equal(0, X("StatsPanel"), 2);
		Assert.Contains("label: High Score\n  label: 4200", shown.Replace("\r", ""));
		Assert.Contains("label: Longest Wheelie\n  label: 1m15s", shown.Replace("\r", ""));
		// On the stats tab, StatWindow holds 15 rows, whatever scores are saved.
		Assert.Equal(15, StatWindow.GetInstance().scores.Length);
		// Dragging up by 1000 and waiting 2 s scrolls to the last stat.
		Assert.Contains("label: Total Gifts Received", play.Do("drag StatsPanel 0 1000", "wait 2", "show"));

		shown = play.Do("tap TopTenTab", "show");
		Assert.Contains("label: 1. Ann\n  label: 4200\n  label: 2. Lane Splitter\n  label: 900", shown.Replace("\r", ""));
		// Only two scores are saved, so the top ten stops at row 2.
		Assert.DoesNotContain("3.", shown);
		Assert.Contains("text ScoreTypeToggle: Longest Wheelies", play.Do("tap ScoreTypeToggle", "show"));
		// The toggle switches the score type between 0 (Top Scores) and 1 (Longest Wheelies).
		Assert.Equal(1, StatWindow.GetInstance().GetScoreType());
		Assert.Contains("text ScoreTypeToggle: Top Scores", play.Do("tap ScoreTypeToggle", "show"));

		play.Do("tap LeftArrow", "wait 0.5");
		Assert.True(X("StatsPanel") < -17);
		Assert.DoesNotContain("label:", play.Do("show"));
	}

	[Fact]
	public void Stats_WithNoPrefs_ShowEmptyValues_AndAnEmptyTopTen()
	{
		var play = Menu();
		var shown = play.Do("tap Stats", "wait 0.5", "show").Replace("\r", "");
		Assert.Contains("label: High Score\n  label: 0", shown);
		Assert.Contains("label: Total Playtime\n  label: 0s", shown);
		Assert.DoesNotContain("Error", shown);
		play.Do("tap TopTenTab");
		// With no saved scores, the top ten array is empty rather than padded.
		Assert.Empty(StatWindow.GetInstance().scores);
	}

	[Fact]
	public void ResetLocalScores_AsksFirst_NoKeepsAll_YesDeletesTheScoresAndAchievements()
	{
		var play = new Play();
		PlayerPrefs.SetInt("High Score", 4200);
		PlayerPrefs.SetInt("Score1", 4200);
		PlayerPrefs.SetInt("CharHighScore_Dirtbike", 300);
		PlayerPrefs.SetInt("PlayerCash", 500);
		play.Start().Do("wait 1", "tap Stats", "wait 0.5");
		// The achievement is reported after Start, so the test can see whether a reset clears it.
		GameCenter.ReportAchievement("ls.wheelie", 100);

		Assert.Contains("Dialog: Really Reset? | Are you sure you want to reset your local stats and scores? [yes/no]", play.Do("tap ResetLocalScores"));
		play.Do("answer no", "wait 0.2");
		Assert.Equal(4200, PlayerPrefs.GetInt("High Score"));
		Assert.True(GameCenter.IsAchievementCompleted("ls.wheelie"));

		play.Do("tap ResetLocalScores", "answer yes", "wait 0.2");
		Assert.False(PlayerPrefs.HasKey("High Score"));
		Assert.False(PlayerPrefs.HasKey("Score1"));
		Assert.False(PlayerPrefs.HasKey("CharHighScore_Dirtbike"));
		// Reset deletes the high score, the top ten and the per-rider high scores, but keeps
		// PlayerCash. It clears achievements, and the first stat row then reads "0".
		Assert.Equal(500, PlayerPrefs.GetInt("PlayerCash"));
		Assert.False(GameCenter.IsAchievementCompleted("ls.wheelie"));
		Assert.Equal("0", StatWindow.GetInstance().scores[0].score);
	}

	[Fact]
	public void GameCenter_ShowsThePlayerOnceSignedIn_AndTheAchievements_OnTheIPhoneLevel()
	{
		var play = Menu(iPhone: true);
		Assert.Contains("text GameCenterPlayerName: " + GameCenter.GetPlayerName(), play.Do("show"));
		Assert.Contains("Game Center achievements shown", play.Do("tap ShowAchievementsButton", "show"));

		GameCenter.Reset();    // signed out
		// The 1.1 s waits give the menu time to notice a sign-out or sign-in and to hide or
		// restore the player name.
		play.Do("wait 1.1");
		Assert.Null(GameObject.Find("GameCenterPlayerName"));
		GameCenter.Start();
		play.Do("wait 1.1");
		Assert.Contains("text GameCenterPlayerName: " + GameCenter.GetPlayerName(), play.Do("show"));
	}

	[Fact]
	public void Facebook_ConnectLogsIn_AndLogOutDisconnects()
	{
		var play = Menu();
		Assert.Contains("text ConnectFacebook: Connect", play.Do("show"));
		Assert.Contains("text ConnectFacebook: Log Out", play.Do("tap ConnectFacebook", "show"));
		Assert.True(Facebook.IsConnected());
		Assert.Contains("text ConnectFacebook: Connect", play.Do("tap ConnectFacebook", "show"));
		Assert.False(Facebook.IsConnected());
	}

	[Fact]
	public void Ads_CycleWhileTheMenuShows_AndAStaleAdIsHidden7sAfterItGoes()
	{
		var play = Menu();
		int cycles = Admob.adCycles;
		play.Do("wait 1");
		// In one second of menu time the ad cycle count rises by at least 29.
		Assert.True(Admob.adCycles >= cycles + 29);

		Admob.ShowAd();
		var ads = GameObject.Find("Ads");
		// Turning Ads off starts a 7 s timer. The ad still shows at 6.5 s, is hidden by 7.5 s, and
		// the AdHider is gone afterwards.
		ads.active = false;
		play.Do("wait 6.5");
		Assert.Contains("ad: showing", play.Do("show"));
		play.Do("wait 1");
		Assert.Contains("ad: hidden", play.Do("show"));
		Assert.Null(GameObject.Find("AdHider"));

		// The menu back within 7 s keeps cycling the ad: the hider leaves it alone.
		Admob.ShowAd();
		ads.active = false;
		// Turning Ads off and on again within 7 s leaves the ad showing after 8 s, with no hider
		// left behind.
		ads.active = true;
		play.Do("wait 8");
		Assert.True(Admob.adShowing);
		Assert.Null(GameObject.Find("AdHider"));
	}

	[Fact]
	public void AndroidLevel_DropsNewsAndAchievements_KeepsOneFriendsTab_BackKeyClosesTheShowingPanelElseQuits()
	{
		var play = Menu();
		Assert.Null(GameObject.Find("ShowAchievementsButton"));
		Assert.Null(GameObject.Find("NewsButton"));
		var friends = (RadioButtonController)GameObject.Find("FriendsTab").GetComponent(typeof(RadioButtonController));
		// On Android, the friends tab keeps only the Facebook button, and that button's text is
		// empty.
		Assert.Equal("FacebookTab", Assert.Single(friends.buttons).name);
		Assert.Equal("", friends.buttons[0].GetComponent<TextMesh>().text);

		// Escape closes whichever panel is open. It quits only when no panel is open.
		play.Do("tap Options", "wait 0.5", "key Escape", "wait 0.5");
		Assert.True(X("OptionsPanel") > 17);
		play.Do("tap Stats", "wait 0.5", "key Escape", "wait 0.5");
		Assert.True(X("StatsPanel") < -17);
		Assert.False(play.game.Quit);
		Assert.Contains("Application.Quit", play.Do("key Escape"));
	}

	[Fact]
	public void AndroidBackKey_ClosesTheCharacterSelectStoreAndGarageScreens()
	{
		var play = Menu();
		foreach (var screen in new[] { "Play", "Store", "GarageButton" })
		{
			// Each screen gets 3 s to open and 2 s to close after Escape. The Play button must
			// then be back and the app must not have quit.
			var shown = play.Do("tap " + screen, "wait 3", "key Escape", "wait 2", "show");
			Assert.DoesNotContain("Application.Quit", shown);
			Assert.Contains("text Play: Play", shown);
		}
		Assert.Contains("Application.Quit", play.Do("key Escape"));
	}

	[Fact]
	public void IPhoneLevel_KeepsAchievementsAndBothFriendsTabs_AndTheBackKeyDoesNothing()
	{
		var play = Menu(iPhone: true);
		Assert.NotNull(GameObject.Find("ShowAchievementsButton"));
		Assert.NotNull(GameObject.Find("GameCenterIcon"));
		Assert.Equal(2, ((RadioButtonController)GameObject.Find("FriendsTab").GetComponent(typeof(RadioButtonController))).buttons.Length);
		play.Do("key Escape");
		// On the iPhone level Escape does nothing and the game keeps running.
		Assert.False(play.game.Quit);
	}

	[Fact]
	public void MenuLife_CarsPass_MusicFades_LogoSlidesIn_AndPlatformObjectsHide()
	{
		var play = new Play().Start();
		play.Do("wait 0.1");
		var logo = GameObject.Find("Logo").transform;
		// The logo starts above y 5 and settles at 4.6. Tapping it sends it back up, and it
		// returns within 0.5 s.
		Assert.True(logo.position.y > 5);
		play.Do("wait 2");
		var car = Object.FindObjectsOfType(typeof(moveCar)).Cast<moveCar>().Single();
		float z = car.transform.position.z;
		play.Do("wait 0.5");
		// The passing car moves 20 units towards -z in 0.5 s.
		Assert.Equal(z - 20, car.transform.position.z, 0);
		Assert.Equal(4.6f, logo.position.y, 2);
		play.Do("tap Logo", "wait 0.1");
		Assert.True(logo.position.y > 5);
		play.Do("wait 0.5");
		Assert.Equal(4.6f, logo.position.y, 2);

		var fade = (audioFade)Camera.main.GetComponent(typeof(audioFade));
		// VolDown(0) fades the camera music down to 0 within 1.1 s.
		fade.StartCoroutine(fade.VolDown(0));
		play.Do("wait 1.1");
		Assert.Equal(0f, Camera.main.audio.volume);

		Assert.Null(GameObject.Find("GameCenterIcon"));
		Assert.Equal(new Rect(-76.8f, -20, 441.6f, 109.2f).ToString(), ((GUITexture)GameObject.Find("IpadLogo").GetComponent(typeof(GUITexture))).pixelInset.ToString());
		// On the Android level at 480 by 320, the GameCenterIcon is gone, the IpadLogo has this
		// inset, and Options keeps scale 1.
		Assert.Equal(1f, GameObject.Find("Options").transform.localScale.x);
	}

	[Fact]
	public void ScreenSize_BigScreenUsesTheBigFontAtHalfScale_PortraitMovesTheMenu()
	{
		try
		{
			Engine.SetScreen(1024, 768);
			var play = Menu();
			var options = GameObject.Find("Options");
			// A 1024 by 768 screen switches the options text to BigFont at half scale and lowers
			// MenuUI to y -1.84.
			Assert.Equal("BigFont", options.renderer.material.name);
			Assert.Equal(0.5f, options.transform.localScale.x);
			Assert.Equal(-1.84f, GameObject.Find("MenuUI").transform.localPosition.y, 2);

			Engine.SetScreen(200, 400);
			// A portrait 200 by 400 screen only applies after level 1 is loaded again, and it then
			// moves MenuUI in z.
			Engine.LoadLevel("1");
			play.Do("wait 0.1");
			Assert.Equal(0.0433f, GameObject.Find("MenuUI").transform.localPosition.z, 3);
		}
		finally { Engine.SetScreen(480, 320); }
	}
}
