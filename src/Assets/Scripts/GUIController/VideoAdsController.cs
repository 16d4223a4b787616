using UnityEngine;
#if UNITY_ANDROID || UNITY_IOS
using Tapjoy;
#endif
public class VideoAdsController : SingletonBehaviour<VideoAdsController> {

	public bool adForContinue;//used when a player wants to continue the level
	//id used when a player wants to unlock a level
	[HideInInspector]
	public int levelToUnlock = -1;

	private bool showingAd;

	public static VideoAdsController instance;

	void Awake()
	{
		instance = this;
	}


	public void ShowVideoAd()/*called on this button tap*/
	{
		if (AdsController.instance.ShowVideo()) {
			if (adForContinue) {
				adForContinue = false;
				SingletonBehaviour<GameManager>.instance.ResumeFromContinue ();
			} else {
				UnlockLevel ();
			}
		} else {
			SingletonBehaviour<GUIController>.instance.VideoNotAvailable (adForContinue);
			adForContinue = false;
		}
	}
	void OnVungleAdWatched()
	{
		showingAd = false;
		if (adForContinue) {
			adForContinue = false;
			SingletonBehaviour<GameManager>.instance.ResumeFromContinue ();
		} else {
			UnlockLevel ();
		}
	}

	void UnlockLevel()
	{
		if (levelToUnlock != -1) {
			SingletonBehaviour<GameManager>.instance.UnlockLevel (levelToUnlock);
			levelToUnlock = -1;
			SingletonBehaviour<GUIController>.instance.CloseUnlockLevel ();
		}
	}
}
