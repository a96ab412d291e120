// Stand-in for the Google Play Services plug-in (GooglePlayConnection, GooglePlayManager) and the Android native utility: signing in succeeds; what they are handed is kept and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnection
{
	public static readonly GooglePlayConnection Instance = new GooglePlayConnection();
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
	public static bool IsDestroyed = false;
	public static Action ActionPlayerConnected = delegate { };
	public static Action ActionPlayerDisconnected = delegate { };

	static GooglePlayConnection()
	{
		Engine.Resetting += () => {
			state = GPConnectionState.STATE_DISCONNECTED;
			ActionPlayerConnected = delegate { };
			ActionPlayerDisconnected = delegate { };
		};
	}

	public void connect()
	{
		if(state == GPConnectionState.STATE_CONNECTED) return;
		// Connecting goes straight to the connected state and raises ActionPlayerConnected within
		// this call, with no sign-in flow and no connecting state in between.
		state = GPConnectionState.STATE_CONNECTED;
		Debug.Log("GooglePlay: player connected");
		ActionPlayerConnected();
	}
}

public class GooglePlayManager
{
	public static readonly GooglePlayManager Instance = new GooglePlayManager();
	public readonly List<KeyValuePair<string, long>> SubmittedScores = new List<KeyValuePair<string, long>>();
	public readonly List<string> UnlockedAchievements = new List<string>();
	public readonly List<string> ShownLeaderboards = new List<string>();
	public int AchievementsShown;

	static GooglePlayManager()
	{
		Engine.Resetting += () => {
			Instance.SubmittedScores.Clear();
			Instance.UnlockedAchievements.Clear();
			Instance.ShownLeaderboards.Clear();
			Instance.AchievementsShown = 0;
		};
	}

	public void SubmitScore(string leaderboardName, long score)
	{
		// Every call is recorded as given, lower scores too; nothing is sent to Google Play.
		SubmittedScores.Add(new KeyValuePair<string, long>(leaderboardName, score));
		Debug.Log("GooglePlay: score " + score + " submitted to " + leaderboardName);
	}

	public void ShowLeaderBoard(string leaderboardName)
	{
		ShownLeaderboards.Add(leaderboardName);
		Debug.Log("GooglePlay: showing leaderboard " + leaderboardName);
	}

	public void ShowAchievementsUI()
	{
		AchievementsShown++;
		Debug.Log("GooglePlay: showing achievements");
	}

	public void UnlockAchievement(string achievementName)
	{
		UnlockedAchievements.Add(achievementName);
		Debug.Log("GooglePlay: achievement unlocked " + achievementName);
	}
}

public static class AndroidNativeUtility
{
	public static readonly List<string> OpenedPages = new List<string>();

	static AndroidNativeUtility()
	{
		Engine.Resetting += () => OpenedPages.Clear();
	}

	public static void OpenAppRatingPage(string url)
	{
		OpenedPages.Add(url);
		Debug.Log("Android: open rating page " + url);
	}
}
