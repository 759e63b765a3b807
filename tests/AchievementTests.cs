using System.IO;
using Xunit;

/// <summary>
/// Drives the game with text commands through GameTest and checks what it printed, the flags in
/// DataLoader and the decrypted achievement file. Ending an Insane round after ten cubes reaches
/// the Rookie achievement. Its popup and report come only the first time. A report that is not
/// sent, because the player signed out or Play Games is offline, is saved with synced "False". It
/// is sent after the next start and sign-in. The tests also cover recovery when the saved file is
/// damaged.
/// </summary>
public class AchievementTests : GameTest
{
	[Fact]
	public void InsaneGameOverUnlocksAReachedAchievementOnce()
	{
		StartRound("PlayInsane");
		Play(Cubes(10));
		// The miss after ten cubes ends the round. The popup covers the main menu, so PlayInsane
		// is not on screen until the popup is tapped away.
		string output = Play("miss", "wait 2", "screen");

		Assert.Contains("[Speaker] AchievementPopup", output);
		Assert.Contains("[Play Games] achievement achievement_rookie at 100%", output);
		Assert.Contains("Text \"Rookie unlocked! TAP to CONTINUE\"", output);
		Assert.Contains("Icon [AchievementRookie]", output);
		Assert.Contains("Limit3 \"120\"", output);
		Assert.DoesNotContain("PlayInsane", output);
		// The unlock is also kept in DataLoader under Achievement_0, apart from the achievement
		// file.
		Assert.True(DataLoader.Instance.GetBool("Achievement_0", false));

		output = Play("tap AchievementPopup", "wait 2", "screen");
		Assert.Contains("AchievementText \"rookie\"", output);
		Assert.Contains("PlayInsane [PlayInsane]", output);
		Assert.DoesNotContain("unlocked!", output);

		Play("tap PlayInsane", "wait 2.5");
		Play(Cubes(10));
		// The same score in a second round brings neither the popup sound nor the popup. The menu
		// shows straight away, so an achievement unlocks only once.
		output = Play("miss", "wait 3", "screen");
		Assert.DoesNotContain("[Speaker] AchievementPopup", output);
		Assert.Contains("PlayInsane [PlayInsane]", output);
	}

	[Fact]
	public void AchievementReachedSignedOutIsReportedAfterTheNextSignIn()
	{
		UnlockSignedOut();
		// Restart starts the game again on the same data folder. The unsent entry is therefore
		// read back from the file rather than from memory.
		Restart();

		Assert.Contains("[Play Games] achievement achievement_rookie at 100%", Play("wait 6", "tap Leaderboard"));
	}

	[Fact]
	public void AFailedAchievementReportIsSentAgainAfterTheNextSignIn()
	{
		GooglePlayGames.PlayGamesPlatform.Offline = true;
		StartRound("PlayInsane");
		Play(Cubes(10));
		Play("miss", "wait 2");
		Assert.Contains("id = \"ROOKIE\" progress = \"100\" synced = \"False\"", Encryptor.Decrypt(File.ReadAllText(AchievementFile)));

		GooglePlayGames.PlayGamesPlatform.Offline = false;
		Restart();
		Assert.Contains("[Play Games] achievement achievement_rookie at 100%", Play("wait 6"));
	}

	[Fact]
	public void ACorruptAchievementFileFallsBackToItsBackup()
	{
		UnlockSignedOut();
		string saved = File.ReadAllText(AchievementFile);
		// The replaced text cannot be decrypted, so loading has to fall back to the backup.
		File.WriteAllText(AchievementFile, "not the saved data");
		Restart();

		string output = Play("wait 6", "tap Leaderboard");
		Assert.Contains("File corrupted, trying to load backup.", output);
		Assert.Contains("[Play Games] achievement achievement_rookie at 100%", output);
		// After recovery the file differs from what was saved, yet it still holds the ROOKIE
		// entry.
		Assert.NotEqual(saved, File.ReadAllText(AchievementFile));
		Assert.Contains("ROOKIE", Encryptor.Decrypt(File.ReadAllText(AchievementFile)));
	}

	private void UnlockSignedOut()
	{
		SignOutInSettings();
		Play("tap PlayInsane", "wait 2.5");
		Play(Cubes(10));
		// While signed out, the unlock is only written to the file. No report reaches Play Games.
		Assert.DoesNotContain("[Play Games] achievement", Play("miss", "wait 2"));
		Assert.Contains("id = \"ROOKIE\" progress = \"100\" synced = \"False\"", Encryptor.Decrypt(File.ReadAllText(AchievementFile)));
	}
}
