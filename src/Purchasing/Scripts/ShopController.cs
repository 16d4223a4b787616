/*
 * Applies the effect of each shop item through ConsumeProduct, which is used both for new
 * purchases and for restores. RestorePurchases maps each restored store product ID back to its
 * item through PluginsConfiguration.shopProductsAndroid and replays it. An unlock-level purchase
 * only takes effect if levelToUnlock was set to a level index beforehand.
 */
using UnityEngine;
using System.Linq;

public class ShopController : SingletonBehaviour<ShopController>
{
	//the level that the unlock level product opens
	[HideInInspector]
	public int levelToUnlock = -1;

	//gives what was bought
	public void ConsumeProduct(PluginsConfiguration.ShopItems item)
	{
		GameManager gameManager = SingletonBehaviour<GameManager>.instance;
		switch (item)
		{
			case PluginsConfiguration.ShopItems.unlockLevel:
				// At -1 no level is waiting, so the purchase changes nothing and the unlock panel
				// stays as it is.
				if (levelToUnlock != -1)
				{
					gameManager.UnlockLevel(levelToUnlock);
					levelToUnlock = -1;
					SingletonBehaviour<GUIController>.instance.CloseUnlockLevel();
				}
				break;
			case PluginsConfiguration.ShopItems.removeAds:
				RemoveAds();
				break;
			case PluginsConfiguration.ShopItems.protection:
				gameManager.crashProtectionBought = true;
				// Closes Buy Continue only when that panel is showing; otherwise the protection is
				// just recorded.
				if (SingletonBehaviour<GUIController>.instance.panelBuyContinue.activeSelf)
				{
					SingletonBehaviour<GUIController>.instance.CloseBuyProtections();
				}
				break;
			case PluginsConfiguration.ShopItems.modeBaby:
				// Each mode purchase also removes ads.
				gameManager.selectedMode = GameManager.GameModes.baby;
				RemoveAds();
				break;
			case PluginsConfiguration.ShopItems.modeFun:
				gameManager.selectedMode = GameManager.GameModes.fun;
				RemoveAds();
				break;
			case PluginsConfiguration.ShopItems.modeKids:
				gameManager.selectedMode = GameManager.GameModes.kids;
				RemoveAds();
				break;
			case PluginsConfiguration.ShopItems.modeAll:
				// UnlockLevel writes to selectedCar's table, so this unlocks every level for the
				// current ride only.
				for (int i = 0; i < gameManager.levels; i++)
				{
					gameManager.UnlockLevel(i);
				}
				gameManager.crashProtectionBought = true;
				RemoveAds();
				break;
		}
	}

	private void RemoveAds()
	{
		SingletonBehaviour<AdMobController>.instance.HideBanner();
		SingletonBehaviour<GameManager>.instance.removeAds = true;
	}

	//gives back each owned product that is not used up when bought
	public void RestorePurchases()
	{
		IAP.restoreCompletedTransactions((productId) =>
		{
			// First throws InvalidOperationException for an ID that no item maps to.
			PluginsConfiguration.ShopItems item = PluginsConfiguration.shopProductsAndroid.First(p => p.Value == productId).Key;
			if (item != PluginsConfiguration.ShopItems.unlockLevel)
			{
				ConsumeProduct(item);
			}
		});
	}
}
