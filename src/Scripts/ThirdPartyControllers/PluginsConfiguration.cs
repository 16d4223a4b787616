/*
 * Holds the ad network identifiers, the list of shop items, and the Android store product ID for
 * each item.
 */
using System.Collections.Generic;

public static class PluginsConfiguration
{
	public const string adColonyAppVersion = "version:1.0,store:google";
	public const string adColonyAndroidAppId = "app-adcolony-android-id";
	public const string adColonyAndroidZoneId = "zone-adcolony-android-id";

	public const string adMobAndroidInterstitialId = "admob-android-interstitial-id";
	public const string adMobIOSInterstitialId = "admob-ios-interstitial-id";
	public const string adMobAndroidUnitId = "admob-android-banner-id";
	public const string adMobIOSUnitId = "admob-ios-banner-id";

	public enum ShopItems
	{
		/// <summary>
		/// Scene.BuildGUI creates one shop button for each value listed here.
		/// </summary>
		modeBaby, modeFun, modeKids, unlockLevel, removeAds, protection, modeAll
	}

	/// <summary>
	/// RestorePurchases searches this table by value, so each ID must be unique and every
	/// restorable item must have an entry.
	/// </summary>
	public static readonly Dictionary<ShopItems, string> shopProductsAndroid = new Dictionary<ShopItems, string>
	{
		{ ShopItems.modeBaby, "com.weltenex.flyingplanes.modebaby" },
		{ ShopItems.modeFun, "com.weltenex.flyingplanes.modefun" },
		{ ShopItems.modeKids, "com.weltenex.flyingplanes.modekids" },
		{ ShopItems.unlockLevel, "com.weltenex.flyingplanes.unlocklevel" },
		{ ShopItems.removeAds, "com.weltenex.flyingplanes.removeads" },
		{ ShopItems.protection, "com.weltenex.flyingplanes.protection" },
		{ ShopItems.modeAll, "com.weltenex.flyingplanes.modeall" },
	};
}
