// Stand-in for the AdColony video-ad plug-in: a configured zone has a video, which "plays" as one
// printed line and finishes watched. A test may take the videos away with videosAvailable.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);

	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
	public static event Action<bool> OnVideoFinished;
	public static bool videosAvailable = true;

	private static List<string> zones = new List<string>();

	public static void Configure(string appVersion, string appId, string[] zoneIds)
	{
		zones.AddRange(zoneIds);
		foreach (string zone in zoneIds)
		{
			if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(videosAvailable, zone);
		}
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return videosAvailable && zones.Contains(zoneId);
	}

	public static void ShowVideoAd(string zoneId)
	{
		if (!IsVideoAvailable(zoneId))
		{
			return;
		}
		Engine.Log("[AdColony] video of zone " + zoneId + " played");
		if (OnVideoFinished != null) OnVideoFinished(true);
	}
}
