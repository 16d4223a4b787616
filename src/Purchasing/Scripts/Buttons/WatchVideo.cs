/*
 * On press down, logs a free unlock-level analytics event using VideoAdsController's level index
 * plus one, then asks VideoAdsController to show a video ad.
 */
using UnityEngine;

public class WatchVideo : MonoBehaviour {

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            
            GoogleAnalytics.Client.SendEventHit("Buttons", "game-" + GameManager.instance.GetRideAsName() + "-" +
            GameManager.instance.selectedMode.ToString() + "-unlock-level-" +
            ( VideoAdsController.instance.levelToUnlock + 1) + "-free");

            VideoAdsController.instance.ShowVideoAd();
        }
    }
}
