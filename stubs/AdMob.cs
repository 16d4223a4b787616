// Stand-in for the Prime31 AdMob plug-in: no ad network is reached; a requested interstitial arrives
// at once and the banner and interstitial that would show are printed as one line each.
using System;
using UnityEngine;

namespace Prime31
{
	public enum AdMobBanner
	{
		SmartBanner
	}

	public enum AdMobLocation
	{
		BottomCenter
	}

	public static class AdMob
	{
		public static event Action receivedAdEvent;
		public static event Action<string> failedToReceiveAdEvent;
		public static event Action interstitialReceivedAdEvent;
		public static event Action<string> interstitialFailedToReceiveAdEvent;

		private static string interstitial;
		private static bool banner;

		public static void requestInterstital(string androidUnitId, string iosUnitId)
		{
			if (string.IsNullOrEmpty(androidUnitId))
			{
				if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent("no unit id");
				return;
			}
			interstitial = androidUnitId;
			if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent();
		}

		public static void displayInterstital()
		{
			if (interstitial != null)
			{
				Engine.Log("[AdMob] interstitial " + interstitial + " shown");
				interstitial = null;
			}
		}

		public static void createBanner(string iosUnitId, string androidUnitId, AdMobBanner type, AdMobLocation location)
		{
			if (string.IsNullOrEmpty(androidUnitId))
			{
				if (failedToReceiveAdEvent != null) failedToReceiveAdEvent("no unit id");
				return;
			}
			banner = true;
			Engine.Log("[AdMob] " + type + " " + androidUnitId + " shown at " + location);
			if (receivedAdEvent != null) receivedAdEvent();
		}

		public static void destroyBanner()
		{
			if (banner)
			{
				banner = false;
				Engine.Log("[AdMob] banner hidden");
			}
		}
	}
}
