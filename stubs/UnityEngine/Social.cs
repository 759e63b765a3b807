// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): every call
// goes to the active platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Active starts as null here, so a call before it is set throws. Unity's Social.Active
		/// starts with a default platform.
		/// </summary>
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}
	}
}
