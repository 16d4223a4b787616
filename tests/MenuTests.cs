/*
 * Drives the menus with scripted clicks, key presses and frame steps through Run, then checks the
 * screen text from Show, panel flags, game state, time scale and printed log lines. Escape steps
 * back one screen at a time and quits from the ride screen.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenuLeadsToModesSettingsAndShopAndEscapeGoesBackThenQuits()
	{
		Run("click EnterChooseMode");
		Assert.StartsWith("[Choose Mode]", Show());
		Run("key escape");
		Assert.StartsWith("[Choose Ride]", Show());
		// Settings and Shop opened from Choose Mode return to it on escape.
		Run("click EnterChooseMode", "click EnterSettings", "key escape");
		Assert.True(gui.panelChooseMode.activeSelf);
		Run("click EnterShop", "key escape");
		Assert.True(gui.panelChooseMode.activeSelf);
		Run("key escape");
		Assert.True(gui.panelChooseRide.activeSelf);
		Run("key escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LevelGridShowsLocksScoresAndStarsAndStartsOnlyUnlockedLevels()
	{
		// Seeding level index 0 of the selected car makes Level 01 show score and stars, while
		// Level 02 stays at 0 and locked.
		game.levelScores[game.selectedCar][0] = 2;
		game.levelStars[game.selectedCar][0] = 2;
		Run("click EnterChooseMode", "click EnterLevels");
		string screen = Show();
		Assert.Contains("Level 01\n    Label - score: 2\n    Stars: 2\n  Level 02\n    Label - score: 0\n    locked", screen.Replace("\r", ""));
		// A locked level opens the unlock panel instead of starting play.
		Run("click SelectLevel Level 02");
		Assert.True(gui.panelUnlockLevel.activeSelf);
		Assert.False(game.inGame);
		Run("click CloseUnlockLevel", "click SelectLevel Level 01");
		Assert.True(game.inGame);
		Assert.Contains("Level: LEVEL 01", Show());
	}

	[Fact]
	public void PauseStopsTimeAndHelpPagesTurnBothWays()
	{
		Fly();
		Run("click Pause", "frames 30");
		Assert.Equal(0, Time.timeScale);
		// Previous from the first help page wraps to index 2, and two Next steps from there reach
		// index 1.
		Run("click OpenHelp", "click HelpPreviousPage");
		Assert.True(gui.panelsHelp[2].activeSelf);
		Run("click HelpNextPage", "click HelpNextPage");
		Assert.True(gui.panelsHelp[1].activeSelf);
		// Two escapes close Settings and then the pause, restoring a time scale of 1.
		Run("click CloseHelp", "click EnterSettings", "key escape", "key escape");
		Assert.Equal(1, Time.timeScale);
		Assert.True(gui.panelGame.activeSelf);
	}

	[Fact]
	public void SensitivityStaysWithinZeroToTenAndSetsTheSteeringRate()
	{
		Run("click EnterSettings");
		// Twelve clicks overshoot, so the clamp at 10 is tested, and later at 0.
		for (int i = 0; i < 12; i++) Run("click SensitivityUp");
		Assert.Contains("Sensitivity: 10", Show());
		Fly();
		Run("press TurnLeft", "frames 3");
		float fast = TouchSteering.instance.headingPointOffset.x;
		Run("release TurnLeft", "frames 60");
		for (int i = 0; i < 12; i++) Run("click SensitivityDown");
		Assert.Equal(0, game.settings.sensitivity);
		Run("press TurnLeft", "frames 3");
		// At sensitivity 0 the left offset after 3 frames is smaller but still negative.
		Assert.True(fast < TouchSteering.instance.headingPointOffset.x && TouchSteering.instance.headingPointOffset.x < 0);
	}

	[Fact]
	public void ReplaysMoreGamesAndWorldRank()
	{
		Run("click ShowReplay", "click SharingReplay", "click ShowMoreGames", "click UpdateRank 12");
		string printed = Printed();
		Assert.Contains("[Everyplay] replays shown", printed);
		Assert.Contains("[Everyplay] sharing", printed);
		Assert.Contains("[Application] opens http://weltenex.example/more-apps", printed);
		Assert.Contains("World Rank: 12", Show());
	}
}
