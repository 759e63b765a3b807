/// <summary>
/// Static bridge from game events to the social platform. An achievement unlock is stored locally
/// under a per-level key and then reported at full progress; a highscore goes to one of two
/// leaderboards chosen by game mode.
/// </summary>
public class SocialPlatformProxy
{
	#region Achievements

	public static bool DidUnlockAchievementForDifficultyLevel(int difficultyLevel)
	{
		return (DataLoader.Instance.GetBool("Achievement_" + difficultyLevel, false));
	}

	public static void UnlockAchievementForDifficultyLevel(int difficultyLevel)
	{
		DataLoader.Instance.SetBool("Achievement_" + difficultyLevel, true);
		
		// The configurator's name is upper-cased and used as the platform achievement id.
		string achievementName = GameManager.Instance.Configurator.GetAchievementName(difficultyLevel).ToUpper();
		
		SocialPlatform.Instance.ReportAchievementProgress(achievementName, 100f);
	}

	#endregion
	
	#region Leaderboard
	
	public static void ReportNewHighscore(int highscore)
	{
		// Insane mode reports to its own board; every other mode shares the normal one.
		SocialPlatform.Instance.ReportLeaderboardScore(highscore, (GameManager.CurrentGameMode == GameManager.GameMode.Insane)? "CUBEBOARDINSANE" : "CUBEBOARDNORMAL");
	}
		
	#endregion
}
