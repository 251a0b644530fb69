// Stand-in for Stan's Assets' Google Play services (GooglePlayConnection, GooglePlayManager): a local player signs in; scores and achievements are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayScore
{
	public string playerId;
	public long score;
	public int rank;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public bool isConnected;
	public string playerId = "local_player";
	const string playerName = "Player";

	// every score submitted: leaderboard, player, score, time
	List<Tuple<string, string, long, DateTime>> submitted = new List<Tuple<string, string, long, DateTime>>();
	public Dictionary<string, float> achievementProgress = new Dictionary<string, float>();
	public List<string> unlockedAchievements = new List<string>();

	public void connect()
	{
		isConnected = true;
		Debug.Log("Google Play: signed in as " + playerName);
	}

	public void disconnect()
	{
		isConnected = false;
		Debug.Log("Google Play: signed out");
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		if (!Online("submit score"))
			return;
		submitted.Add(Tuple.Create(leaderboardId, playerId, score, DateTime.UtcNow));
		Debug.Log("Google Play: score " + score + " to " + leaderboardId);
	}

	// best score of each player, highest first, rank 1..count; weekly: submitted in the last 7 days; answered on the next frame.
	public void LoadScores(string leaderboardId, int count, bool weekly, Action<GooglePlayScore[]> onLoaded)
	{
		Dictionary<string, long> best = new Dictionary<string, long>();
		Debug.Log("Google Play: load " + (weekly ? "weekly" : "all-time") + " scores of " + leaderboardId);
		if (Online("load scores"))
		{
			foreach (Tuple<string, string, long, DateTime> s in submitted)
			{
				long b;
				if (s.Item1 != leaderboardId || (weekly && s.Item4 < DateTime.UtcNow.AddDays(-7)))
					continue;
				if (!best.TryGetValue(s.Item2, out b) || s.Item3 > b)
					best[s.Item2] = s.Item3;
			}
		}
		List<GooglePlayScore> list = new List<GooglePlayScore>();
		foreach (KeyValuePair<string, long> p in best)
			list.Add(new GooglePlayScore { playerId = p.Key, score = p.Value });
		list.Sort((a, b) => b.score.CompareTo(a.score));
		if (list.Count > count)
			list.RemoveRange(count, list.Count - count);
		for (int i = 0; i < list.Count; i++)
			list[i].rank = i + 1;
		GooglePlayScore[] scores = list.ToArray();
		new GameObject("GooglePlayScores").AddComponent<Answer>().answer = () => onLoaded(scores);
	}

	// the service answers on a later frame, never inside the call
	class Answer : MonoBehaviour
	{
		public Action answer;

		void Update()
		{
			Destroy(gameObject);
			answer();
		}
	}

	public string GetPlayerName(string id)
	{
		return id == playerId ? playerName : id;
	}

	public void UnlockAchievement(string id)
	{
		if (!Online("unlock achievement") || unlockedAchievements.Contains(id))
			return;
		unlockedAchievements.Add(id);
		Debug.Log("Google Play: achievement unlocked " + id);
	}

	// steps (Android) or percent (iOS), added to the progress
	public void IncrementAchievement(string id, float amount)
	{
		if (!Online("increment achievement"))
			return;
		float p;
		achievementProgress.TryGetValue(id, out p);
		achievementProgress[id] = p + amount;
		Debug.Log("Google Play: achievement " + id + " at " + (p + amount));
	}

	public void ShowLeaderboard(string leaderboardId)
	{
		Debug.Log("Google Play: show leaderboard " + leaderboardId);
	}

	public void ShowAchievements()
	{
		Debug.Log("Google Play: show achievements");
	}

	bool Online(string what)
	{
		if (!isConnected)
			Debug.LogWarning("Google Play: not signed in, cannot " + what);
		return isConnected;
	}
}
