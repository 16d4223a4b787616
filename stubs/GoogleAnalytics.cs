// Stand-in for the GoogleAnalytics plug-in: each hit is printed as one line instead of being sent.
using UnityEngine;

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics Client = new GoogleAnalytics();

	public void SendScreenHit(string screenName)
	{
		Engine.Log("[Analytics] screen " + screenName);
	}

	public void SendEventHit(string category, string action)
	{
		Engine.Log("[Analytics] event " + category + " " + action);
	}

	public void SendEventHit(string category, string action, string label, int value)
	{
		Engine.Log("[Analytics] event " + category + " " + action + (label.Length > 0 ? " " + label + " " + value : ""));
	}
}
