/*
 * Drives the Prime31 AdMob plugin. ShowAd only requests an interstitial, and the received-ad
 * handler displays it as soon as it loads. ShowBanner creates one bottom smart banner, which stays
 * until HideBanner destroys it. All three public methods return at once while GameManager's
 * removeAds is set.
 */
using Prime31;

public class AdMobController : SingletonBehaviour<AdMobController>
{
	public bool testing = false;
	private bool bannerShown = false;
	private bool interstitialShown = false;

	void Awake()
	{
		AdMob.receivedAdEvent += ()=>{

        };

		AdMob.failedToReceiveAdEvent += ( error )=>{

        };

		AdMob.interstitialReceivedAdEvent += ()=>
		{
			AdMob.displayInterstital();
        };
		
		AdMob.interstitialFailedToReceiveAdEvent += ( error )=>{

        };
	}

	public void ShowAd()
	{
		if (SingletonBehaviour<GameManager>.instance.removeAds)
		{
			return;
		}

		AdMob.requestInterstital(PluginsConfiguration.adMobAndroidInterstitialId, PluginsConfiguration.adMobIOSInterstitialId);
	}

	public void ShowBanner()
	{		
		if (SingletonBehaviour<GameManager>.instance.removeAds)
		{
			return;
		}

		// bannerShown stops repeated calls from creating a second banner.
		if (!bannerShown)
		{
			bannerShown =true;
			AdMob.createBanner(PluginsConfiguration.adMobIOSUnitId, PluginsConfiguration.adMobAndroidUnitId, AdMobBanner.SmartBanner, AdMobLocation.BottomCenter);
		}
	}

	public void HideBanner()
	{
		if (SingletonBehaviour<GameManager>.instance.removeAds)
		{
			return;
		}

		bannerShown =false;
		AdMob.destroyBanner();
	}

	/// <summary>
	/// Each level load hides the banner, so a new scene must call ShowBanner again.
	/// </summary>
	void OnLevelWasLoaded()
	{
		interstitialShown = false;
		HideBanner();
	}
}
