using UnityEngine;
using Xunit;

public class GameFlowTests : GameTest
{
	private void Win(float time)
	{
		gui.timer.guiTime = time;
		game.GameOver(true);
	}

	[Fact]
	public void SummaryShowsTimesScoreAndStarsAndLeadsOn()
	{
		Fly();
		Win(40);
		string screen = Show();
		Assert.Contains("Level: MISSION 1", screen);
		Assert.Contains("Time: 00:40", screen);
		Assert.Contains("Target Time: 00:30", screen);
		Assert.Contains("Best Time: 00:40", screen);
		Assert.Contains("Score: 2", screen);
		Assert.Contains("Stars: 2", screen);
		Run("click NextLevel");
		Assert.Equal(1, game.currentLevel);
		Assert.True(game.inGame && !game.gameEnded);
		Run("click Retry");
		Assert.Equal(1, game.currentLevel);
		Run("click Pause", "click EnterLevels");
		Assert.True(gui.panelLevels.activeSelf);
		Run("click LoadMainMenu");
		Assert.True(gui.panelChooseRide.activeSelf && !game.inGame);
	}

	[Fact]
	public void RateDialogAfterTheThirdAndTheSixthGameOver()
	{
		Fly();
		for (int i = 1; i <= 9; i++)
		{
			game.GameOver(false);
			Assert.Equal(i == 3 || i == 9, Printed().Contains("[Dialog] Enjoying the game?"));
			Run("click Retry");
		}
		Run("dialog yes");
		Assert.Contains("[Application] opens market://", Printed());
	}

	[Fact]
	public void ContinueByModeByProtectionsByPurchaseOrVideoElseFailed()
	{
		game.selectedMode = GameManager.GameModes.fun;
		Fly();
		Run("collide Obstacle");
		Assert.Contains("Protections: 3", Show());
		Run("click UseContinue");
		Assert.Equal(2, game.crashProtectionsFromMode);

		game.selectedMode = GameManager.GameModes.normal;
		Run("click Retry", "collide Obstacle", "click UseContinue");
		Assert.True(gui.panelBuyContinue.activeSelf);
		Run("click ShowAdForContinue");
		Assert.True(gui.panelGame.activeSelf && plane.gameObject.activeSelf);

		IAP.paid = true;
		Run("collide Obstacle", "click UseContinue", "press protection", "dialog yes");
		Assert.True(game.crashProtectionBought && gui.panelContinue.activeSelf);
		Run("click UseContinue");
		Assert.True(plane.gameObject.activeSelf);

		Run("collide Obstacle", "click CancelContinue");
		Assert.True(gui.panelSummaryFailed.activeSelf && game.gameEnded && !game.win);
	}

	[Fact]
	public void GameOverCountsOnceAndOnlyAWinUnlocksTheNextLevel()
	{
		Fly();
		game.GameOver(false);
		Win(10);
		Assert.False(game.win);
		Assert.Equal(0, game.levelsUnlocked[game.selectedCar][1]);
		Run("click Retry");
		Win(10);
		Assert.Equal(1, game.levelsUnlocked[game.selectedCar][1]);
	}

	[Fact]
	public void ShowContinueOncePerCrashOrEmptyTank()
	{
		int shown = 0;
		System.Action count = () => shown++;
		GameManager.OnShowContinue += count;
		try
		{
			game.selectedMode = GameManager.GameModes.kids;
			Fly();
			Run("collide Obstacle", "frames 10");
			plane.fuelTime = 3;
			Run("click UseContinue", "frames 60");
			Assert.Equal(1, shown);
			Run("frames 60");
			Assert.Equal(2, shown);
		}
		finally
		{
			GameManager.OnShowContinue -= count;
		}
	}

	[Fact]
	public void StarsFollowTheTargetTimeAndTheBestTimeIsKeptUntilBeaten()
	{
		Fly();
		int[] stars = new int[3];
		float[] times = { 30, 45, 46 };
		for (int i = 0; i < times.Length; i++)
		{
			gui.timer.guiTime = times[i];
			stars[i] = gui.timer.score;
		}
		Assert.Equal(new[] { 3, 2, 1 }, stars);
		Win(20);
		Run("click Retry");
		Win(25);
		Assert.Equal(20, game.levelTimes[game.selectedCar][0]);
		Run("click Retry");
		Win(12);
		Assert.Equal(12, game.levelTimes[game.selectedCar][0]);
	}
}
