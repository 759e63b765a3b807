/*
 * Reads every level element of the Levels XML resource, in document order, into a list, so a
 * level's index is its difficulty level. The getters index that list and throw for any index
 * outside 0 to LevelCount - 1. Each construction reads the resource again: GameManager and the
 * performance bar in Scenes each build their own. A goal is a running total for the round, not a
 * count per level, since GameManager compares its whole cube count with it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// The difficulty levels read from the Levels resource: the total cubes to each level's goal, its
/// achievement and its colors.
/// </summary>
public class LevelConfigurator
{
	private class LevelData
	{
		public int totalCubesToGoal;
		public string achievementName;
		public Color scoreColor;
		public Color lineColor;
		public Color backgroundColor;
	}

	private List<LevelData> _levels = new List<LevelData>();

	public LevelConfigurator()
	{
		TextAsset levelDataSource = Resources.Load("Levels", typeof(TextAsset)) as TextAsset;

		XmlDocument levelDataDocument = new XmlDocument();
		levelDataDocument.LoadXml(levelDataSource.text);

		foreach (XmlNode levelNode in levelDataDocument.GetElementsByTagName("level"))
		{
			LevelData level = new LevelData();
			// A level without one of these attributes makes Attributes[...] null, and the read
			// throws.
			level.totalCubesToGoal = int.Parse(levelNode.Attributes["goal"].Value);
			level.achievementName  = levelNode.Attributes["achievement"].Value;
			level.scoreColor       = ParseColor(levelNode.Attributes["score"].Value);
			level.lineColor        = ParseColor(levelNode.Attributes["line"].Value);
			level.backgroundColor  = ParseColor(levelNode.Attributes["background"].Value);

			_levels.Add(level);
		}
	}

	public int LevelCount
	{
		get { return _levels.Count; }
	}

	public int GetTotalCubesToLevelGoal(int difficultyLevel)
	{
		return _levels[difficultyLevel].totalCubesToGoal;
	}

	public string GetAchievementName(int difficultyLevel)
	{
		return _levels[difficultyLevel].achievementName;
	}

	public Sprite GetAchievementIcon(int difficultyLevel)
	{
		// The sprite name is built on every call, for example "Achievement" plus "Gold" gives
		// "AchievementGold". The as cast gives null when no such sprite is found.
		return Resources.Load("Achievement" + _levels[difficultyLevel].achievementName, typeof(Sprite)) as Sprite;
	}

	public Color GetScoreColorForDifficultyLevel(int difficultyLevel)
	{
		return _levels[difficultyLevel].scoreColor;
	}

	public Color GetLineColorForDifficultyLevel(int difficultyLevel)
	{
		return _levels[difficultyLevel].lineColor;
	}

	public Color GetBackgroundColorForDifficultyLevel(int difficultyLevel)
	{
		return _levels[difficultyLevel].backgroundColor;
	}

	/// <summary>
	/// Reads "r g b", each from 0 to 1.
	/// </summary>
	private static Color ParseColor(string rgb)
	{
		// Splits on single spaces, so "0.2  0.4 1" with two spaces yields an empty part and
		// float.Parse throws. Fewer than three parts throws too. The three-value Color takes an
		// alpha of 1, so "0.2 0.4 1" gives (0.2, 0.4, 1, 1).
		string[] channels = rgb.Split(' ');
		return new Color(float.Parse(channels[0], CultureInfo.InvariantCulture),
		                 float.Parse(channels[1], CultureInfo.InvariantCulture),
		                 float.Parse(channels[2], CultureInfo.InvariantCulture));
	}
}
