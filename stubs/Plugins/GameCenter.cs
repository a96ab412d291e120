// Stand-in for the iOS native plug-in (GameCenterManager, GK_* results, SA.Common.Models.Result, ISN_Logger, IOSNativePopUpManager, IOSNativeUtility): sign-in succeeds; what they are handed is kept and logged. Reported scores are kept in the save folder across launches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SA.Common.Models;
using UnityEngine;

namespace SA.Common.Models
{
	public class Error
	{
		public Error(int code, string message) { Code = code; Message = message; }

		public int Code { get; private set; }
		public string Message { get; private set; }
	}

	public class Result
	{
		public Result() { }
		public Result(Error error) { Error = error; }

		public Error Error { get; private set; }
		public bool IsSucceeded { get { return Error == null; } }
	}
}

public enum GK_TimeSpan { TODAY, WEEK, ALL_TIME }

public enum GK_CollectionType { GLOBAL, FRIENDS }

public class GK_Player
{
	public string Id = "G:0000000001";
	public string Alias = "Player";
}

public class GK_Score
{
	public long LongScore;
	/// <summary>
	/// Every score has rank 1 in this stub, whatever its value, unlike Game Center, which ranks it
	/// among other players.
	/// </summary>
	public int Rank = 1;
	public string LeaderboardId;
	public double DecimalFloat_2 { get { return LongScore / 100.0; } }
}

public class GK_Leaderboard
{
	readonly GK_Score _score;

	public GK_Leaderboard(GK_Score score) { _score = score; }

	/// <summary>
	/// The time span and collection are ignored here; the same stored score is returned for today,
	/// week, all time, global and friends.
	/// </summary>
	public GK_Score GetCurrentPlayerScore(GK_TimeSpan timeSpan, GK_CollectionType collection) { return _score; }
}

public class GK_LeaderboardResult : Result
{
	public GK_LeaderboardResult(GK_Leaderboard leaderboard) { Leaderboard = leaderboard; }

	public GK_Leaderboard Leaderboard { get; private set; }
}

public class GK_AchievementTemplate
{
	public string Id;
	public float Progress;
}

public class GK_AchievementProgressResult : Result
{
	public GK_AchievementTemplate Achievement;
}

public class GK_PlayerSignatureResult : Result
{
	public string PublicKeyUrl, Signature, Salt, Timestamp;
}

public class GK_LeaderBoardInfo
{
	public string Title, Description, Identifier;
}

public class GK_LeaderboardSet
{
	public string Title, Identifier, GroupIdentifier;
	public readonly List<GK_LeaderBoardInfo> BoardsInfo = new List<GK_LeaderBoardInfo>();
	public Action<ISN_LoadSetLeaderboardsInfoResult> OnLoaderboardsInfoLoaded = delegate { };

	public void LoadLeaderBoardsInfo() { OnLoaderboardsInfoLoaded(new ISN_LoadSetLeaderboardsInfoResult { LeaderBoardsSet = this }); }
}

public class ISN_LoadSetLeaderboardsInfoResult : Result
{
	public GK_LeaderboardSet LeaderBoardsSet;
}

public static class GameCenterManager
{
	public static Action<GK_AchievementProgressResult> OnAchievementsProgress;
	public static Action<Result> OnAchievementsReset, OnAchievementsLoaded, OnAuthFinished, OnLeaderboardSetsInfoLoaded;
	public static Action<GK_LeaderboardResult> OnScoreSubmitted, OnLeadrboardInfoLoaded;
	public static Action<GK_PlayerSignatureResult> OnPlayerSignatureRetrieveResult;
	public static readonly List<GK_AchievementTemplate> Achievements = new List<GK_AchievementTemplate>();
	public static readonly List<GK_LeaderboardSet> LeaderboardSets = new List<GK_LeaderboardSet>();
	public static readonly Dictionary<string, long> ReportedScores = new Dictionary<string, long>();
	public static readonly GK_Player Player = new GK_Player();
	public static int LeaderboardsShown;
	static bool _scoresLoaded;

	static string ScoreFile { get { return Path.Combine(Application.persistentDataPath, "GameCenterScores.txt"); } }

	static GameCenterManager()
	{
		Engine.Resetting += () => {
			OnAchievementsProgress = null;
			OnAchievementsReset = OnAchievementsLoaded = OnAuthFinished = OnLeaderboardSetsInfoLoaded = null;
			OnScoreSubmitted = OnLeadrboardInfoLoaded = null;
			OnPlayerSignatureRetrieveResult = null;
			ReportedScores.Clear();
			_scoresLoaded = false;
			LeaderboardsShown = 0;
		};
	}

	public static void Init()
	{
		Debug.Log("GameCenter: player authenticated");
		// Sign-in always succeeds at once, and OnAuthFinished runs inside Init, with no Game
		// Center prompt and no failure result.
		if(OnAuthFinished != null) OnAuthFinished(new Result());
	}

	public static void ShowLeaderboards()
	{
		// Nothing is shown; the stub only counts calls.
		LeaderboardsShown++;
		Debug.Log("GameCenter: showing leaderboards");
	}

	/// <summary>Keeps the player's best score as the entry on the board and answers with that entry.</summary>
	public static void ReportScore(long score, string leaderboardId, long context = 0)
	{
		// No server is reached. The context argument is ignored, and OnScoreSubmitted is raised
		// before ReportScore returns.
		LoadScores();
		long _best;
		if(!ReportedScores.TryGetValue(leaderboardId, out _best) || score > _best) ReportedScores[leaderboardId] = score;
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(ScoreFile, ReportedScores.Select(pair => pair.Key + " " + pair.Value));
		Debug.Log("GameCenter: score " + score + " reported to " + leaderboardId);
		if(OnScoreSubmitted != null) OnScoreSubmitted(Entry(leaderboardId));
	}

	/// <summary>Answers with the best score reported to the board (0 if none).</summary>
	public static void LoadLeaderboardInfo(string leaderboardId)
	{
		if(OnLeadrboardInfoLoaded != null) OnLeadrboardInfoLoaded(Entry(leaderboardId));
	}

	static GK_LeaderboardResult Entry(string leaderboardId)
	{
		LoadScores();
		long _score;
		ReportedScores.TryGetValue(leaderboardId, out _score);
		return new GK_LeaderboardResult(new GK_Leaderboard(new GK_Score { LongScore = _score, LeaderboardId = leaderboardId }));
	}

	static void LoadScores()
	{
		if(_scoresLoaded) return;
		_scoresLoaded = true;
		if(!File.Exists(ScoreFile)) return;
		foreach(string _line in File.ReadAllLines(ScoreFile))
		{
			string[] _parts = _line.Split(' ');
			ReportedScores[_parts[0]] = long.Parse(_parts[1]);
		}
	}
}

public static class ISN_Logger
{
	public static void Log(object message, LogType logType = LogType.Log)
	{
		if(logType == LogType.Error || logType == LogType.Exception) Debug.LogError(message);
		else if(logType == LogType.Warning) Debug.LogWarning(message);
		else Debug.Log(message);
	}
}

public static class IOSNativePopUpManager
{
	public static readonly List<string> Messages = new List<string>();

	static IOSNativePopUpManager()
	{
		Engine.Resetting += () => Messages.Clear();
	}

	public static void showMessage(string title, string message)
	{
		// No popup appears; the text is only recorded and logged.
		Messages.Add(title + ": " + message);
		Debug.Log("iOS popup: " + title + ": " + message);
	}
}

public static class IOSNativeUtility
{
	public static int RatingPagesOpened;

	static IOSNativeUtility()
	{
		Engine.Resetting += () => RatingPagesOpened = 0;
	}

	public static void RedirectToAppStoreRatingPage()
	{
		RatingPagesOpened++;
		Debug.Log("iOS: open App Store rating page");
	}
}
