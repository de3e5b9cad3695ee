/*
 * Drives a scripted play session through Play, which takes text commands such as wait, key, tap,
 * show and prefs, and checks the engine, saved preferences and scene objects. Each test starts a
 * fresh session; commands run in order and advance simulated time.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartUp_MakesTheLastingStore_AndBringsUpTheMainMenu()
	{
		var play = new Play().Start();
		play.Do("wait 0.5");
		Assert.Equal("1", Engine.loadedLevel);
		var store = GameObject.Find("AppStore");
		Assert.NotNull(store.GetComponent(typeof(LaneSplitterPurchases)));
		Assert.True(Admob.initialized);
		Assert.True(Tapjoy.initialized);
		Assert.True(GameCenter.IsPlayerAuthenticated());
		Assert.False(IOSUtils.activityIndicatorShowing);
		Assert.Contains("Level: 1", play.Do("show"));
	}

	[Fact]
	public void MenuEntry_CopiesTheHighScoreOnce_PicksTheBackground_AndPlaysTheMusic()
	{
		var play = new Play();
		// Both preferences are set before Start, so the first menu entry copies the existing
		// score.
		PlayerPrefs.SetInt("NumPlays", 3);
		PlayerPrefs.SetInt("High Score", 1234);
		play.Start().Do("wait 0.5");
		Assert.Equal(1234, PlayerPrefs.GetInt("CharHighScore_default"));
		// Raising the score and reloading level 1 leaves the copy at 1234, showing it happens only
		// once.
		PlayerPrefs.SetInt("High Score", 5000);
		Engine.LoadLevel("1");
		play.Do("wait 0.5");
		Assert.Equal(1234, PlayerPrefs.GetInt("CharHighScore_default"));
		Assert.Contains("CopiedHighScore = 1", play.Do("prefs"));

		Assert.NotNull(GameObject.Find("fakeBG_iPhone"));
		Assert.Null(GameObject.Find("fakeBG_iPhone4"));

		var music = GameObject.Find("GUICamera").audio;
		play.Do("wait 1");
		Assert.Equal("MenuMusicIntro", music.clip.name);
		Assert.True(music.isPlaying);
		// A further eight seconds must pass before the intro hands over to the looping clip.
		play.Do("wait 8");
		Assert.Equal("MenuMusicLoop", music.clip.name);
		Assert.True(music.loop && music.isPlaying);
	}

	[Fact]
	public void BackKey_DuringTheLoader_QuitsTheProgram()
	{
		var play = new Play().Start();
		// Escape is sent with no wait, while the loader is still running.
		Assert.Contains("Application.Quit", play.Do("key Escape"));
		Assert.True(play.game.Quit);
	}

	[Fact]
	public void Tap_ReachesTheTouchedObject_AndEmptyScreenReachesNothing()
	{
		var play = new Play().Start();
		// This point touches no object, so no URL may open.
		play.Do("wait 0.5", "tap 240 300");
		Assert.Empty(Engine.openedUrls);
		Assert.Contains("OpenURL http://www.youtube.com/watch?v=VIDEO_ID", play.Do("tap WatchTheVideo"));
	}
}
