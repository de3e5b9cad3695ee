/*
 * Exercises the game's online features against a local ScoreServer: the startup alert, the iPhone
 * news button, the stats window's leaderboards, and score submission at the end of a survival
 * ride. The ScoreServer serves files from a temporary folder and records the scores posted to it.
 * Each test gets a fresh folder and server from the constructor, which also points Engine's web
 * traffic at the server's Url. Dispose undoes this in reverse order. Tests write site files with
 * Put before starting a Play. They then read what the game did from the printed text, from
 * PlayerPrefs and from server.scores.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's web sites: each test starts the stand-in server on a free port and points WWW at it.
public class OnlineTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new class instance for every test, so each test has its own folder and site
	/// files never carry over from one test to another.
	/// </summary>
	readonly string files = Directory.CreateTempSubdirectory("lanesplitter-web-").FullName;
	readonly ScoreServer server;

	public OnlineTests()
	{
		server = new ScoreServer(files);
		// Sends the game's requests to this test's server. Dispose sets the proxy back to null so
		// the redirect does not outlive the test.
		Engine.SetProxy(server.Url);
	}

	public void Dispose()
	{
		// Some tests have already disposed the server to make the site unreachable, so this is a
		// second call there. The server is closed before its folder is deleted.
		server.Dispose();
		Engine.SetProxy(null);
		Directory.Delete(files, true);
	}

	/// <summary>
	/// Writes a file the server serves under that name. Overwriting it changes what the next fetch
	/// returns.
	/// </summary>
	void Put(string file, string text) => File.WriteAllText(Path.Combine(files, file), text);

	// ---- 4. the alert ----
	[Fact]
	public void Alert_NewText_ShowsOnce_AndYesOpensItsUrl()
	{
		// The text has three parts, title|message|url, so the dialog offers yes/no and yes opens
		// the url.
		Put("alert_android_1.0.txt", "Update|Version 2 is out|http://store.example/ls");
		var play = new Play().Start();
		Assert.Contains("Dialog: Update | Version 2 is out [yes/no]", play.Do("wait 1"));
		Assert.Contains("OpenURL http://store.example/ls", play.Do("answer yes"));
		// Once the alert is shown, the whole text is stored as OldAlertText. After the reload of
		// level 1 below, that stored text keeps the same alert from showing again.
		Assert.Equal("Update|Version 2 is out|http://store.example/ls", PlayerPrefs.GetString("OldAlertText"));
		Engine.LoadLevel("1");
		Assert.DoesNotContain("Dialog", play.Do("wait 1"));
	}

	[Theory]
	[InlineData("Hi|there", false)]                  // under 10 characters
	[InlineData("Title|Message|url|extra", false)]   // neither 2 nor 3 parts
	[InlineData(null, false)]                        // no alert on the site
	[InlineData("Welcome|Ride safe", true)]          // an OK dialog, marked at once
	public void Alert_ShowsOnlyTwoOrThreeParts_OfTenCharactersOrMore(string text, bool shown)
	{
		if (text != null) Put("alert_android_1.0.txt", text);
		var play = new Play().Start();
		// Only the two-part case prints this exact OK dialog. For the rejected or missing texts,
		// the check confirms that no such dialog appeared.
		Assert.Equal(shown, play.Do("wait 1").Contains("Dialog: Welcome | Ride safe [ok]"));
		// A two-part alert is remembered as soon as it shows, without waiting for an answer. Every
		// rejected case leaves OldAlertText empty.
		Assert.Equal(shown ? text : "", PlayerPrefs.GetString("OldAlertText"));
	}

	[Fact]
	public void Alert_AnsweredNo_OpensNothing_ButIsNotShownAgain()
	{
		Put("alert_android_1.0.txt", "Update|Version 2 is out|http://store.example/ls");
		var play = new Play().Start();
		// Answering no still stores the text, so the alert counts as seen, but no URL is opened.
		play.Do("wait 1", "answer no");
		Assert.Empty(Engine.openedUrls);
		Assert.NotEqual("", PlayerPrefs.GetString("OldAlertText"));
	}

	// ---- 5. the news (iPhone) ----
	static bool Wiggles(Play play)
	{
		// Samples the news button's scale every 0.1 s over 35 steps (3.5 s of game time). Any
		// moment with a scale other than (1,1,1) counts as a wiggle.
		var button = GameObject.Find("NewsButton").transform;
		bool moved = false;
		for (int i = 0; i < 35; i++) { play.Do("wait 0.1"); moved |= button.localScale != Vector3.one; }
		return moved;
	}

	[Fact]
	public void News_New_WigglesUntilTapped_ThenOpensTheWebView()
	{
		// Only a Play built with iPhone: true shows the news button, and it fetches this page.
		Put("ingamenews_iphone_2_0.html", "<p>New bikes!</p>");
		var play = new Play(iPhone: true).Start();
		play.Do("wait 0.5");
		Assert.Contains("text NewsButton: News", play.Do("show"));
		Assert.True(Wiggles(play));
		play.Do("wait 1", "tap NewsButton");
		// Tapping stores the page URL and ShowWebView=1 for the web view. The stored URL is the
		// game's own site address, not the redirected server's Url.
		Assert.Equal("http://www.studio.example/LaneSplitter/ingamenews_iphone_2_0.html", PlayerPrefs.GetString("WebViewURL"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowWebView"));
		play.Do("wait 1");
		// Once the news is tapped it counts as read, so the button stays still, including after
		// level 1 reloads.
		Assert.False(Wiggles(play));
		Engine.LoadLevel("1");
		Assert.False(Wiggles(play));
	}

	[Fact]
	public void News_NoneOnTheSite_NoWiggle_AndChangedNewsWigglesAgain()
	{
		var play = new Play(iPhone: true).Start();
		play.Do("wait 0.5");
		// With no news file on the site, the button never wiggles and nothing is saved under
		// GameNews.
		Assert.False(Wiggles(play));
		Assert.False(PlayerPrefs.HasKey("GameNews"));
		Put("ingamenews_iphone_2_0.html", "<p>one</p>");
		// Presets GameNews and HasReadNews to match the file, so the reload finds nothing new.
		// Changing the file to different text then makes the button wiggle again.
		PlayerPrefs.SetString("GameNews", "<p>one</p>");
		PlayerPrefs.SetInt("HasReadNews", 1);
		Engine.LoadLevel("1");
		Assert.False(Wiggles(play));
		Put("ingamenews_iphone_2_0.html", "<p>two</p>");
		Engine.LoadLevel("1");
		Assert.True(Wiggles(play));
	}

	[Fact]
	public void News_NotOnAndroid()
	{
		new Play().Start().Do("wait 0.5");
		// On the default (Android) Play, no NewsButton object exists at all.
		Assert.Null(GameObject.Find("NewsButton"));
	}

	// ---- the stats window's boards ----
	void Seed(string name, int score, int wheelie, double daysAgo = 0, string fbId = null) =>
		server.scores.Add(new ScoreServer.Score { gameId = name, name = name, score = score, wheelie = wheelie, fbId = fbId, time = DateTime.UtcNow.AddDays(-daysAgo) });

	/// <summary>
	/// Keeps only the lines that show prints as "  label: ...". It strips the 9-character prefix
	/// and joins the texts with " / ". Carriage returns are removed first so a Windows line ending
	/// leaves no trailing \r.
	/// </summary>
	static string Labels(string shown) =>
		string.Join(" / ", shown.Replace("\r", "").Split('\n').Where(l => l.StartsWith("  label: ")).Select(l => l.Substring(9)));

	// 2.
	[Fact]
	public void GlobalLeaderboard_ListsTheSubmittedScores_RankedByRangeAndType()
	{
		// Ann and Bob are dated today, Cy 3 days ago and Dee 40 days ago. The first board lists
		// only the two from today, the week board adds Cy, and all time adds Dee.
		Seed("Ann", 900, 75); Seed("Bob", 4000, 12); Seed("Cy", 2500, 200, daysAgo: 3); Seed("Dee", 9999, 1, daysAgo: 40);
		var play = new Play().Start();
		play.Do("wait 1", "tap Stats", "wait 0.5");
		Assert.Equal("1. Bob / 4000 / 2. Ann / 900", Labels(play.Do("tap GlobalTab", "wait 0.5", "show")));
		Assert.Equal("1. Bob / 4000 / 2. Cy / 2500 / 3. Ann / 900", Labels(play.Do("tap WeekTab", "show")));
		Assert.Equal("1. Dee / 9999 / 2. Bob / 4000 / 3. Cy / 2500 / 4. Ann / 900", Labels(play.Do("tap AllTimeTab", "show")));
		// The toggle switches to wheelie times: 200 is shown as 3m20s, 75 as 1m15s, and 12 as 12s.
		// All time stays selected, which is why Dee's 1s is still listed.
		Assert.Equal("1. Cy / 3m20s / 2. Ann / 1m15s / 3. Bob / 12s / 4. Dee / 1s", Labels(play.Do("tap ScoreTypeToggle", "show")));
	}

	// 3.
	[Fact]
	public void FriendsBoards_GameCenterListsThePlayersBoard_FacebookNamesTheFriendsScores()
	{
		// After connecting, the Facebook board lists one entry, with Ann's 75 s wheelie (1m15s),
		// under the first Facebook friend's name. Bob's entry is not listed.
		Seed("Ann", 900, 75, fbId: "100000000000001"); Seed("Bob", 4000, 12, fbId: "42");
		var play = new Play(iPhone: true).Start();
		play.Do("wait 1");
		// Scores reported straight to Game Center. The Friends tab shows the player's own entry,
		// with the wheelie 80 shown as 1m20s.
		GameCenter.ReportScore(4200, "TopScores");
		GameCenter.ReportScore(80, "LongestWheelies");
		play.Do("tap Stats", "wait 0.5");
		Assert.Equal(GameCenter.GetPlayerName() + " / 4200", Labels(play.Do("tap FriendsTab", "wait 0.5", "show")));
		Assert.Equal(GameCenter.GetPlayerName() + " / 1m20s", Labels(play.Do("tap ScoreTypeToggle", "show")));
		// Opening the Facebook tab connects as a side effect.
		Assert.False(Facebook.IsConnected());
		var shown = Labels(play.Do("tap FacebookTab", "wait 0.2", "show"));
		Assert.True(Facebook.IsConnected());
		Assert.Equal("1. " + Facebook.GetFriendData(0).name + " / 1m15s", shown);
	}

	// The answers' parsing (StatWindow.FillGlobalScores): an empty board, an "error" answer, the site down.
	static string Board(StatWindow w, string range)
	{
		// Requests the global board for the given range and runs the engine 0.2 s so the answer
		// arrives. Each row becomes "name score", trimmed so an empty part leaves no stray space.
		w.DisplayScoresFromNetwork(ScoreNetwork.Global, range);
		Engine.Run(0.2f);
		return string.Join(" / ", w.scores.Select(s => (s.playerName + " " + s.score).Trim()));
	}

	[Fact]
	public void GlobalBoard_Empty_Error_AndSiteDown()
	{
		// Constructing the Play, without Start, is all this test needs. The window is added to a
		// bare GameObject and driven directly.
		new Play();
		var w = (StatWindow)new GameObject("Stats").AddComponent(typeof(StatWindow));
		// With no seeded scores the board is empty. An unknown range yields a single Error row,
		// and with the server disposed the row reads Error retrieving scores.
		Assert.Equal("", Board(w, "today"));
		Assert.Equal("Error", Board(w, "nosuchrange"));
		server.Dispose();
		Assert.Equal("Error retrieving scores", Board(w, "all"));
	}

	// ---- the end of a survival ride ----
	static playerScript Player => GlobalState.GetInstance().playerObject;

	static Play Crash(Play play)
	{
		play.Do("wait 0.3");
		// Seed 3 fixes the traffic. The first 16 half-second steps (8 s) ride straight. The rider
		// then weaves, two steps right and two left, until the crash, for at most 60 steps.
		UnityEngine.Random.seed = 3;
		Engine.LoadLevel("2");
		for (int i = 0; i < 60 && Player.isAlive; i++) play.Do(i < 16 ? "tilt 0 0" : i % 4 < 2 ? "tilt 0 0.3" : "tilt 0 -0.3", "wait 0.5");
		Assert.False(Player.isAlive);
		return play;
	}

	// Frames until the submission is done (or 20 s), with what the submit text said.
	static string Submitting(Play play)
	{
		var said = "";
		// Runs up to 600 steps of 0.03 s each. It keeps only lines that mention
		// SubmittingScoreText and stops once they say Score Submitted. An empty result means the
		// text never appeared.
		for (int i = 0; i < 600 && !said.Contains("Score Submitted"); i++)
			said += string.Concat(play.Do("wait 0.03", "show").Split('\n').Where(l => l.Contains("SubmittingScoreText")));
		return said;
	}

	// 1.
	[Fact]
	public void ScoreSubmission_AtTheEndOfASurvivalRide_PostsTheRide_ThenSaysSubmitted()
	{
		var play = Crash(new Play().Start());
		Assert.Contains("Score Submitted", Submitting(play));
		// Exactly one score reached the server. Its fields must match the player's end-of-ride
		// values, and the bike field must equal a fixed number for the bike this ride uses.
		var sent = Assert.Single(server.scores);
		Assert.Equal((NameField.GetDefaultNameChange(), (int)Player.score, (int)Player.playTime, (int)Player.longestWheelieDur, Player.hiScore, 1544803905),
			(sent.name, sent.score, sent.playTime, sent.wheelie, sent.highScore, sent.bike));
		// The submit text is gone within 4 s after it finishes.
		Assert.DoesNotContain("SubmittingScoreText", play.Do("wait 4", "show"));
	}

	[Theory]
	[InlineData("AutoSubmit", 0)]
	[InlineData("GameMode", 1)]
	public void ScoreSubmission_OffOrStoryMode_SendsNothing_AndShowsNoText(string pref, int value)
	{
		var play = new Play().Start();
		// Set after Start but before the crash, so the end of the ride reads the new value.
		// AutoSubmit 0 and GameMode 1 (story) each mean no upload and no submit text.
		PlayerPrefs.SetInt(pref, value);
		Assert.Equal("", Submitting(Crash(play)));
		Assert.Empty(server.scores);
	}

	[Fact]
	public void ScoreSubmission_SiteDown_KeepsSubmitting_AndRetriesUntilItIsBack()
	{
		// Disposing the server first makes every request fail. The game keeps showing Submitting,
		// and once a new server on the same folder is proxied, exactly one score lands there.
		server.Dispose();
		var play = Crash(new Play().Start());
		Assert.DoesNotContain("Score Submitted", play.Do("wait 3", "show"));
		Assert.Contains("Submitting", play.Do("show"));
		using var back = new ScoreServer(files);
		Engine.SetProxy(back.Url);
		Assert.Contains("Score Submitted", Submitting(play));
		Assert.Single(back.scores);
	}

	// 6.
	[Fact]
	public void FacebookPost_FromTheEndScreen_Connects_ResubmitsWithTheFacebookId_AndPostsTheScore()
	{
		var play = Crash(new Play().Start());
		Submitting(play);
		// After the end screen, FacebookSubmit connects and posts one wall message quoting the
		// stored High Score. The single server entry then carries the fbId from GetFriendData(0).
		play.Do("wait 5", "tap FacebookSubmit", "wait 1");
		Assert.True(Facebook.IsConnected());
		Assert.Contains("I scored " + PlayerPrefs.GetInt("High Score") + " points in Lane Splitter!", Assert.Single(Facebook.wallPosts));
		Assert.Equal(Facebook.GetFriendData(0).fbId, Assert.Single(server.scores).fbId);
	}

	// 7.
	[Fact]
	public void NameChange_OnTheEndScreen_ResubmitsTheLastScoreUnderTheNewName()
	{
		var play = Crash(new Play().Start());
		Submitting(play);
		var score = Assert.Single(server.scores).score;
		// Typing a new name resubmits. The server still holds a single entry, now named Zed, with
		// the same score.
		play.Do("wait 5", "tap NameField", "type Zed", "wait 1");
		var sent = Assert.Single(server.scores);
		Assert.Equal(("Zed", score), (sent.name, sent.score));
	}
}
