/// <summary>
/// Routes ad requests: interstitials and banners go to AdMobController with the placement ignored,
/// and videos go to AdColonyController, whose result is returned.
/// </summary>
public class AdsController : SingletonBehaviour<AdsController>
{
	public const string main_menu = "main_menu";
	public const string main_menu_banner = "main_menu_banner";

	public void ShowAd(string placement)
	{
		SingletonBehaviour<AdMobController>.instance.ShowAd();
	}

	public void ShowBanner(string placement)
	{
		SingletonBehaviour<AdMobController>.instance.ShowBanner();
	}

	public bool ShowVideo()
	{
		return AdColonyController.instance.ShowVideoAd();
	}
}
