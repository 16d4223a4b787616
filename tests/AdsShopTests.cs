using UnityEngine;
using Xunit;

public class AdsShopTests : GameTest
{
	[Fact]
	public void MainMenuShowsAnInterstitialAndABannerThatAGameHides()
	{
		Fly();
		Assert.Contains("[AdMob] banner hidden", Printed());
		Run("click LoadMainMenu");
		string printed = Printed();
		Assert.Contains("[AdMob] interstitial", printed);
		Assert.Contains("[AdMob] SmartBanner", printed);
	}

	[Fact]
	public void NoAdsAreRequestedOnceAdsAreRemoved()
	{
		game.removeAds = true;
		Run("click LoadMainMenu");
		Assert.DoesNotContain("[AdMob]", Printed());
	}

	[Fact]
	public void VideoUnlocksTheLevelElseNotAvailable()
	{
		Run("click EnterChooseMode", "click EnterLevels", "click SelectLevel Level 04");
		AdColony.videosAvailable = false;
		Run("press WatchVideo");
		Assert.True(gui.panelAdNotAvailable.activeSelf);
		Run("click CloseVideoNotAvailable");
		Assert.True(gui.panelUnlockLevel.activeSelf);
		AdColony.videosAvailable = true;
		Run("press WatchVideo");
		Assert.Contains("[AdColony] video", Printed());
		Assert.Equal(1, game.levelsUnlocked[game.selectedCar][3]);
		Assert.True(gui.panelLevels.activeSelf);
	}

	[Fact]
	public void ShopDialogBuysNothingUnpaidAndGivesWhatWasPaidForAndRestored()
	{
		Run("click EnterShop", "press modeKids");
		Assert.Contains("[Dialog] Would you like to unlock Mode Kids?", Printed());
		Run("dialog yes");
		Assert.Contains("not paid", Printed());
		Assert.Equal(GameManager.GameModes.normal, game.selectedMode);
		Run("press modeAll", "dialog no");
		Assert.DoesNotContain("[IAP]", Printed());

		IAP.paid = true;
		Run("press modeKids", "dialog yes");
		Assert.True(game.selectedMode == GameManager.GameModes.kids && game.removeAds);
		Run("press modeAll", "dialog yes");
		Assert.True(game.crashProtectionBought);
		Assert.Equal(1, game.levelsUnlocked[game.selectedCar][9]);

		Engine.NewScene();
		Scene.Build();
		Run("click RestorePruchases");
		Assert.True(game.removeAds && game.crashProtectionBought);
		Assert.Equal(1, game.levelsUnlocked[game.selectedCar][9]);
	}

	[Fact]
	public void BoughtUnlockOpensTheLevelAskedFor()
	{
		IAP.paid = true;
		Run("click EnterChooseMode", "click EnterLevels", "click SelectLevel Level 05", "press unlockLevel", "dialog yes");
		Assert.Equal(new[] { 1, 0, 0, 0, 1 }, game.levelsUnlocked[game.selectedCar][0..5]);
		Assert.True(gui.panelLevels.activeSelf);
	}

	[Fact]
	public void RestoreThatOwnsNothingGivesNothing()
	{
		Run("click EnterShop", "click RestorePruchases");
		Assert.False(game.removeAds || game.crashProtectionBought);
		Assert.Equal(GameManager.GameModes.normal, game.selectedMode);
	}
}
