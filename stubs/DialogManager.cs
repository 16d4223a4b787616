// Stand-in for the native dialog plug-in (DialogManager): the dialog is printed as one line and
// stays open until the host answers it.
using System;
using UnityEngine;

public class DialogManager
{
	public static readonly DialogManager Instance = new DialogManager();

	private string yes = "Yes", no = "No";
	private Action<bool> pending;

	public void SetLabel(string yesLabel, string noLabel, string closeLabel)
	{
		yes = yesLabel;
		no = noLabel;
	}

	public void ShowSelectDialog(string title, string message, Action<bool> callback)
	{
		Engine.Log("[Dialog] " + title + " | " + message + " | " + yes + " / " + no);
		pending = callback;
	}

	// The player's answer to the open dialog; false when none is open.
	public bool Answer(bool result)
	{
		Action<bool> callback = pending;
		pending = null;
		if (callback != null)
		{
			callback(result);
		}
		return callback != null;
	}
}
