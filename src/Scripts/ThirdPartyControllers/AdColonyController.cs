/*
 * Keeps the last awakened instance in a static field, configures the AdColony plugin with one
 * Android zone, and plays a video from that zone only when one is ready.
 */
using UnityEngine;

public class AdColonyController : MonoBehaviour 
{
	public static AdColonyController instance;


	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		
		AdColony.OnAdAvailabilityChange = ( bool available, string zoneId ) => {};
		AdColony.OnVideoFinished +=  OnAdColonyAdWatched;
				
		AdColony.Configure(PluginsConfiguration.adColonyAppVersion, PluginsConfiguration.adColonyAndroidAppId, new string[] { PluginsConfiguration.adColonyAndroidZoneId });
	}

	void Update () 
	{
		
	}

	void OnAdColonyAdWatched (bool watched) 
	{

    }

	public bool ShowVideoAd () 
	{
		string zone = PluginsConfiguration.adColonyAndroidZoneId;

		// Returning false tells the caller that no ad was shown.
		if (!AdColony.IsVideoAvailable (zone))
        {
			return false;
        }

		AdColony.ShowVideoAd (zone);

		return true;
	}
}
