using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game anew, through the example's scenes,
/// with a data folder of its own, the billing stand-in answering unpaid and Play Games online.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly string _dataPath = Directory.CreateTempSubdirectory().FullName;

	protected GameTest()
	{
		BillingClient.PaysPurchases = false;
		BillingClient.OwnedProducts.Clear();
		GooglePlayGames.PlayGamesPlatform.Offline = false;
		Restart();
	}

	protected string AchievementFile
	{
		get { return _dataPath + "/AchievementData.xml"; }
	}

	protected void Restart()
	{
		Example.Start(_dataPath);
	}

	/// <summary>
	/// Plays the commands as the start does and returns what the game printed.
	/// </summary>
	protected static string Play(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string command in commands)
				Example.Run(command);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static string[] Cubes(int count)
	{
		return Enumerable.Repeat("cube", count).ToArray();
	}

	/// <summary>
	/// From a new start to the first frames of a round in that mode.
	/// </summary>
	protected static void StartRound(string playButton)
	{
		Play("wait 6", "tap " + playButton, "wait 2.5");
	}

	protected static void SignOutInSettings()
	{
		Assert.Contains("[Play Games] signed out", Play("wait 6", "tap Settings", "wait 1", "tap PlayGames"));
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(_dataPath, true);
	}
}
