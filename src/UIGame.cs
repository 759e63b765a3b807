/*
 * Drives the menu, in-game and game-over screens by switching root panels, and reacts to
 * cube-count, difficulty and purchase events while enabled. Game over stores a per-mode best score
 * and hides the buttons. In Insane mode it then waits for the performance bar's fill animation,
 * which calls PerformanceBarCompleted; other modes call it at once. GameOverRoutine then brings
 * the buttons back with staggered scale-in tweens followed by a looping bounce. Achievement popups
 * pause the performance bar until HideAchievementPopup resumes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGame : SingletonBehavior<UIGame>
{
	[SerializeField] private GameObject _uiGame;
	[SerializeField] private GameObject _uiMain;
	[SerializeField] private GameObject _uiMainTop;
	[SerializeField] private GameObject _uiGameOverTop;
	[SerializeField] private GameObject _dottedLine;
	/// <summary>
	/// These are hidden at game over and bounce in a loop on the menu and after the game-over
	/// reveal.
	/// </summary>
	[SerializeField] private List<GameObject> _playButtons;
	/// <summary>
	/// Order matters: GameOverRoutine delays each button's scale-in by a further 0.2 s per index.
	/// </summary>
	[SerializeField] private GameObject[] _menuButtons;
    [SerializeField] private Button _rateButton;
    /// <summary>
    /// Its text is copied into the game-over score, so it must be current when ShowGameOver runs.
    /// </summary>
    [SerializeField] private Text _cubeCounter;
	[SerializeField] private GameObject _recPanel;
	[SerializeField] private GameObject _micPanel;
	[SerializeField] private UIPerformanceBar _performanceBar;
	[SerializeField] private Text _scoreText;
	[SerializeField] private Text _bestScoreText;
	[SerializeField] private Text _bestScoreDescriptionText;
	[SerializeField] private AchievementPopup _achievementPopup;
	[SerializeField] private GameObject _pleaseWait;
	[SerializeField] private GameObject _removeAdsButton;
	[SerializeField] private GameObject _autorecordPanel;
	[SerializeField] private Toggle _autoRecordToggle;
	[SerializeField] private Image _autoRecordDot;
	[SerializeField] private GameObject _shareReplayButton;
	[SerializeField] private AudioClip _dottedLineSFX;
	[SerializeField] private AudioClip _achievementPopupSFX;

    /// <summary>
    /// The performance bar polls this so that game over does not go on while the popup is still
    /// open.
    /// </summary>
    public bool IsAchievementPopupVisible
    {
        get { return _achievementPopup.gameObject.activeSelf; }
    }

	/// <summary>
	/// These subscriptions are paired with the removals in OnDisable, so a disabled UI gets no
	/// callbacks and handlers do not stack up when it is re-enabled.
	/// </summary>
	void OnEnable()
	{
		GameManager.onCubeToPortalColorMatched += UpdateCubeCounter;
		GameManager.onDifficultyLevelChanged += OnDifficultyLevelChanged;
		IAPManager.onItemTransactionCompleted += OnItemTransactionCompleted;
	}

	void OnDisable()
	{
		GameManager.onCubeToPortalColorMatched -= UpdateCubeCounter;
		GameManager.onDifficultyLevelChanged -= OnDifficultyLevelChanged;
		IAPManager.onItemTransactionCompleted -= OnItemTransactionCompleted;
	}

	void OnDifficultyLevelChanged(int difficultyLevel)
	{
		// Each cross-fade lasts 0.5 s and ignores time scale; the background change is done by
		// UIPaint's stripe sweep.
		_cubeCounter.CrossFadeColor(GameManager.Instance.Configurator.GetScoreColorForDifficultyLevel(difficultyLevel), 0.5f, true, true);
		_dottedLine.GetComponent<Text>().CrossFadeColor(GameManager.Instance.Configurator.GetLineColorForDifficultyLevel(difficultyLevel), 0.5f, true, true);
		UIPaint.Instance.Play(GameManager.Instance.Configurator.GetBackgroundColorForDifficultyLevel(difficultyLevel));
	}

	void UpdateCubeCounter()
	{
		_cubeCounter.text = GameManager.Instance.CubeCount.ToString();
	}

	/// <summary>
	/// Any successful transaction hides the remove-ads button, whatever the item type.
	/// </summary>
	void OnItemTransactionCompleted(IAPManager.ItemType it, bool success)
	{
		if (success)
		{
			_removeAdsButton.SetActive(false);
		}
	}
	
	void Start()
    {
		// The button is shown only while the stored AdsEnabled flag is true, which defaults to
		// true when the flag was never set.
		_removeAdsButton.SetActive(DataLoader.Instance.GetBool("AdsEnabled", true));
		_autorecordPanel.SetActive(ReplayManager.Instance.IsSupported);

		// Re-applies the stored preference so that the toggle and dot match it; this also writes
		// the same value back.
		ToggleAutoRecord(DataLoader.Instance.GetBool("AutoRecord", false));
	}

    public void ShowGameUI()
    {
		_uiGame.SetActive(true);
		_uiMain.SetActive(false);
	}

    public void ShowMainMenuUI()
    {
		_uiGame.SetActive(false);
		_uiMain.SetActive(true);
		_uiMainTop.SetActive(true);
		_uiGameOverTop.SetActive(false);

		_shareReplayButton.SetActive(false);

		// Bounce animation.
		Hashtable ht = new Hashtable();               
		// Each play button scales to 1.05 and back over one second, ping-ponging with no end.
		ht.Add("scale", Vector3.one * 1.05f);
		ht.Add("time", 1.0f);
		ht.Add("easetype", iTween.EaseType.easeInOutSine);
		ht.Add("looptype", iTween.LoopType.pingPong);

		foreach(GameObject playButton in _playButtons)
		{
			iTween.ScaleTo(playButton, ht);
		}
	}

	public void ShowGameOver()
	{
		_uiGame.SetActive(false);
		_uiMain.SetActive(true);
		_uiMainTop.SetActive(false);
		_uiGameOverTop.SetActive(true);
		// The autorecord panel stays hidden until GameOverRoutine shows it again, and only when
		// replay is supported.
		_autorecordPanel.SetActive(false);

		// Update Score
		string bestScoreKey = (GameManager.CurrentGameMode == GameManager.GameMode.Insane)? "BestScore" : "BestScoreEasy";
		// Insane and other modes keep separate best scores. For example, with a stored 12 and a
		// CubeCount of 15, the best becomes 15, is saved and is reported.
		int bestScore = DataLoader.Instance.GetInt(bestScoreKey, 0);

		if (GameManager.Instance.CubeCount > bestScore)
		{
			bestScore = GameManager.Instance.CubeCount;
			DataLoader.Instance.SetInt(bestScoreKey, bestScore);
			_bestScoreDescriptionText.text = "new\nbest";

			SocialPlatformProxy.ReportNewHighscore(bestScore);
			
			// This pulse repeats with no exit condition, so it lasts for as long as this object
			// keeps running coroutines.
			StartCoroutine(NewBestScoreRoutine());
		}

		_scoreText.text = _cubeCounter.text;
		_bestScoreText.text = bestScore.ToString();

		// Buttons stay hidden until GameOverRoutine shows them again after the bar finishes.
		foreach(GameObject button in _playButtons)
		{
			button.SetActive(false);
		}

		for(int i = 0; i < _menuButtons.Length; ++i)
		{
			_menuButtons[i].SetActive(false);
		}

		if (GameManager.CurrentGameMode == GameManager.GameMode.Insane)
		{
			// Play Performance Bar Animation
			_performanceBar.Setup();
			// Setup must run first, because it sets the goal total that the fill animation divides
			// by.
			_performanceBar.PlayFillAnimation();
		}
		else
		{
			_performanceBar.gameObject.SetActive(false);
			
			// Other modes skip the bar and go straight to the button reveal.
			PerformanceBarCompleted();
		}

	}

	public void PlayFlashDottedLineAnimation()
	{
		// The line flashes eight times, for about 4.8 s in all.
		StartCoroutine(FlashDottedLineRoutine());
	}

	public void PlayButtonPressed(int gameMode)
	{
		// The button event passes an int that is cast straight to GameMode, so each button's value
		// must match the enum's numeric value.
		GameManager.CurrentGameMode = (GameManager.GameMode)gameMode;
		
		LoaderManager.Instance.LoadGame();
	}

	public void ShowAchievementPopup(int difficultyLevel)
	{
		AudioManager.Instance.Play(_achievementPopupSFX);

		// Pausing freezes the fill tween and the dot animations, so progress carries on from the
		// same point after HideAchievementPopup.
		_performanceBar.Pause(true);
		_achievementPopup.Show(difficultyLevel);

		// The stored flag stops the platform report from being sent again for a level that is
		// already unlocked.
		if (!SocialPlatformProxy.DidUnlockAchievementForDifficultyLevel(difficultyLevel))
		{
			SocialPlatformProxy.UnlockAchievementForDifficultyLevel(difficultyLevel);
		}
	}

	public void HideAchievementPopup()
	{
		_achievementPopup.Hide();
		_performanceBar.Pause(false);
	}

	public void PerformanceBarCompleted()
	{
		StartCoroutine(GameOverRoutine());
	}

	public void RateButtonPressed()
	{
		URLRedirector.OpenRateURL();
	}

	public void LeaderboardButtonPressed()
	{
		// When not signed in, this press only starts authentication and does not open the view.
		if (SocialPlatform.Instance.IsAuthenticated)
		{
			SocialPlatform.Instance.ShowLeaderboardsView();
		}
		else
		{
			SocialPlatform.Instance.Authenticate();
		}
	}

	public void AchievementButtonPressed()
	{
		if (SocialPlatform.Instance.IsAuthenticated)
		{
			SocialPlatform.Instance.ShowAchievementsView();
		}
		else
		{
			SocialPlatform.Instance.Authenticate();
		}
	}

	public void ShareButtonPressed()
	{
		// On first boot the message is a plain invitation; otherwise it quotes the current
		// CubeCount.
		string shareText = LoaderManager.Instance.FirstBoot? "Cube Rule is awesome! Get the game: " + URLRedirector.StoreURL
														   : "I just got a score of " + GameManager.Instance.CubeCount + " in Cube Rule! Think you can beat that? Get the game: " + URLRedirector.StoreURL;

		NativeUtilities.ShowShareDialog(shareText);
	}

	public void RemoveAdsButtonPressed()
	{
		IAPManager.Instance.Buy(IAPManager.ItemType.RemoveAds);
	}

	public void RestoreIAPButtonPressed()
	{
		IAPManager.Instance.RestoreItems();
	}

	public void ShowPleaseWait(bool show)
	{
		_pleaseWait.SetActive(show);
	}

	public void ToggleAutoRecord(bool enabled)
	{
		// The choice is saved at once and shown on both the toggle and the dot, red when on and
		// white when off.
		DataLoader.Instance.SetBool("AutoRecord", enabled);
		_autoRecordToggle.isOn = enabled;
		_autoRecordDot.color = enabled? Color.red : Color.white;
	}

	public void ShareReplayButtonPressed()
	{
		ReplayManager.Instance.ShowLastReplayPreview();
	}

	private IEnumerator GameOverRoutine()
	{
		foreach(GameObject button in _playButtons)
		{
			button.SetActive(true);
		}
		
		for(int i = 0; i < _menuButtons.Length; ++i)
		{
			_menuButtons[i].SetActive(true);
		}

		// One table is reused for every tween and edited between calls; ScaleFrom grows each
		// object from zero back to its current scale.
		Hashtable ht = new Hashtable();
		ht.Add("scale", Vector3.zero);
		ht.Add("time", 1.0f);
		ht.Add("delay", 0.3f);
		ht.Add("easetype", iTween.EaseType.easeOutBounce);

		foreach(GameObject playButton in _playButtons)
		{
			iTween.ScaleFrom(playButton, ht);
		}

		for(int i = 0; i < _menuButtons.Length; ++i)
		{
			// Menu buttons follow the play buttons in a stagger: index 0 at 0.7 s, index 1 at 0.9
			// s, index 2 at 1.1 s.
			ht["delay"] = 0.7f + 0.2f * i;
			iTween.ScaleFrom(_menuButtons[i], ht);                  
		}

		if (ReplayManager.Instance.IsSupported)
		{
			// The panel comes in right after the last menu button, for example at 1.3 s with three
			// buttons, using a shorter, softer ease.
			ht["delay"] = 0.7f + 0.2f * _menuButtons.Length;
			ht["time"]  = 0.5f;
			ht["easetype"] = iTween.EaseType.easeOutSine;

			_autorecordPanel.SetActive(true);
			_shareReplayButton.SetActive(ReplayManager.Instance.IsRecordingAvailable);

			iTween.ScaleFrom(_autorecordPanel, ht);
		}
		
		// This waits out the scale-ins before the bounce starts. The looptype key is added only
		// after this point, so the earlier one-shot tweens do not loop.
		yield return new WaitForSeconds(1.3f);
		
		// Bounce animation.
		ht["scale"] = Vector3.one * 1.02f;
		ht["time"] = 1.0f;
		ht["easetype"] = iTween.EaseType.easeInOutSine;
		ht["delay"] = 0;
		// Add succeeds because no earlier step put a looptype key in this table.
		ht.Add("looptype", iTween.LoopType.pingPong);

		foreach(GameObject playButton in _playButtons)
		{
			iTween.ScaleTo(playButton, ht);
		}
	}

	private IEnumerator FlashDottedLineRoutine()
	{
		int flashCount = 0;
		float flashInterval = 0.3f;

		AudioManager.Instance.Play(_dottedLineSFX);

		// Each pass hides and then shows the line for 0.3 s each, so the line ends up visible.
		while (flashCount < 8)
		{
			_dottedLine.SetActive(false);
			
			yield return new WaitForSeconds(flashInterval);
			
			_dottedLine.SetActive(true);
			
			yield return new WaitForSeconds(flashInterval);
			
			flashCount++;
		}
	}


	private IEnumerator NewBestScoreRoutine()
	{
		while (true)
		{
			yield return StartCoroutine(AnimateBestScoreUIColors(1.0f));
		}
	}

	private IEnumerator AnimateBestScoreUIColors(float duration)
	{
		// The start colors are read on every call; because each cycle ends by restoring them,
		// repeated calls from NewBestScoreRoutine keep fading between the same pair of colors.
		Color textStartColor        = _bestScoreText.color;
		Color textTargetColor       = new Color(0.6392157f, 0.2901961f, 0.14117648f);
		Color rateButtonStartColor  = _rateButton.image.color;
		Color rateButtonTargetColor = new Color(0.3647059f, 0.6901961f, 0.30980393f);

		// Shows the rate button's child label, which is looked up by the name Text.
		_rateButton.transform.FindChild("Text").gameObject.SetActive(true);

		float timer = 0;
		while (timer < duration)
		{
			_bestScoreDescriptionText.color = Color.Lerp(textStartColor, textTargetColor, timer / duration);
			_bestScoreText.color            = Color.Lerp(textStartColor, textTargetColor, timer / duration);
			_rateButton.image.color         = Color.Lerp(rateButtonStartColor, rateButtonTargetColor, timer / duration);

			// Unscaled time keeps the pulse moving even when the game's time scale is zero.
			timer += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}


		timer = 0;
		while (timer < duration)
		{
			_bestScoreDescriptionText.color = Color.Lerp(textTargetColor, textStartColor, timer / duration);
			_bestScoreText.color            = Color.Lerp(textTargetColor, textStartColor, timer / duration);
			_rateButton.image.color         = Color.Lerp(rateButtonTargetColor, rateButtonStartColor, timer / duration);

			timer += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}

		// The colors snap back to their start values because the last lerp step stops short of t =
		// 1.
		_bestScoreDescriptionText.color = textStartColor;
		_bestScoreText.color            = textStartColor;
		_rateButton.image.color         = rateButtonStartColor;
	}
}
