// Stand-in for the Unity engine: Social (one local user that signs in; scores and achievement progress kept in memory)
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		long value { get; }
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class User : ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
		}

		sealed class Score : IScore
		{
			public string leaderboardID { get; set; }
			public long value { get; set; }
		}

		static User user = new User();
		static readonly List<Score> scores = new List<Score>();
		static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static ILocalUser localUser { get { return user; } }

		public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			callback(scores.Where(s => s.leaderboardID == leaderboardID).ToArray<IScore>());
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores.Add(new Score { leaderboardID = board, value = score });
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Social.progress[achievementID] = progress;
			callback(true);
		}

		public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }
		public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }

		internal static void Clear()
		{
			user = new User();
			scores.Clear();
			progress.Clear();
		}
	}
}
