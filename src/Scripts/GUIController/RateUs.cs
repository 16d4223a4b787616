/*
 * Sets the three dialog button labels, then asks for a rating; choosing the first option opens the
 * store page, and any other answer does nothing.
 */
using UnityEngine;

public static class RateUs
{
	public const string storeUrl = "market://details?id=com.weltenex.flyingplanes";

	public static void ShowRateDialog()
	{
		DialogManager.Instance.SetLabel("Rate now", "Later", "CLOSE");
		DialogManager.Instance.ShowSelectDialog("Enjoying the game?", "Please rate us on the store!", (result) =>
		{
			if (result)
			{
				Application.OpenURL(storeUrl);
			}
		});
	}
}
