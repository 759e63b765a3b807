// Stand-in for Google Play Games sign-in (GooglePlayGames), a sign-in service that is not rebuilt
// here: a local user who signs in at once, and scores and achievement progress kept in memory,
// each report answered through its callback. Its views print what it holds. Only a test's own
// call sets Offline, and then achievement reports answer that they failed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		private class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
		}

		private readonly Dictionary<string, Achievement> _achievements = new Dictionary<string, Achievement>();
		private readonly Dictionary<string, long> _scores = new Dictionary<string, long>();

		public static PlayGamesPlatform Instance { get; private set; }

		public static bool Offline;

		/// <summary>
		/// Makes a new platform Social's active one.
		/// </summary>
		public static PlayGamesPlatform Activate()
		{
			Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public bool authenticated { get; private set; }

		public ILocalUser localUser
		{
			get { return this; }
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Console.WriteLine("[Play Games] signed in");
			callback(true);
		}

		public void SignOut()
		{
			authenticated = false;
			Console.WriteLine("[Play Games] signed out");
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("[Play Games] achievements: " + string.Join(", ", _achievements.Values.Select(a => a.id + " " + a.percentCompleted + "%")));
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[Play Games] leaderboards: " + string.Join(", ", _scores.Select(s => s.Key + " " + s.Value)));
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(_achievements.Values.ToArray());
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			_scores[board] = Math.Max(score, _scores.GetValueOrDefault(board));
			Console.WriteLine("[Play Games] score " + score + " on " + board);
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (Offline)
			{
				callback(false);
				return;
			}
			_achievements[achievementID] = new Achievement { id = achievementID, percentCompleted = progress };
			Console.WriteLine("[Play Games] achievement " + achievementID + " at " + progress + "%");
			callback(true);
		}
	}
}
