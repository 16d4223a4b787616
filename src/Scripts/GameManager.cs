/*
 * Holds the session and progress state, per ride and per level, and announces game start, continue
 * offers, resumes and game end through static events. StartGame resets the round flags,
 * checkpoints, vehicle and timer in that order before raising OnGameStart. ShowContinue and
 * GameOver each let through at most one call per round. On a win, GameOver records the best time
 * and the best score and stars, then unlocks the next level.
 */
using UnityEngine;
using System;

public class GameManager : SingletonBehaviour<GameManager>
{
	public static event Action OnGameStart;
	public static event Action<bool> OnGameEnd;
	public static event Action OnShowContinue;
	public static event Action OnResumeFromContinue;

	public enum GameModes
	{
		normal, fun, kids, baby
	}

	[Serializable]
	public class Settings
	{
		[Range(0, 10)]
		public int sensitivity = 5;
		public bool muteFX;
	}

	public GameModes selectedMode;
	public Settings settings = new Settings();
	public bool musicSound;
	public bool removeAds;
	public bool crashProtectionBought;
	//continues left from the selected mode, -1 = unlimited
	[HideInInspector]
	public int crashProtectionsFromMode;
	private const int funModeProtections = 3;

	[HideInInspector]
	public bool inGame;
	[HideInInspector]
	public bool gameEnded;
	[HideInInspector]
	public bool win;

	/// <summary>
	/// Indexes the outer dimension of the per-ride tables; it is a VehicleTypes value cast to int.
	/// </summary>
	public int selectedCar = (int)VehicleManager.VehicleTypes.planes;
	public int currentLevel;
	public int levels = 10;
	public float[] targetTimes;

	//per ride and level; 1 = unlocked
	public int[][] levelsUnlocked;
	public int[][] levelScores;
	public int[][] levelStars;
	public float[][] levelTimes;

	private bool continueShown;
	private int crashCalls;

	/// <summary>
	/// The tables are sized from levels when Awake runs, so changing levels afterwards does not
	/// resize them. Level 0 starts unlocked for every ride.
	/// </summary>
	void Awake()
	{
		int rides = Enum.GetValues(typeof(VehicleManager.VehicleTypes)).Length;
		levelsUnlocked = new int[rides][];
		levelScores = new int[rides][];
		levelStars = new int[rides][];
		levelTimes = new float[rides][];
		for (int i = 0; i < rides; i++)
		{
			levelsUnlocked[i] = new int[levels];
			levelsUnlocked[i][0] = 1;
			levelScores[i] = new int[levels];
			levelStars[i] = new int[levels];
			levelTimes[i] = new float[levels];
		}
	}

	public string GetRideAsName()
	{
		return ((VehicleManager.VehicleTypes)selectedCar).ToString();
	}

	public void StartGame()
	{
		inGame = true;
		gameEnded = false;
		win = false;
		continueShown = false;
		Time.timeScale = 1f;
		// Fun mode gives 3 continues, normal mode 0, and kids or baby mode -1, which means
		// unlimited.
		crashProtectionsFromMode = selectedMode == GameModes.fun ? funModeProtections : selectedMode == GameModes.normal ? 0 : -1;

		// The checkpoints are reset and the vehicle stopped, activated and resumed before the
		// timer is zeroed and listeners are told the game started.
		SingletonBehaviour<ParkingArea>.instance.ResetCheckpoints();
		BaseVehicle vehicle = SingletonBehaviour<VehicleManager>.instance.currentVehicle;
		vehicle.Stop();
		vehicle.RespawnAfterContinue();
		vehicle.ResumeFromContinue();
		SingletonBehaviour<GUIController>.instance.timer.guiTime = 0;

		if (OnGameStart != null)
		{
			OnGameStart();
		}
	}

	public void Pause()
	{
		Time.timeScale = 0f;
	}

	public void Resume()
	{
		Time.timeScale = 1f;
	}

	//fuelRunOut: the tank is empty (called each frame while it is); else a crash, called twice: now and after the explosion
	public void ShowContinue(bool fuelRunOut)
	{
		// Only crash calls are counted: the 1st and 3rd crash calls pass and the 2nd and 4th are
		// dropped, so each pair of calls for one crash yields one offer. Fuel calls bypass the
		// counter entirely.
		if (!fuelRunOut && crashCalls++ % 2 == 1)
		{
			return;
		}
		// continueShown blocks repeat offers until ResumeFromContinue or StartGame clears it.
		if (continueShown || gameEnded || !inGame)
		{
			return;
		}
		continueShown = true;
		if (OnShowContinue != null)
		{
			OnShowContinue();
		}
	}

	public void ResumeFromContinue()
	{
		continueShown = false;
		if (OnResumeFromContinue != null)
		{
			OnResumeFromContinue();
		}
	}

	public void GameOver(bool win)
	{
		// Only the first call in a round takes effect, so a late crash cannot turn a win into a
		// loss.
		if (gameEnded)
		{
			return;
		}
		gameEnded = true;
		this.win = win;
		if (win)
		{
			Timer timer = SingletonBehaviour<GUIController>.instance.timer;
			// A stored 0 means no time has been recorded yet, so the first win always stores its
			// time.
			if (levelTimes[selectedCar][currentLevel] == 0 || timer.guiTime < levelTimes[selectedCar][currentLevel])
			{
				levelTimes[selectedCar][currentLevel] = timer.guiTime;
			}
			// Score and stars both take the timer's 1 to 3 rating and only ever rise.
			levelScores[selectedCar][currentLevel] = Mathf.Max(levelScores[selectedCar][currentLevel], timer.score);
			levelStars[selectedCar][currentLevel] = Mathf.Max(levelStars[selectedCar][currentLevel], timer.score);
			// Winning the last level, index 9 with ten levels, unlocks nothing.
			if (currentLevel < levels - 1)
			{
				UnlockLevel(currentLevel + 1);
			}
		}
		if (OnGameEnd != null)
		{
			OnGameEnd(win);
		}
	}

	public void UnlockLevel(int level)
	{
		// Level must be between 0 and levels - 1, or the array index throws.
		levelsUnlocked[selectedCar][level] = 1;
	}
}
