// Stand-in for the native Facebook plug-in: connect, wall posts and the friend list.
// Plain and in memory: Connect connects a local user at once, who is friend 0; wall posts are kept.
using System;
using System.Collections.Generic;

public class FacebookUserInfo
{
	public string fbId;
	public string name;
}

public static class Facebook
{
	static bool connected;
	static bool postedToWall;
	static FacebookUserInfo localUser;
	static readonly List<FacebookUserInfo> friends = new List<FacebookUserInfo>();

	// ---- For the host, not part of the plug-in: every wall post made, as the JSON the game sent. ----
	public static List<string> wallPosts = new List<string>();

	// The bool asks for publishing rights on the device; the local user grants everything.
	public static void Connect(bool extendedPermissions)
	{
		localUser = new FacebookUserInfo();
		localUser.fbId = "100000000000001";
		localUser.name = string.IsNullOrEmpty(Environment.UserName) ? "Player" : Environment.UserName;
		connected = true;
		RequestFriendData();
	}

	public static void Disconnect()
	{
		connected = false;
		friends.Clear();
	}

	public static bool IsConnected()
	{
		return connected;
	}

	public static bool IsConnecting()
	{
		// Always false here because Connect finishes within the call, unlike the device login,
		// which completes later.
		return false;
	}

	public static void PostToWall(string json)
	{
		if (!connected)
			return;
		wallPosts.Add(json);
		postedToWall = true;
	}

	public static bool HasPostedToWall()
	{
		return postedToWall;
	}

	// The friend list is the local user alone: friend 0 is the player's own id.
	public static void RequestFriendData()
	{
		friends.Clear();
		if (connected)
			friends.Add(localUser);
	}

	public static bool IsRequestingFriendData()
	{
		return false;
	}

	public static int GetNumFriends()
	{
		return friends.Count;
	}

	public static FacebookUserInfo GetFriendData(int index)
	{
		return friends[index];
	}

	public static Dictionary<string, string> MakeFriendIDToNameDict()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		foreach (FacebookUserInfo friend in friends)
			dict[friend.fbId] = friend.name;
		return dict;
	}

	// For the host, not part of the plug-in: a new run of the program starts from nothing.
	public static void Reset()
	{
		connected = false; postedToWall = false; localUser = null; friends.Clear(); wallPosts.Clear();
	}
}
