/*
 * Runs the menu screens and in-game overlays as one UI singleton that persists across scenes. Most
 * screen changes call DisableAll, activate one panel, slide its Content child in with
 * AnimatePanel, and set backAction, which the Escape key runs. GameManager events drive game
 * start, game end, the continue offer and the resume after a continue, so those screens open
 * without a button press. currentMenu and menuBackAction are shared state that let Shop and
 * Settings return to the screen that opened them. Start builds the level and sensitivity lists
 * that later methods index by level and setting number.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class GUIController : SingletonBehaviour<GUIController>
{
	#region Initialize
	/// <summary>
	/// Read in Awake; its pixelSizeAdjustment converts screen pixels into UI units when
	/// AnimatePanel places a panel off-screen.
	/// </summary>
	private UIRoot uiRoot;

	public GameObject	panelChooseRide;
	public GameObject 	panelChooseMode;
	public GameObject	panelLevels;
	public GameObject	panelSettings;
	public GameObject	panelPause;
	public GameObject	panelSummary;
	public GameObject	panelSummaryFailed;
	public GameObject	panelGame;
	public GameObject	panelShop;
	public GameObject	panelUnlockLevel;
	public GameObject	panelAdNotAvailable;
	public GameObject	panelContinue;
	public GameObject	panelBuyContinue;
	public GameObject[]	panelsHelp;
	public GameObject 	panelMoreGames;

	public Transform	sensitivityParent;
	/// <summary>
	/// One "On" sprite per sensitivity step, sorted in Start by parent name so that index i is step
	/// i + 1.
	/// </summary>
	private List<UISprite> sensitivitySprites = new List<UISprite>();

	/// <summary>
	/// Panel that Shop and Settings reactivate when they close, and the panel BackFromLevels
	/// replaces. EnterShop and EnterSettings leave it unchanged.
	/// </summary>
	private GameObject currentMenu;

	/// <summary>
	/// Index of the visible page in panelsHelp, kept between next and previous clicks.
	/// </summary>
	private int helpIdx = 0;

	[HideInInspector]
	public bool			multiplayerGame;

	/// <summary>
	/// Scene references for one level button: its root object, lock icon, score label and stars.
	/// The stars are sorted by name so that star j is the (j+1)th star.
	/// </summary>
	class Level
	{
		public GameObject parent;
		public GameObject lockSprite;
		public UILabel score;
		public List<UISprite> stars = new List<UISprite>();
	}
	/// <summary>
	/// Filled in Start and sorted by button name, so levels[i] must match index i in the
	/// GameManager levelsUnlocked, levelScores and levelStars arrays.
	/// </summary>
	private List<Level> levels = new List<Level>();

	public UILabel smallLevel;
	public UILabel bigLevel;

	public UILabel summaryBestTime;
	public UILabel summaryTime;
	public UILabel summaryTargetTime;
	public UILabel summaryScore;
	public UILabel summaryLevel;
	public UISprite[] summaryStars;

	public UILabel summaryFailedBestTime;
	public UILabel summaryFailedTargetTime;
	public UILabel summaryFailedLevel;

	public UILabel protectionsFromGameModeLabel;

	public UILabel[] worldRanks;

	public Transform levelGrid;

	[HideInInspector]
	public Timer	timer;

	#endregion

	private delegate void VoidDelegate();

	/// <summary>
	/// Handler run by the Escape key. Each screen sets its own handler, and null makes Escape do
	/// nothing, for example while a level is loading or the continue panel is shown.
	/// </summary>
	private VoidDelegate	backAction;

	/// <summary>
	/// Saved copy of backAction taken when Shop or Settings opens, restored when they close so
	/// Escape acts as it did before.
	/// </summary>
	private VoidDelegate	menuBackAction;

	/// <summary>
	/// Non-multiplayer game overs counted across the session for the rate dialog. It is static, so
	/// it survives scene loads.
	/// </summary>
	private static int GoCount;

	/// <summary>
	/// Set by VideoNotAvailable so CloseVideoNotAvailable knows whether to reopen the buy-continue
	/// panel or the unlock-level panel.
	/// </summary>
	private bool adForContinue;

	#region Panel Animation

	#endregion
	#region MonoBehaviour Methods

	/// <summary>
	/// Static flag that marks the first instance. Later copies of this object, for example from
	/// reloading its scene, destroy themselves in Awake.
	/// </summary>
	private static bool menuCreated = false;

	private void Awake()
	{
		// Only the first instance registers as _instance, survives scene loads and subscribes to
		// the GameManager events. Subscribing once means each event reaches one handler.
		if (!menuCreated)
		{
			menuCreated = true;
			DontDestroyOnLoad(gameObject);
			_instance = this;
			uiRoot = GetComponent<UIRoot>();
			GameManager.OnGameStart += OnGameStart;
			GameManager.OnGameEnd += GameOver;
			GameManager.OnShowContinue += ShowContinue;
			GameManager.OnResumeFromContinue += ResumeFromContinue;
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	private void Start()
	{
		DisableAll();

		// When the scene starts during a game, the parking progress bar starts hidden. It is shown
		// again when UpdateProgressBar is called.
		if (SingletonBehaviour<GameManager>.instance.inGame)
		{
			DisableProgressBar();
		}

		// Each child of levelGrid is one level button. Its second child must contain "Label -
		// score", "Lock" and a "Stars" group, or the lookups below fail.
		foreach (Transform t in levelGrid)
		{
			Level l = new Level();
			l.parent = t.gameObject;
			l.score = t.GetChild(1).FindChild("Label - score").GetComponent<UILabel>();
			l.lockSprite = t.GetChild(1).FindChild("Lock").gameObject;
			foreach (Transform star in t.GetChild(1).FindChild("Stars"))
			{
				l.stars.Add(star.GetComponent<UISprite>());
			}
			l.stars.Sort(delegate(UISprite x, UISprite y)
			{
				return string.Compare(x.name, y.name);
			});
			levels.Add(l);
		}

		// Sorting by button name sets level order. Names must sort in level order, for example by
		// zero-padded numbers, for the index mapping to hold.
		levels.Sort(delegate(Level x, Level y)
		{
			return string.Compare(x.parent.name, y.parent.name);
		});

		foreach (Transform t in sensitivityParent)
		{
			sensitivitySprites.Add(t.FindChild("On").GetComponent<UISprite>());
		}

		sensitivitySprites.Sort(delegate(UISprite x, UISprite y)
		{
			return string.Compare(x.transform.parent.name, y.transform.parent.name);
		});

		// Draws the stored sensitivity before any panel is shown. EnterChooseRide then opens the
		// first screen and sets Escape to quit.
		UpdateSensitivityGrid();

		EnterChooseRide();

	}

	/// <summary>
	/// Places the panel's Content child one full screen away, on the side opposite its configured
	/// direction, and lets ShowPanelAnimation slide it to the centre. For example, with direction
	/// right and an 800-pixel-wide screen, Content starts at x = -800 times pixelSizeAdjustment.
	/// </summary>
	private void AnimatePanel(GameObject panel)
	{
		PanelAnimation.AnimationDirections dir = panel.GetComponent<PanelAnimation>().animationDirection;
		Transform content = panel.transform.FindChild("Content");

		switch (dir)
		{
			case PanelAnimation.AnimationDirections.right:
				content.localPosition = new Vector3(-(Screen.width * uiRoot.pixelSizeAdjustment), 0, 0);
				break;
			case PanelAnimation.AnimationDirections.left:
				content.localPosition = new Vector3(Screen.width * uiRoot.pixelSizeAdjustment, 0, 0);
				break;
			case PanelAnimation.AnimationDirections.top:
				content.localPosition = new Vector3(0, Screen.height * uiRoot.pixelSizeAdjustment, 0);
				break;
			case PanelAnimation.AnimationDirections.down:
				content.localPosition = new Vector3(0, -(Screen.height * uiRoot.pixelSizeAdjustment), 0);
				break;
		}

		StartCoroutine(ShowPanelAnimation(content));
	}

	/// <summary>
	/// Eases the panel to the origin with SmoothDamp (smooth time 0.15 s) for about one second of
	/// RealTime, then snaps it exactly to zero. RealTime.deltaTime is used instead of the scaled
	/// delta so the slide still runs while ShowContinue has Time.timeScale at 0.
	/// </summary>
	private IEnumerator ShowPanelAnimation(Transform panel)
	{
		float time = 0;
		Vector3 refVel = Vector3.zero;
		while (time <= 1f)
		{
			panel.localPosition = Vector3.SmoothDamp(panel.localPosition, Vector3.zero, ref refVel, .15f, float.PositiveInfinity, RealTime.deltaTime);
			time += RealTime.deltaTime;
			yield return 0;
		}
		panel.localPosition = Vector3.zero;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}
	}

	private void Back()
	{
		if (backAction != null)
		{
			backAction();
		}
	}

	#endregion

	#region ButtonClick

	/// <summary>
	/// Hides the main panels. The help pages, the More Games panel and the level banner are not
	/// included, so callers hide those themselves.
	/// </summary>
	private void DisableAll()
	{
		panelChooseMode.SetActive(false);
		panelChooseRide.SetActive(false);
		panelLevels.SetActive(false);
		panelSettings.SetActive(false);
		panelPause.SetActive(false);
		panelSummary.SetActive(false);
		panelSummaryFailed.SetActive(false);
		panelGame.SetActive(false);
		panelShop.SetActive(false);
		panelUnlockLevel.SetActive(false);
		panelAdNotAvailable.SetActive(false);
		panelContinue.SetActive(false);
		panelBuyContinue.SetActive(false);
	}

	#region Menus


	public void EnterChooseMode()
	{
		DisableAll();
		panelChooseMode.SetActive(true);
		AnimatePanel(panelChooseMode);

		currentMenu = panelChooseMode;

		backAction = EnterChooseRide;
	}

	/// <summary>
	/// First screen and home screen. Ads are requested only outside multiplayer. Escape here quits
	/// the application.
	/// </summary>
	public void EnterChooseRide()
	{
		GoogleAnalytics.Client.SendScreenHit("Main");
		if (!multiplayerGame)
		{
			AdsController.instance.ShowAd(AdsController.main_menu);
			AdsController.instance.ShowBanner(AdsController.main_menu_banner);
		}

		DisableAll();
		panelChooseRide.SetActive(true);
		AnimatePanel(panelChooseRide);

		currentMenu = panelChooseRide;

		backAction = delegate() {
			Application.Quit();
		};
	}

	/// <summary>
	/// While a summary panel is visible, the click is logged as a game-over upgrade event, for
	/// example "game-&lt;ride&gt;-&lt;mode&gt;-level-1-gameover-upgrade" when currentLevel is 0.
	/// </summary>
	public void EnterShop()
	{
		if (panelSummary.activeSelf || panelSummaryFailed.activeSelf)
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
				"-gameover-upgrade",
				String.Empty,
				-1);
		}

		GoogleAnalytics.Client.SendScreenHit("Store");

		DisableAll();
		panelShop.SetActive(true);
		AnimatePanel(panelShop);

		// The current Escape handler is saved first so LeaveShop can restore it. EnterShop does
		// not change currentMenu, so leaving returns to the panel that was current before.
		menuBackAction = backAction;
		backAction = LeaveShop;
	}

	/// <summary>
	/// Reopens currentMenu with its slide animation. Only the shop panel is hidden here, unlike
	/// LeaveSettings, which calls DisableAll.
	/// </summary>
	public void LeaveShop()
	{
		panelShop.SetActive(false);
		currentMenu.SetActive(true);
		AnimatePanel(currentMenu);

		backAction = menuBackAction;
	}

	/// <summary>
	/// Works like EnterShop: logs a game-over event if a summary is visible, saves backAction into
	/// menuBackAction and keeps currentMenu for the return.
	/// </summary>
	public void EnterSettings()
	{
		if (panelSummary.activeSelf || panelSummaryFailed.activeSelf)
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
				"-gameover-settings",
				String.Empty,
				-1);
		}

		GoogleAnalytics.Client.SendScreenHit("Settings");
		DisableAll();
		panelSettings.SetActive(true);
		AnimatePanel(panelSettings);

		menuBackAction = backAction;
		backAction = LeaveSettings;
	}

	public void LeaveSettings()
	{
		DisableAll();
		currentMenu.SetActive(true);
		AnimatePanel(currentMenu);

		backAction = menuBackAction;
	}

	/// <summary>
	/// The analytics event depends on where the click came from: "gameover-levels" while a summary
	/// is visible, otherwise "pause-levels".
	/// </summary>
	public void EnterLevels()
	{
		if (panelSummary.activeSelf || panelSummaryFailed.activeSelf)
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
				"-gameover-levels",
				String.Empty,
				-1);
		}
		else
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
				"-pause-levels",
				String.Empty,
				-1);
		}

		DisableAll();
		// Lock icons, scores and stars are refreshed before the panel is shown, so each visit
		// reflects the latest unlocks and results.
		PrepareLevelSelection();
		panelLevels.SetActive(true);
		AnimatePanel(panelLevels);

		currentMenu = panelLevels;

		backAction = BackFromLevels;
	}

	/// <summary>
	/// Picks the screen to return to from game state. In a running game it opens Pause, after a
	/// finished game it opens the win or fail summary, and from the menus it opens ride selection
	/// (leaving multiplayer) or mode selection. The summary branches leave backAction unchanged.
	/// </summary>
	public void BackFromLevels()
	{
		DisableAll();
		if (SingletonBehaviour<GameManager>.instance.inGame)
		{
			if (!SingletonBehaviour<GameManager>.instance.gameEnded)
			{
				currentMenu = panelPause;
				panelPause.SetActive(true);
				AnimatePanel(panelPause);

				backAction = Resume;
			}
			else
			{
				if (SingletonBehaviour<GameManager>.instance.win)
				{
					currentMenu = panelSummary;
					panelSummary.SetActive(true);
					AnimatePanel(panelSummary);
				}
				else
				{
					currentMenu = panelSummaryFailed;
					panelSummaryFailed.SetActive(true);
					AnimatePanel(panelSummaryFailed);
				}
			}
		}
		else
		{
			if (multiplayerGame)
			{
				EnterChooseRide();
				multiplayerGame = false;
			}
			else
			{
				EnterChooseMode();
			}
		}
	}

	/// <summary>
	/// Finds the pressed button through UICamera.selectedObject and uses its position in the sorted
	/// levels list as the level index. An unlocked level (flag 1) becomes currentLevel and starts,
	/// unless in multiplayer; any other flag opens the unlock panel for that index.
	/// </summary>
	public void SelectLevel()
	{
		// Escape is disabled until the next screen sets its own handler.
		backAction = null;
		GameObject button = UICamera.selectedObject;
		int idx = levels.IndexOf(levels.FirstOrDefault(i => i.parent == button));
		if (SingletonBehaviour<GameManager>.instance.levelsUnlocked[SingletonBehaviour<GameManager>.instance.selectedCar][idx] == 1)
		{
			SingletonBehaviour<GameManager>.instance.currentLevel = idx;
			GoogleAnalytics.Client.SendScreenHit(
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1)
			);
			if (!multiplayerGame)
			{
				panelLevels.SetActive(false);
				SingletonBehaviour<GameManager>.instance.StartGame();
			}
		}
		else
		{
			GoogleAnalytics.Client.SendScreenHit(
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"unlock-level-" + (idx + 1)
			);
			ShowUnlockLevel(idx);
		}
	}

	/// <summary>
	/// Chooses the level after the current one, or the same level if it is the last. For example,
	/// with 10 levels, currentLevel 3 gives 4 and currentLevel 9 gives 9 again.
	/// </summary>
	public void NextLevel()
	{
		int level = 0;
		if (SingletonBehaviour<GameManager>.instance.currentLevel < SingletonBehaviour<GameManager>.instance.levels - 1)
		{
			level = SingletonBehaviour<GameManager>.instance.currentLevel + 1;
		}
		else
		{
			level = SingletonBehaviour<GameManager>.instance.currentLevel;
		}
		if (panelSummary.activeSelf || panelSummaryFailed.activeSelf)
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (level + 1) +
				"-gameover-continue",
				String.Empty,
				-1);
		}
		else
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (level + 1) +
				"-pause-continue",
				String.Empty,
				-1);
		}
		// Starts the chosen level if the selected car has it unlocked, otherwise opens the unlock
		// panel. The screen hit afterwards reports currentLevel, which changes only in the
		// unlocked case.
		if (SingletonBehaviour<GameManager>.instance.levelsUnlocked[SingletonBehaviour<GameManager>.instance.selectedCar][level] == 1)
		{
			SingletonBehaviour<GameManager>.instance.currentLevel = level;
			DisableAll();
			SingletonBehaviour<GameManager>.instance.StartGame();
		}
		else
		{
			ShowUnlockLevel(level);
		}
		GoogleAnalytics.Client.SendScreenHit("game-" + 
			SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" + 
			SingletonBehaviour<GameManager>.instance.selectedMode + "-" + 
			"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1));
	}

	/// <summary>
	/// The level index is given to both the video-ad and shop controllers so either unlock path
	/// knows which level to unlock. Escape returns to the level list through CloseUnlockLevel.
	/// </summary>
	private void ShowUnlockLevel(int level)
	{
		DisableAll();
		panelUnlockLevel.SetActive(true);
		AnimatePanel(panelUnlockLevel);
		VideoAdsController.instance.levelToUnlock = level;
		SingletonBehaviour<ShopController>.instance.levelToUnlock = level;

		backAction = CloseUnlockLevel;
	}

	public void CloseUnlockLevel()
	{
		panelUnlockLevel.SetActive(false);
		EnterLevels();
	}

	/// <summary>
	/// For each unlocked level, hides the lock, shows the best score, and enables the first N
	/// stars, where N is the stored star count. For example, N = 2 with three stars enables stars 0
	/// and 1 and disables star 2. Locked levels only show the lock; their score and stars stay as
	/// last set.
	/// </summary>
	private void PrepareLevelSelection()
	{
		for (int i = 0; i < levels.Count; i++)
		{
			if (SingletonBehaviour<GameManager>.instance.levelsUnlocked[SingletonBehaviour<GameManager>.instance.selectedCar][i] == 1)
			{
				levels[i].lockSprite.SetActive(false);
				levels[i].score.text = SingletonBehaviour<GameManager>.instance.levelScores[SingletonBehaviour<GameManager>.instance.selectedCar][i].ToString();
				for (int j = 0; j < levels[i].stars.Count; j++)
				{
					if (SingletonBehaviour<GameManager>.instance.levelStars[SingletonBehaviour<GameManager>.instance.selectedCar][i] > j) levels[i].stars[j].enabled = true;
					else levels[i].stars[j].enabled = false;
				}
			}
			else
			{
				levels[i].lockSprite.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Pauses GameManager, swaps the game HUD for the pause panel and makes Escape resume. Resume
	/// makes Escape pause again, so the key toggles between the two.
	/// </summary>
	public void Pause()
	{
		GoogleAnalytics.Client.SendScreenHit(
			"game-" +
			SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
			SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
			"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
			"-pause");
		SingletonBehaviour<GameManager>.instance.Pause();
		currentMenu = panelPause;

		panelGame.SetActive(false);
		panelPause.SetActive(true);
		AnimatePanel(panelPause);

		backAction = Resume;
	}

	public void Resume()
	{
		GoogleAnalytics.Client.SendScreenHit(
			"game-" +
			SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
			SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
			"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1));
		SingletonBehaviour<GameManager>.instance.Resume();
		panelPause.SetActive(false);
		panelGame.SetActive(true);

		backAction = Pause;
	}

	public void EndMultiplayerGame()
	{
		multiplayerGame = false;
		backAction = null;
	}

	/// <summary>
	/// Logs the exit as a game-over or pause "home" event, clears inGame so BackFromLevels and
	/// Start treat later visits as menu navigation, then shows ride selection.
	/// </summary>
	public void LoadMainMenu()
	{
		GoogleAnalytics.Client.SendScreenHit("Main");
		if (panelSummary.activeSelf || panelSummaryFailed.activeSelf)
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
				"-gameover-home",
				String.Empty,
				-1);
		}
		else
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
				"-pause-home",
				String.Empty,
				-1);
		}

		backAction = null;

		SingletonBehaviour<GameManager>.instance.inGame = false;
		DisableAll();
		EnterChooseRide();
	}

	/// <summary>
	/// backAction is cleared before the multiplayer check, so a multiplayer retry during a game
	/// only disables Escape and returns.
	/// </summary>
	public void Retry()
	{
		backAction = null;
		if (SingletonBehaviour<GameManager>.instance.inGame && multiplayerGame)
		{
			return;
		}
		if (panelSummary.activeSelf || panelSummaryFailed.activeSelf)
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
				"-gameover-retry",
				String.Empty,
				-1);
		}
		else
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
				"-pause-retry",
				String.Empty,
				-1);
		}

		DisableAll();
		SingletonBehaviour<GameManager>.instance.StartGame();
	}

	/// <summary>
	/// Handler for GameManager.OnGameEnd. Outside multiplayer it counts game overs for the rate
	/// dialog, then fills the win or fail summary from GameManager's stored records and the timer.
	/// In multiplayer only DisableAll runs.
	/// </summary>
	public void GameOver(bool win)
	{
		GoogleAnalytics.Client.SendScreenHit(
			"game-" +
			SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
			SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
			"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
			"-gameover");

		DisableAll();

		backAction = null;
		if (multiplayerGame)
		{
		}
		else
		{
			GoCount++;
			// The first dialog appears at the third game over and resets the count. The second
			// needs six more game overs after that, because the reset stops the next check passing
			// in the same call. The stored stage (0, 1, 2) keeps each dialog to one showing.
			if (GoCount >= 3 && PlayerPrefs.GetInt("FirstRateQuestion", 0) == 0)
			{
				PlayerPrefs.SetInt("FirstRateQuestion", 1);
				RateUs.ShowRateDialog();
				GoCount = 0;
			}
			if (GoCount >= 6 && PlayerPrefs.GetInt("FirstRateQuestion", 0) == 1)
			{
				PlayerPrefs.SetInt("FirstRateQuestion", 2);
				RateUs.ShowRateDialog();
			}
			if (win)
			{
				currentMenu = panelSummary;
				summaryScore.text = SingletonBehaviour<GameManager>.instance.levelScores[SingletonBehaviour<GameManager>.instance.selectedCar][SingletonBehaviour<GameManager>.instance.currentLevel].ToString();
				// Times are stored in seconds and shown as minutes:seconds. For example, 75
				// seconds gives Minutes 1 and Seconds 15, shown as "01:15".
				summaryBestTime.text = TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.levelTimes[SingletonBehaviour<GameManager>.instance.selectedCar][SingletonBehaviour<GameManager>.instance.currentLevel]).Minutes.ToString("00") + ":" + TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.levelTimes[SingletonBehaviour<GameManager>.instance.selectedCar][SingletonBehaviour<GameManager>.instance.currentLevel]).Seconds.ToString("00");
				summaryTime.text = TimeSpan.FromSeconds(timer.guiTime).Minutes.ToString("00") + ":" + TimeSpan.FromSeconds(timer.guiTime).Seconds.ToString("00");
				summaryTargetTime.text = TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.targetTimes[SingletonBehaviour<GameManager>.instance.currentLevel]).Minutes.ToString("00") + ":" + TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.targetTimes[SingletonBehaviour<GameManager>.instance.currentLevel]).Seconds.ToString("00");
				summaryLevel.text = "MISSION " + (SingletonBehaviour<GameManager>.instance.currentLevel + 1);

				// All stars are turned on, then those from index timer.score upward are turned
				// off. For example, score 2 with three stars leaves stars 0 and 1 lit.
				foreach (UISprite s in summaryStars)
				{
					s.enabled = true;
				}


				for (int i = timer.score; i < summaryStars.Length; i++)
				{
					summaryStars[i].enabled = false;
				}
				panelSummary.SetActive(true);
				AnimatePanel(panelSummary);
			}
			else
			{
				currentMenu = panelSummaryFailed;
				summaryFailedBestTime.text = TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.levelTimes[SingletonBehaviour<GameManager>.instance.selectedCar][SingletonBehaviour<GameManager>.instance.currentLevel]).Minutes.ToString("00") + ":" + TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.levelTimes[SingletonBehaviour<GameManager>.instance.selectedCar][SingletonBehaviour<GameManager>.instance.currentLevel]).Seconds.ToString("00");
				summaryFailedTargetTime.text = TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.targetTimes[SingletonBehaviour<GameManager>.instance.currentLevel]).Minutes.ToString("00") + ":" + TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.targetTimes[SingletonBehaviour<GameManager>.instance.currentLevel]).Seconds.ToString("00");
				summaryFailedLevel.text = "MISSION " + (SingletonBehaviour<GameManager>.instance.currentLevel + 1);
				panelSummaryFailed.SetActive(true);
				AnimatePanel(panelSummaryFailed);
			}
		}
	}

	/// <summary>
	/// Shows the large level banner and sets the small label, both zero-padded (level index 4 shows
	/// "LEVEL 05"). The banner hides after 2.5 s through Invoke, which uses scaled time and so
	/// waits while the game is paused.
	/// </summary>
	private void ShowLevel()
	{
		bigLevel.transform.parent.gameObject.SetActive(true);
		smallLevel.text = "LEVEL " + (SingletonBehaviour<GameManager>.instance.currentLevel + 1).ToString("00");
		bigLevel.text = "LEVEL " + (SingletonBehaviour<GameManager>.instance.currentLevel + 1).ToString("00");
		Invoke("DelayedLevelHide", 2.5f);
	}

	private void DelayedLevelHide()
	{
		bigLevel.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Handler for GameManager.OnGameStart. It hides the ad banner, shows the HUD with the level
	/// banner, makes Escape pause, and hides the parking bar until UpdateProgressBar shows it.
	/// </summary>
	private void OnGameStart()
	{
		SingletonBehaviour<AdMobController>.instance.HideBanner();
		DisableAll();
		ShowLevel();
		backAction = Pause;
		panelGame.SetActive(true);
		DisableProgressBar();
	}

	#endregion
	#region Shop

	public void RestorePruchases()
	{
		SingletonBehaviour<ShopController>.instance.RestorePurchases();
	}

	/// <summary>
	/// Opened over the buy-continue or unlock-level panel when no video ad is available. The flag
	/// records which of the two to restore on close.
	/// </summary>
	public void VideoNotAvailable(bool continueAd = false)
	{
		adForContinue = continueAd;
		panelAdNotAvailable.SetActive(true);
		panelBuyContinue.SetActive(false);
		panelUnlockLevel.SetActive(false);
		backAction = CloseVideoNotAvailable;
	}

	public void CloseVideoNotAvailable()
	{
		panelAdNotAvailable.SetActive(false);
		if (adForContinue)
		{
			backAction = CloseBuyProtections;
			panelBuyContinue.SetActive(true);
		}
		else
		{
			backAction = CloseUnlockLevel;
			panelUnlockLevel.SetActive(true);
		}
		// Reset so a later call without the argument defaults to the unlock-level panel.
		adForContinue = false;
	}

	#endregion
	#region Other Buttons

	/// <summary>
	/// Logs a game-over event if a summary is visible, otherwise a main-menu event, then opens an
	/// external page in the browser.
	/// </summary>
	public void ShowMoreGames()
	{
		if (panelSummary.activeSelf || panelSummaryFailed.activeSelf)
		{
			GoogleAnalytics.Client.SendEventHit(
				"Buttons",
				"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
				SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
				"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
				"-gameover-moreapps",
				String.Empty,
				-1);
		}
		else
		{
			GoogleAnalytics.Client.SendEventHit("Buttons", "Main-MoreApps", String.Empty, -1);
		}

		Application.OpenURL("http://weltenex.example/more-apps/index.php?id=android");
	}

	public void CloseMoreGames()
	{
	}

	public void SharingReplay()
	{
		GoogleAnalytics.Client.SendEventHit(
			"Buttons", "game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
			SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
			"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) + "-gameover-everyplay", String.Empty, -1);
		Everyplay.ShowSharingModal();
	}

	public void ShowReplay()
	{
		GoogleAnalytics.Client.SendEventHit("Buttons", "Main-Everyplay", String.Empty, -1);
		if (Everyplay.IsSupported())
		{
			Everyplay.Show();
		}
	}

	#endregion
	#region Continue

	/// <summary>
	/// Handler for GameManager.OnShowContinue. It silences the vehicle, pauses replay recording
	/// outside multiplayer, and freezes the game with Time.timeScale 0. Escape is disabled because
	/// the player must choose continue or cancel.
	/// </summary>
	public void ShowContinue()
	{
		backAction = null;

		SingletonBehaviour<VehicleManager>.instance.currentVehicle.SoundOff();

		if (Everyplay.IsSupported() && Everyplay.IsRecordingSupported() && !multiplayerGame)
		{
			Everyplay.PauseRecording();
		}

		Time.timeScale = 0f;

		// Shows "unlimited" when the mode allowance is -1 or protection has been bought, otherwise
		// the remaining count.
		protectionsFromGameModeLabel.text = SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode == -1 || SingletonBehaviour<GameManager>.instance.crashProtectionBought ? "unlimited" : 
			SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode.ToString();

		panelGame.SetActive(false);
		panelContinue.SetActive(true);
		AnimatePanel(panelContinue);
	}

	public void CancelContinue()
	{
		SingletonBehaviour<GameManager>.instance.GameOver(false);
	}

	/// <summary>
	/// Checks in this order: baby and kids modes always continue; otherwise one mode protection is
	/// used if any remain (for example 2 becomes 1); otherwise a bought protection continues;
	/// otherwise the buy panel opens.
	/// </summary>
	public void UseContinue()
	{
		if (SingletonBehaviour<GameManager>.instance.selectedMode == GameManager.GameModes.baby || SingletonBehaviour<GameManager>.instance.selectedMode == GameManager.GameModes.kids)
		{
			SingletonBehaviour<GameManager>.instance.ResumeFromContinue();
		}
		else
		{
			if (SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode > 0)
			{
				SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode--;
				SingletonBehaviour<GameManager>.instance.ResumeFromContinue();
			}
			else
			{
				if (SingletonBehaviour<GameManager>.instance.crashProtectionBought)
				{
					SingletonBehaviour<GameManager>.instance.ResumeFromContinue();
				}
				else
				{
					ShowBuyProtections();
				}
			}
		}
	}

	private void ShowBuyProtections()
	{
		panelContinue.SetActive(false);
		panelBuyContinue.SetActive(true);
		AnimatePanel(panelBuyContinue);
		backAction = CloseBuyProtections;
	}

	/// <summary>
	/// Returns from the buy panel to the continue panel, with Escape disabled again as in
	/// ShowContinue.
	/// </summary>
	public void CloseBuyProtections()
	{
		backAction = null;
		panelBuyContinue.SetActive(false);
		panelContinue.SetActive(true);
		AnimatePanel(panelContinue);
	}

	/// <summary>
	/// The flag tells VideoAdsController that a finished ad grants a continue rather than a level
	/// unlock.
	/// </summary>
	public void ShowAdForContinue()
	{
		VideoAdsController.instance.adForContinue = true;
		VideoAdsController.instance.ShowVideoAd();
	}

	/// <summary>
	/// Handler for GameManager.OnResumeFromContinue. The vehicle is stopped and respawned before
	/// Time.timeScale returns to 1, so physics resumes from the respawn point. Recording, HUD,
	/// sound and the Escape-to-pause handler are then restored.
	/// </summary>
	public void ResumeFromContinue()
	{
		SingletonBehaviour<VehicleManager>.instance.currentVehicle.Stop();
		SingletonBehaviour<VehicleManager>.instance.currentVehicle.RespawnAfterContinue();
		SingletonBehaviour<VehicleManager>.instance.currentVehicle.ResumeFromContinue();

		Time.timeScale = 1f;

		if (Everyplay.IsSupported() && Everyplay.IsRecordingSupported() && !multiplayerGame)
		{
			Everyplay.ResumeRecording();
		}

		panelContinue.SetActive(false);
		panelBuyContinue.SetActive(false);

		panelGame.SetActive(true);

		SingletonBehaviour<VehicleManager>.instance.currentVehicle.SoundOn();

		backAction = Pause;
	}

	#endregion
	#region Help

	/// <summary>
	/// Hides the pause panel and always opens help at page 0. Escape closes help back to Pause.
	/// </summary>
	public void OpenHelp()
	{
		GoogleAnalytics.Client.SendEventHit(
			"Buttons",
			"game-" + SingletonBehaviour<GameManager>.instance.GetRideAsName() + "-" +
			SingletonBehaviour<GameManager>.instance.selectedMode + "-" +
			"level-" + (SingletonBehaviour<GameManager>.instance.currentLevel + 1) +
			"-pause-help",
			String.Empty,
			-1);
		backAction = CloseHelp;
		panelPause.SetActive(false);
		helpIdx = 0;
		panelsHelp[helpIdx].SetActive(true);
		AnimatePanel(panelsHelp[helpIdx]);
	}

	public void HelpNextPage()
	{
		panelsHelp[helpIdx].SetActive(false);
		// Wraps around the pages. With three pages, next from 2 goes to 0 and previous from 0 goes
		// to 2.
		helpIdx = helpIdx == panelsHelp.Length - 1 ? 0 : helpIdx + 1;
		panelsHelp[helpIdx].SetActive(true);
		AnimatePanel(panelsHelp[helpIdx]);
	}

	public void HelpPreviousPage()
	{
		panelsHelp[helpIdx].SetActive(false);
		helpIdx = helpIdx == 0 ? panelsHelp.Length - 1 : helpIdx - 1;
		panelsHelp[helpIdx].SetActive(true);
		AnimatePanel(panelsHelp[helpIdx]);
	}

	public void CloseHelp()
	{
		panelsHelp[helpIdx].SetActive(false);
		panelPause.SetActive(true);
		AnimatePanel(panelPause);
		backAction = Resume;
	}

	#endregion
	#endregion
	#region Settings

	/// <summary>
	/// Sensitivity is kept between 0 and 10. Each change updates the stored setting and redraws the
	/// grid.
	/// </summary>
	public void SensitivityUp()
	{
		if (SingletonBehaviour<GameManager>.instance.settings.sensitivity < 10)
		{
			SingletonBehaviour<GameManager>.instance.settings.sensitivity++;
			UpdateSensitivityGrid();
		}
	}

	public void SensitivityDown()
	{
		if (SingletonBehaviour<GameManager>.instance.settings.sensitivity > 0)
		{
			SingletonBehaviour<GameManager>.instance.settings.sensitivity--;
			UpdateSensitivityGrid();
		}
	}

	/// <summary>
	/// Lights the sprites with index below the sensitivity. For example, sensitivity 4 lights
	/// sprites 0 to 3, and 0 lights none.
	/// </summary>
	private void UpdateSensitivityGrid()
	{
		for (int i = 0; i < sensitivitySprites.Count; i++)
		{
			if (i <= SingletonBehaviour<GameManager>.instance.settings.sensitivity - 1)
				sensitivitySprites[i].enabled = true;
			else
				sensitivitySprites[i].enabled = false;
		}
	}

	#endregion

	#region Parking

	public UISprite progressBarValue;
	public UILabel parkingSpeedLabel;
	public UILabel parkingEngineWarning;
	public UILabel parkingAcc;
	public GameObject progressBar;

	/// <summary>
	/// level is a 0 to 1 fill fraction shown as a truncated percent (0.437 gives "43%"). Speed is
	/// shown as an absolute value, so reversing reads positive, in km/h for cars or kn/h for boats.
	/// Other vehicle types leave the speed label unchanged. The warning is visible while the engine
	/// is on.
	/// </summary>
	public void UpdateProgressBar(float level, float currentSpeed, bool engineOn)
	{
		progressBar.SetActive(true);

		progressBarValue.fillAmount = level;
		parkingAcc.text = (int)(level * 100f) + "%";
		switch (SingletonBehaviour<VehicleManager>.instance.vehicleType)
		{
			case VehicleManager.VehicleTypes.cars:
				parkingSpeedLabel.text = "Speed: " + Mathf.Abs(currentSpeed).ToString ("0.00") + " km/h ( max " + Mathf.Abs(SingletonBehaviour<VehicleManager>.instance.currentVehicle.minParkingSpeed) + "km/h )";
				break;
			case VehicleManager.VehicleTypes.boats:
				parkingSpeedLabel.text = "Speed: " + Mathf.Abs(currentSpeed).ToString ("0.00") + " kn/h ( max " + Mathf.Abs(SingletonBehaviour<VehicleManager>.instance.currentVehicle.minParkingSpeed) + "kn/h )";
				break;
		}
		if (engineOn)
			parkingEngineWarning.enabled = true;
		else
			parkingEngineWarning.enabled = false;
	}

	public void DisableProgressBar()
	{
		progressBar.SetActive(false);
	}

	#endregion

	#region Leaderboards
/// <summary>
/// Writes the same rank to every world-rank label, so all screens showing it stay in sync.
/// </summary>
public void UpdateRank(int rank)
{
	foreach (UILabel l in worldRanks)
	{
		l.text = rank.ToString();
	}
}

public void OpenLeaderboards()
{
}

	#endregion

	#region MultiplayerScene

	public void SelectMultiplayerGame()
	{
		GoogleAnalytics.Client.SendScreenHit("Multiplayer");
	}

	#endregion
}
