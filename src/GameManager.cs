using UnityEngine;

/// <summary>
/// Runs a round: counts the cubes that reach a portal of their own color, raises the difficulty
/// level at each goal and ends the round at the first cube that reaches another color.
/// </summary>
public class GameManager : SingletonBehavior<GameManager>
{
	public enum GameMode
	{
		Normal = 0,
		Insane = 1
	}

	public delegate void CubeToPortalColorMatched();
	public static event CubeToPortalColorMatched onCubeToPortalColorMatched;

	public delegate void DifficultyLevelChanged(int difficultyLevel);
	public static event DifficultyLevelChanged onDifficultyLevelChanged;

	/// <summary>
	/// Static, so the mode chosen in the menu is kept when the Game scene loads again.
	/// </summary>
	public static GameMode CurrentGameMode = GameMode.Normal;

	private LevelConfigurator _configurator;
	private int _cubeCount = 0;
	private int _currentLevel = 0;
	private bool _isPlaying = false;

	public LevelConfigurator Configurator
	{
		get { return _configurator; }
	}

	public int CubeCount
	{
		get { return _cubeCount; }
	}

	/// <summary>
	/// The number of level goals reached, at most LevelCount - 1.
	/// </summary>
	public int CurrentLevel
	{
		get { return _currentLevel; }
	}

	protected override void Awake()
	{
		base.Awake();
		_configurator = new LevelConfigurator();
	}

	void Start()
	{
		// The first load of the Game scene is the main menu; every later one is a round.
		if (LoaderManager.Instance.FirstBoot)
		{
			UIGame.Instance.ShowMainMenuUI();
			return;
		}

		UIGame.Instance.ShowGameUI();
		UIPaint.Instance.Reset();
		_isPlaying = true;
	}

	/// <summary>
	/// A cube reached a portal: of its own color it counts, of another color the round is over.
	/// </summary>
	public void CubeReachedPortal(bool colorMatched)
	{
		if (!_isPlaying)
			return;

		if (!colorMatched)
		{
			_isPlaying = false;
			UIGame.Instance.ShowGameOver();
			return;
		}

		_cubeCount++;
		if (onCubeToPortalColorMatched != null)
			onCubeToPortalColorMatched();

		if (_cubeCount >= _configurator.GetTotalCubesToLevelGoal(_currentLevel) && _currentLevel < _configurator.LevelCount - 1)
		{
			_currentLevel++;
			if (onDifficultyLevelChanged != null)
				onDifficultyLevelChanged(_currentLevel);

			UIGame.Instance.PlayFlashDottedLineAnimation();
		}
	}
}
