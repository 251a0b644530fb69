/*
 * Wraps a Google Play connection plugin for sign-in, achievements and a single "dungeon"
 * leaderboard. GetScores hands OnScoresLoaded to the plugin as its callback. That callback
 * replaces the cached score list and raises UpdateScoresDisaplay. After that, GetScore and
 * GetMyScore search the cache by rank or by the connected player's id, and return null when
 * nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CGameCenter
{
	const string leaderboardId = "dungeon";

	public static event System.Action UpdateScoresDisaplay;

	static List<CGameCenterScore> scores = new List<CGameCenterScore>();

	static GooglePlayConnection connection
	{
		get { return SA_Singleton<GooglePlayConnection>.instance; }
	}

	// sign in
	public static void Init()
	{
		// An existing connection is kept, so calling Init again does not reconnect.
		if (isOnline()) return;

		connection.connect();
	}

	public static bool isOnline()
	{
		return connection.isConnected;
	}

	public static void UnlockAchievement(enumAchievement achievement)
	{
		// The enum member's name serves as the achievement id.
		connection.UnlockAchievement(achievement.ToString());
	}

	// steps (Android) or percent (iOS)
	public static void IncreaseAchievement(enumAchievement achievement, float amount)
	{
		connection.IncrementAchievement(achievement.ToString(), amount);
	}

	public static void SummitScore(int score)
	{
		connection.SubmitScore(leaderboardId, score);
	}

	public static void ShowLeaderboard()
	{
		connection.ShowLeaderboard(leaderboardId);
	}

	public static void ShowAchievement()
	{
		connection.ShowAchievements();
	}

	// UpdateScoresDisaplay is raised when the scores are loaded
	public static void GetScores(int count, enumGameCenterLeaderboardTimeSpan timeSpan, enumGameCenterLeaderboardCollectionType collection)
	{
		// Only the time span is passed on, as a bool: week gives true and allTime gives false.
		connection.LoadScores(leaderboardId, count, timeSpan == enumGameCenterLeaderboardTimeSpan.week, OnScoresLoaded);
	}

	static void OnScoresLoaded(GooglePlayScore[] loaded)
	{
		// Each load replaces the whole cache, so ranks from an earlier load disappear.
		scores.Clear();
		foreach (GooglePlayScore s in loaded)
		{
			CGameCenterScore score = new CGameCenterScore();
			score.playerId = s.playerId;
			score.score = s.score;
			score.rank = s.rank;
			scores.Add(score);
		}

		Debug.Log("Scores loaded : " + scores.Count);
		if (UpdateScoresDisaplay != null) UpdateScoresDisaplay();
	}

	// null past the last
	public static CGameCenterScore GetScore(int rank)
	{
		foreach (CGameCenterScore s in scores)
		{
			// The first score with exactly this rank is returned.
			if (s.rank == rank)
				return s;
		}
		return null;
	}

	public static string GetPlayerNameByID(string playerId)
	{
		return connection.GetPlayerName(playerId);
	}

	public static CGameCenterScore GetMyScore()
	{
		string myId = connection.playerId;
		foreach (CGameCenterScore s in scores)
		{
			if (s.playerId == myId)
				return s;
		}
		return null;
	}
}
