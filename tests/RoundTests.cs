/*
 * Follows a round from the boot screen to game over through the printed output. Booting signs in,
 * shows the boot ad and then the main menu. A play button runs the door animation into a round,
 * and a second tap while loading is refused. The cube counter, the goal at ten cubes and the level
 * change are checked. At game over, the best score of each mode is kept and reported.
 */
using Xunit;

public class RoundTests : GameTest
{
	[Fact]
	public void BootSignsInShowsTheBootAdThenTheMainMenu()
	{
		string output = Play("wait 6", "screen");

		Assert.Contains("[Play Games] signed in", output);
		Assert.Contains("[Chartboost] interstitial ad at Boot", output);
		Assert.Contains("PlayNormal [PlayNormal]", output);
		Assert.Contains("PlayInsane [PlayInsane]", output);
		Assert.DoesNotContain("SplashBackground", output);
	}

	[Fact]
	public void PlayStartsARoundThroughTheDoorsAndRefusesASecondLoad()
	{
		// The second tap of PlayNormal comes while the first load is still running, which gives
		// the loading warning.
		string output = Play("wait 6", "tap PlayNormal", "tap PlayNormal", "wait 0.7", "screen");

		Assert.Contains("WARNING: there is already a level loading in process!", output);
		Assert.Contains("[Speaker] Door", output);
		// At 0.7 seconds the left door is at x -360. By 2.2 seconds it is at -800 and the round
		// has replaced the menu.
		Assert.Contains("LeftBlock [Block], x -360", output);

		output = Play("wait 1.5", "screen");

		Assert.Contains("[Speaker] Door", output);
		Assert.Contains("LeftBlock [Block], x -800", output);
		Assert.Contains("CubeCounter \"0\"", output);
		Assert.DoesNotContain("PlayNormal", output);
	}

	[Fact]
	public void TheCounterFollowsTheCubesAndEachGoalRaisesTheLevel()
	{
		StartRound("PlayNormal");

		string output = Play(Cubes(9));
		output += Play("screen");
		Assert.DoesNotContain("[Speaker] DottedLine", output);
		// The "\n" shows that nothing follows the count after nine cubes. After the tenth cube a
		// colour is printed on the same line.
		Assert.Contains("CubeCounter \"9\"\n", output);

		// The tenth cube reaches the goal and plays DottedLine. The background is still white at
		// 0.4 seconds and has changed by 1.6 seconds. CurrentLevel is then 1.
		output = Play("cube", "wait 0.4", "screen");
		Assert.Contains("[Speaker] DottedLine", output);
		Assert.Contains("CubeCounter \"10\" RGBA(0.100, 0.300, 0.600, 1.000)", output);
		Assert.Contains("DottedLine \"- - - - - - - -\" RGBA(0.100, 0.300, 0.600, 1.000)", output);
		Assert.Contains("background RGBA(1.000, 1.000, 1.000, 1.000)", output);

		Assert.Contains("background RGBA(0.850, 0.930, 1.000, 1.000)", Play("wait 1.2", "screen"));
		Assert.Equal(1, GameManager.Instance.CurrentLevel);
	}

	[Fact]
	public void GameOverKeepsTheBestScoreOfEachMode()
	{
		StartRound("PlayNormal");
		string output = Play(Cubes(3));
		// The cube after the miss does not count, so the score stays 3.
		output += Play("miss", "cube", "wait 2", "screen");
		Assert.Contains("[Play Games] score 3 on leaderboard_normal", output);
		Assert.Contains("Score \"3\"", output);
		Assert.Contains("BestScoreDescription \"new best\"", output);
		Assert.Contains("PlayNormal [PlayNormal]", output);

		Play("tap PlayNormal", "wait 2.5");
		// Takes the text between the quotes after CubeCounter, which shows that a new round starts
		// again from 0.
		Assert.Equal("0", Play("screen").Split("CubeCounter \"")[1].Split('"')[0]);
		Play(Cubes(3));
		output = Play("miss", "wait 2", "screen");
		// Scoring 3 again only equals the best, so nothing is reported and the text reads "best",
		// not "new best".
		Assert.DoesNotContain("[Play Games] score", output);
		Assert.Contains("BestScoreDescription \"best\"", output);

		Play("tap PlayInsane", "wait 2.5", "cube", "cube");
		Assert.Contains("[Play Games] score 2 on leaderboard_insane", Play("miss"));
		// The modes keep their bests under separate keys. The Normal best of 3 is stored as
		// BestScoreEasy and the Insane best of 2 as BestScore.
		Assert.Equal(3, DataLoader.Instance.GetInt("BestScoreEasy", 0));
		Assert.Equal(2, DataLoader.Instance.GetInt("BestScore", 0));
	}
}
