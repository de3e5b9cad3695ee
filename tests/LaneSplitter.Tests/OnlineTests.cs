using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's web sites: each test starts the stand-in server on a free port and points WWW at it.
public class OnlineTests : IDisposable
{
	readonly string files = Directory.CreateTempSubdirectory("lanesplitter-web-").FullName;
	readonly ScoreServer server;

	public OnlineTests()
	{
		server = new ScoreServer(files);
		Engine.SetProxy(server.Url);
	}

	public void Dispose()
	{
		server.Dispose();
		Engine.SetProxy(null);
		Directory.Delete(files, true);
	}

	void Put(string file, string text) => File.WriteAllText(Path.Combine(files, file), text);

	// ---- 4. the alert ----
	[Fact]
	public void Alert_NewText_ShowsOnce_AndYesOpensItsUrl()
	{
		Put("alert_android_1.0.txt", "Update|Version 2 is out|http://store.example/ls");
		var play = new Play().Start();
		Assert.Contains("Dialog: Update | Version 2 is out [yes/no]", play.Do("wait 1"));
		Assert.Contains("OpenURL http://store.example/ls", play.Do("answer yes"));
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
		Assert.Equal(shown, play.Do("wait 1").Contains("Dialog: Welcome | Ride safe [ok]"));
		Assert.Equal(shown ? text : "", PlayerPrefs.GetString("OldAlertText"));
	}

	[Fact]
	public void Alert_AnsweredNo_OpensNothing_ButIsNotShownAgain()
	{
		Put("alert_android_1.0.txt", "Update|Version 2 is out|http://store.example/ls");
		var play = new Play().Start();
		play.Do("wait 1", "answer no");
		Assert.Empty(Engine.openedUrls);
		Assert.NotEqual("", PlayerPrefs.GetString("OldAlertText"));
	}

	// ---- 5. the news (iPhone) ----
	static bool Wiggles(Play play)
	{
		var button = GameObject.Find("NewsButton").transform;
		bool moved = false;
		for (int i = 0; i < 35; i++) { play.Do("wait 0.1"); moved |= button.localScale != Vector3.one; }
		return moved;
	}

	[Fact]
	public void News_New_WigglesUntilTapped_ThenOpensTheWebView()
	{
		Put("ingamenews_iphone_2_0.html", "<p>New bikes!</p>");
		var play = new Play(iPhone: true).Start();
		play.Do("wait 0.5");
		Assert.Contains("text NewsButton: News", play.Do("show"));
		Assert.True(Wiggles(play));
		play.Do("wait 1", "tap NewsButton");
		Assert.Equal("http://www.studio.example/LaneSplitter/ingamenews_iphone_2_0.html", PlayerPrefs.GetString("WebViewURL"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowWebView"));
		play.Do("wait 1");
		Assert.False(Wiggles(play));
		Engine.LoadLevel("1");
		Assert.False(Wiggles(play));
	}

	[Fact]
	public void News_NoneOnTheSite_NoWiggle_AndChangedNewsWigglesAgain()
	{
		var play = new Play(iPhone: true).Start();
		play.Do("wait 0.5");
		Assert.False(Wiggles(play));
		Assert.False(PlayerPrefs.HasKey("GameNews"));
		Put("ingamenews_iphone_2_0.html", "<p>one</p>");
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
		Assert.Null(GameObject.Find("NewsButton"));
	}

	// ---- what the stats window reads from the site (StatWindow.FillGlobalScores) ----
	void Seed(string name, int score, int wheelie, double daysAgo = 0, string fbId = null) =>
		server.scores.Add(new ScoreServer.Score { gameId = name, name = name, score = score, wheelie = wheelie, fbId = fbId, time = DateTime.UtcNow.AddDays(-daysAgo) });

	static string Board(StatWindow w, ScoreNetwork network, string range, int type = 0)
	{
		if (type != w.GetScoreType()) w.SetScoreType(type);
		w.DisplayScoresFromNetwork(network, range);
		Engine.Run(0.2f);
		return string.Join(" / ", w.scores.Select(s => (s.playerName + " " + s.score).Trim()));
	}

	[Fact]
	public void GlobalBoard_RanksByType_AndRange()
	{
		new Play();
		Seed("Ann", 900, 75); Seed("Bob", 4000, 12); Seed("Cy", 2500, 200, daysAgo: 3);
		var w = (StatWindow)new GameObject("Stats").AddComponent(typeof(StatWindow));
		Assert.Equal("1. Bob 4000 / 2. Cy 2500 / 3. Ann 900", Board(w, ScoreNetwork.Global, "all"));
		Assert.Equal("1. Bob 4000 / 2. Ann 900", Board(w, ScoreNetwork.Global, "today"));
		Assert.Equal("1. Cy 3m20s / 2. Ann 1m15s / 3. Bob 12s", Board(w, ScoreNetwork.Global, "week", type: 1));
	}

	[Fact]
	public void GlobalBoard_Empty_Error_AndServerDown()
	{
		new Play();
		var w = (StatWindow)new GameObject("Stats").AddComponent(typeof(StatWindow));
		Assert.Equal("", Board(w, ScoreNetwork.Global, "today"));
		Assert.Equal("Error", Board(w, ScoreNetwork.Global, "nosuchrange"));
		server.Dispose();
		Assert.Equal("Error retrieving scores", Board(w, ScoreNetwork.Global, "all"));
	}

	[Fact]
	public void FacebookBoard_ConnectsAndNamesFriendsById()
	{
		new Play();
		Seed("Ann", 900, 75, fbId: "100000000000001"); Seed("Bob", 4000, 12, fbId: "42");
		var w = (StatWindow)new GameObject("Stats").AddComponent(typeof(StatWindow));
		var board = Board(w, ScoreNetwork.Facebook, "friends");
		Assert.True(Facebook.IsConnected());
		Assert.Matches(@"^1\. \S.* 900$", board);
	}
}
