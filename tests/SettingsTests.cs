/*
 * These tests drive the game with scripted steps through Play, which returns the logged output,
 * and check that the sound, Play Games and auto-record choices made in Settings are kept across
 * Restart.
 */
using Xunit;

public class SettingsTests : GameTest
{
	[Fact]
	public void SoundOffIsKeptAcrossARestart()
	{
		string output = Play("wait 6", "tap Settings", "wait 1", "tap Sound", "screen");
		Assert.Contains("Sound [SoundOff]", output);
		// With sound off, tapping Share logs no speaker output.
		Assert.DoesNotContain("[Speaker]", Play("tap Share"));

		Restart();
		// Sound stays muted after Restart, even through starting a game.
		Assert.DoesNotContain("[Speaker]", Play("wait 6", "tap PlayNormal", "wait 3"));

		// Turning Sound back on after a lost round makes the tap itself log the click.
		Play("tap PlayNormal", "wait 2.5", "miss", "wait 3", "tap Settings", "wait 1");
		Assert.Contains("[Speaker] ButtonClick", Play("tap Sound"));
	}

	[Fact]
	public void ThePlayGamesChoiceIsStoredAndHonouredByTheSplash()
	{
		SignOutInSettings();
		Restart();
		// Once signed out, the splash must not sign in by itself.
		Assert.DoesNotContain("[Play Games] signed in", Play("wait 6"));

		Assert.Contains("[Play Games] signed in", Play("tap Settings", "wait 1", "tap PlayGames"));
		Restart();
		Assert.Contains("[Play Games] signed in", Play("wait 6"));
	}

	[Fact]
	public void TheLeaderboardButtonSignsInFirstThenShowsTheView()
	{
		SignOutInSettings();

		string output = Play("tap Leaderboard");
		Assert.Contains("[Play Games] signed in", output);
		Assert.DoesNotContain("[Play Games] leaderboards", output);
		Assert.Contains("[Play Games] leaderboards", Play("tap Leaderboard"));
	}

	[Fact]
	public void TheStoredAutoRecordChoiceIsRestoredWithItsPanelHidden()
	{
		Play("wait 6");
		// The choice is stored directly, and after Restart the value survives while no AutoRecord
		// panel is on screen.
		DataLoader.Instance.SetBool("AutoRecord", true);
		Restart();

		Assert.DoesNotContain("AutoRecord", Play("wait 6", "screen"));
		Assert.True(DataLoader.Instance.GetBool("AutoRecord", false));
	}
}
