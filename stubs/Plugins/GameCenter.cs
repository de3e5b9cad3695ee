// Stand-in for the native Game Center plug-in: sign-in, leaderboards and achievements.
// Plain and in memory: Start() signs in a local player; the scores and achievements it is given are kept and read back.
using System;
using System.Collections.Generic;

public static class GameCenter
{
	static bool authenticated;
	static readonly string playerName = string.IsNullOrEmpty(Environment.UserName) ? "Player" : Environment.UserName;

	// board -> (player name, best score), one entry per player
	static readonly Dictionary<string, List<KeyValuePair<string, int>>> boards = new Dictionary<string, List<KeyValuePair<string, int>>>();
	// achievement id -> highest percent reported
	static readonly Dictionary<string, float> achievements = new Dictionary<string, float>();

	static List<KeyValuePair<string, int>> friendsScores = new List<KeyValuePair<string, int>>();
	static bool friendsScoresLoaded;
	static bool friendsScoresError;

	public static void Start()
	{
		// Sign-in succeeds at once and never fails here, while Game Center on a device
		// authenticates asynchronously and can refuse.
		authenticated = true;
	}

	public static bool IsAvailable()
	{
		return true;
	}

	public static bool IsPlayerAuthenticated()
	{
		return authenticated;
	}

	public static string GetPlayerName()
	{
		return playerName;
	}

	// Each player keeps his best score on a board.
	public static void ReportScore(int score, string board)
	{
		List<KeyValuePair<string, int>> list;
		if (!boards.TryGetValue(board, out list))
		{
			list = new List<KeyValuePair<string, int>>();
			boards[board] = list;
		}
		int i = list.FindIndex(e => e.Key == playerName);
		if (i < 0)
			list.Add(new KeyValuePair<string, int>(playerName, score));
		else if (score > list[i].Value)
			list[i] = new KeyValuePair<string, int>(playerName, score);
	}

	public static void ReportAchievement(string achievementId, float percentComplete)
	{
		float old;
		if (!achievements.TryGetValue(achievementId, out old) || percentComplete > old)
			achievements[achievementId] = percentComplete;
	}

	public static bool IsAchievementCompleted(string achievementId)
	{
		float percent;
		return achievements.TryGetValue(achievementId, out percent) && percent >= 100f;
	}

	public static void ResetAchievements()
	{
		achievements.Clear();
	}

	public static void ShowAchievements()
	{
		achievementsShown = true;
	}

	// The local player is the only player there is, so his own scores on the board are his "friends'" scores.
	public static void LoadFriendsScores(string board)
	{
		// Loading finishes within this call, so the scores are ready at once, while Game Center
		// fetches them over the network.
		friendsScores = new List<KeyValuePair<string, int>>();
		friendsScoresError = !authenticated;
		List<KeyValuePair<string, int>> list;
		if (authenticated && boards.TryGetValue(board, out list))
			friendsScores.AddRange(list);
		friendsScores.Sort((a, b) => b.Value.CompareTo(a.Value));
		friendsScoresLoaded = true;
	}

	public static bool AreFriendsScoresLoaded()
	{
		return friendsScoresLoaded;
	}

	public static bool HasFriendsScoresError()
	{
		return friendsScoresError;
	}

	public static int GetNumFriendsScores()
	{
		return friendsScores.Count;
	}

	public static string GetFriendName(int index)
	{
		return friendsScores[index].Key;
	}

	public static string GetFriendScore(int index)
	{
		return friendsScores[index].Value.ToString();
	}

	public static void DoneWithFriendsScores()
	{
		friendsScores = new List<KeyValuePair<string, int>>();
		friendsScoresLoaded = false;
		friendsScoresError = false;
	}

	// ---- For the host, not part of the plug-in: set when the game asks to show the achievements screen. ----
	public static bool achievementsShown;

	// For the host, not part of the plug-in: a new run of the program starts from nothing.
	public static void Reset()
	{
		authenticated = false; boards.Clear(); achievements.Clear(); friendsScores.Clear(); friendsScoresLoaded = false; friendsScoresError = false; achievementsShown = false;
	}
}
