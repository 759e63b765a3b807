// The engine's part: the game's two scenes, built in code with the objects, children and
// serialized field values that the scripts need. Art and sounds are blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// SceneManager calls each builder when a scene of that name loads, so Register has to run
	/// before the first LoadSceneAsync, as Example.Start does.
	/// </summary>
	public static void Register()
	{
		SceneManager.RegisterScene("Splash", BuildSplash);
		SceneManager.RegisterScene("Game", BuildGame);
	}

	/// <summary>
	/// The managers, kept across loads with the loading transition, and the splash screen.
	/// </summary>
	private static void BuildSplash()
	{
		// Managers is a root object. ApplicationManager's Awake calls DontDestroyOnLoad on it, so
		// these components and the LoadingTransition child below outlive the load of the Game
		// scene.
		GameObject managers = Node("Managers", null);
		managers.AddComponent<ApplicationManager>();
		managers.AddComponent<DataLoader>();
		// The AudioSource sits on the same object. AudioManager plays every sound through it,
		// setting its clip on each Play.
		Set(managers.AddComponent<AudioManager>(), "_audioSource", managers.AddComponent<AudioSource>(), "_buttonSFX", Clip("ButtonClick"));
		managers.AddComponent<AdManager>();
		// Set finds fields by their exact spelling, so this name has to match the IAPManager field
		// as written.
		Set(managers.AddComponent<IAPManager>(), "m_purchasedSFX", Clip("Purchased"));
		managers.AddComponent<LoaderManager>();
		managers.AddComponent<ReplayManager>();

		GameObject transition = Node("LoadingTransition", managers);
		GameObject leftBlock = Image("LeftBlock", transition, "Block").gameObject;
		GameObject rightBlock = Image("RightBlock", transition, "Block").gameObject;
		// The two blocks start 800 units to the left and right of the transition's centre.
		leftBlock.transform.localPosition = new Vector3(-800, 0, 0);
		rightBlock.transform.localPosition = new Vector3(800, 0, 0);
		Set(transition.AddComponent<UILoadingTransition>(), "_leftBlock", leftBlock, "_rightBlock", rightBlock, "_doorSFX", Clip("Door"));

		// Splash is a separate root, not a child of Managers, so DontDestroyOnLoad on Managers
		// does not carry it along.
		GameObject splash = Node("Splash", null);
		GameObject spinner = Image("Spinner", splash, "Spinner").gameObject;
		spinner.AddComponent<RotateUpdate>();
		Set(splash.AddComponent<UISplash>(), "_backgroundImage", Image("Background", splash, "SplashBackground"), "_loadingSpinner", spinner);
	}

	/// <summary>
	/// The camera, the stripes, the whole UI and the GameManager.
	/// </summary>
	private static void BuildGame()
	{
		Node("Main Camera", null).AddComponent<Camera>().backgroundColor = Color.white;

		GameObject paint = Node("Paint", null);
		// Eight stripes, each 42 high; the screen command prints that as "height 42".
		for (int i = 0; i < 8; i++)
			Image("Stripe" + i, paint, "Stripe").rectTransform.sizeDelta.y = 42;
		paint.AddComponent<UIPaint>();

		GameObject ui = Node("UI", null);
		// UIGame is added before any button so its methods can be bound as click listeners. Its
		// fields are filled at the end, once every object they point to exists.
		UIGame uiGame = ui.AddComponent<UIGame>();

		GameObject gameUI = Node("GameUI", ui);
		Text cubeCounter = Text("CubeCounter", gameUI, "0");
		GameObject dottedLine = Text("DottedLine", gameUI, "- - - - - - - -").gameObject;

		GameObject mainUI = Node("MainUI", ui);
		GameObject mainTop = Node("MainTop", mainUI);
		Image("Logo", mainTop, "Logo");
		Image("TapToPlay", mainTop, "TapToPlay").gameObject.AddComponent<Blink>();

		GameObject gameOverTop = Node("GameOverTop", mainUI);
		Text score = Text("Score", gameOverTop, "0");
		Text bestScore = Text("BestScore", gameOverTop, "0");
		Text bestScoreDescription = Text("BestScoreDescription", gameOverTop, "best");
		UIPerformanceBar performanceBar = PerformanceBar(gameOverTop);

		// GameMode is cast to int for PlayButtonPressed: Normal is 0 and Insane is 1.
		List<GameObject> playButtons = new List<GameObject>
		{
			Button("PlayNormal", mainUI, () => uiGame.PlayButtonPressed((int)GameManager.GameMode.Normal)),
			Button("PlayInsane", mainUI, () => uiGame.PlayButtonPressed((int)GameManager.GameMode.Insane)),
		};
		// Rate is made ahead of the array so the same object goes into _menuButtons and its Button
		// into _rateButton. Its Text child starts inactive.
		GameObject rate = Button("Rate", mainUI, uiGame.RateButtonPressed);
		Text("Text", rate, "Rate us!").gameObject.SetActive(false);
		GameObject[] menuButtons =
		{
			Button("Leaderboard", mainUI, uiGame.LeaderboardButtonPressed),
			Button("Achievements", mainUI, uiGame.AchievementButtonPressed),
			Button("Share", mainUI, uiGame.ShareButtonPressed),
			rate,
		};
		GameObject removeAds = Button("RemoveAds", mainUI, uiGame.RemoveAdsButtonPressed);
		removeAds.AddComponent<BounceUpdate>();

		GameObject settings = Node("SettingsPanel", mainUI);
		// UISettingsButton is added before its children so ToggleAudio and ToggleSettingsButtons
		// can be bound as listeners.
		UISettingsButton settingsButton = settings.AddComponent<UISettingsButton>();
		Image audioButton = Button("Sound", settings, settingsButton.ToggleAudio).GetComponent<Image>();
		GameObject playGames = Node("PlayGames", settings);
		// The UIGPGSButton is added before Clickable so its ButtonPressed can be bound on the same
		// object.
		UIGPGSButton gpgsButton = playGames.AddComponent<UIGPGSButton>();
		Clickable(playGames, "PlayGames", gpgsButton.ButtonPressed);
		Set(gpgsButton, "_onPanel", Image("On", playGames, "PlayGamesOn").gameObject, "_offPanel", Image("Off", playGames, "PlayGamesOff").gameObject);
		Button("Restore", settings, uiGame.RestoreIAPButtonPressed);
		Button("Settings", settings, settingsButton.ToggleSettingsButtons);
		// The children are Sound, PlayGames, Restore and Settings. With childCount 4, the loop
		// zeroes the first three and leaves Settings, the last child, at its scale. Shown treats a
		// zero x scale as not seen, so "tap Sound" reports no such button until something scales
		// it up again.
		for (int i = 0; i < settings.transform.childCount - 1; i++)
			settings.transform.GetChild(i).localScale = Vector3.zero;
		// The sprites are bare objects carrying only a name, which the screen command prints in
		// brackets.
		Set(settingsButton, "_audioButton", audioButton, "_audioOnSprite", new Sprite { name = "SoundOn" }, "_audioOffSprite", new Sprite { name = "SoundOff" }, "_gpgsButton", gpgsButton);

		GameObject autorecordPanel = Node("AutoRecord", mainUI);
		Toggle autoRecordToggle = Node("AutoRecordToggle", autorecordPanel).AddComponent<Toggle>();
		Image autoRecordDot = Image("AutoRecordDot", autorecordPanel, "Dot");
		GameObject recPanel = Node("Rec", autorecordPanel);
		GameObject micPanel = Node("Mic", autorecordPanel);
		GameObject shareReplay = Button("ShareReplay", autorecordPanel, uiGame.ShareReplayButtonPressed);

		Text("CountryCode", mainUI, "US").gameObject.AddComponent<UICountryCodeText>();
		Set(Image("StoreBadge", mainUI, "StoreBadge").gameObject.AddComponent<UIPlatformImage>(),
			"_iOSSprite", new Sprite { name = "AppStoreBadge" }, "_androidSprite", new Sprite { name = "GooglePlayBadge" });

		GameObject popup = Node("AchievementPopup", ui);
		AchievementPopup achievementPopup = popup.AddComponent<AchievementPopup>();
		Clickable(popup, "AchievementPopup", uiGame.HideAchievementPopup);
		// A null sprite leaves the Icon image without one, so nothing in brackets is printed for
		// it.
		Set(achievementPopup, "_icon", Image("Icon", popup, null), "_text", Text("Text", popup, ""));
		// The popup is deactivated only after it is built and set up. Visible checks activeSelf,
		// so neither it nor its children can be tapped until it is activated.
		popup.SetActive(false);
		GameObject pleaseWait = Image("PleaseWait", ui, "PleaseWait").gameObject;
		pleaseWait.SetActive(false);

		// Pairs of field name and value. The lists and arrays built above are passed as they are.
		Set(uiGame, "_uiGame", gameUI, "_uiMain", mainUI, "_uiMainTop", mainTop, "_uiGameOverTop", gameOverTop,
			"_dottedLine", dottedLine, "_playButtons", playButtons, "_menuButtons", menuButtons, "_rateButton", rate.GetComponent<Button>(),
			"_cubeCounter", cubeCounter, "_recPanel", recPanel, "_micPanel", micPanel, "_performanceBar", performanceBar,
			"_scoreText", score, "_bestScoreText", bestScore, "_bestScoreDescriptionText", bestScoreDescription,
			"_achievementPopup", achievementPopup, "_pleaseWait", pleaseWait, "_removeAdsButton", removeAds,
			"_autorecordPanel", autorecordPanel, "_autoRecordToggle", autoRecordToggle, "_autoRecordDot", autoRecordDot,
			"_shareReplayButton", shareReplay, "_dottedLineSFX", Clip("DottedLine"), "_achievementPopupSFX", Clip("AchievementPopup"));

		// GameManager comes last: its Start calls UIGame.Instance and UIPaint.Instance, whose
		// components are built above.
		Node("GameManager", null).AddComponent<GameManager>();
	}

	/// <summary>
	/// The bar with a dot and a limit text per level; each dot sits where its goal is on the bar.
	/// </summary>
	private static UIPerformanceBar PerformanceBar(GameObject parent)
	{
		GameObject bar = Node("PerformanceBar", parent);
		Image fillBar = Image("FillBar", bar, "FillBar");
		fillBar.type = UnityEngine.UI.Image.Type.Filled;
		fillBar.fillAmount = 0;

		LevelConfigurator levels = new LevelConfigurator();
		// The bar's full length is the goal of the last level.
		float fullBar = levels.GetTotalCubesToLevelGoal(levels.LevelCount - 1);
		List<UIDot> dots = new List<UIDot>();
		List<float> thresholds = new List<float>();
		List<Text> limitTexts = new List<Text>();
		// The dots, thresholds and limit texts are added in the same loop, so index i of each list
		// describes level i.
		for (int i = 0; i < levels.LevelCount; i++)
		{
			GameObject dot = Image("Dot" + i, bar, "Dot").gameObject;
			GameObject filledDot = Image("Filled", dot, "FilledDot").gameObject;
			// The filled dot starts inactive and is hidden from the screen command.
			filledDot.SetActive(false);
			Set(dot.AddComponent<UIDot>(), "_filledDot", filledDot, "_redLock", Image("RedLock", dot, "RedLock").gameObject);
			dots.Add(dot.GetComponent<UIDot>());
			// An int divided by a float gives float division. Goals of 10, 25 and 50 give
			// thresholds 0.2, 0.5 and 1, and the last threshold is always 1.
			thresholds.Add(levels.GetTotalCubesToLevelGoal(i) / fullBar);
			limitTexts.Add(Text("Limit" + i, bar, ""));
		}

		UIPerformanceBar performanceBar = bar.AddComponent<UIPerformanceBar>();
		Set(performanceBar, "_fillBar", fillBar, "_achievementText", Text("AchievementText", bar, ""),
			"_dotsList", dots, "_dotsThresholds", thresholds, "_limitTextsList", limitTexts);
		return performanceBar;
	}

	/// <summary>
	/// A null parent leaves the object at the root, where the screen command starts printing.
	/// </summary>
	private static GameObject Node(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	private static Image Image(string name, GameObject parent, string sprite)
	{
		Image image = Node(name, parent).AddComponent<Image>();
		if (sprite != null)
			image.sprite = new Sprite { name = sprite };
		return image;
	}

	private static Text Text(string name, GameObject parent, string text)
	{
		Text label = Node(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The button's name doubles as its sprite name.
	/// </summary>
	private static GameObject Button(string name, GameObject parent, UnityAction onClick)
	{
		GameObject go = Node(name, parent);
		Clickable(go, name, onClick);
		return go;
	}

	/// <summary>
	/// A button wired in the scene to the script's method, with its click sound.
	/// </summary>
	private static void Clickable(GameObject go, string sprite, UnityAction onClick)
	{
		// The Image comes first. Button, and the UIButtonPlaySFX that plays the click sound, sit
		// on the same object.
		go.AddComponent<Image>().sprite = new Sprite { name = sprite };
		go.AddComponent<Button>().onClick.AddListener(onClick);
		go.AddComponent<UIButtonPlaySFX>();
	}

	private static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// Sets serialized fields by name, as the engine does from a scene: name, value, name, value...
	/// </summary>
	private static void Set(object target, params object[] fields)
	{
		// Steps two at a time: a name, then its value. An odd count throws
		// IndexOutOfRangeException on the last name. Only private instance fields declared on the
		// target's own type are found. A name that is not found makes GetField return null, and
		// SetValue then throws NullReferenceException.
		for (int i = 0; i < fields.Length; i += 2)
			target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
	}
}
