using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's level scene anew, as the program does, and drives it with the program's commands.
// The GUI is kept across scenes (DontDestroyOnLoad), so each test first returns it to the main menu.
public abstract class GameTest
{
	private StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		Engine.NewScene();
		Time.timeScale = 1;
		PlayerPrefs.DeleteAll();
		typeof(GUIController).GetField("GoCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		IAP.paid = false;
		IAP.owned.Clear();
		AdColony.videosAvailable = true;
		Scene.Build();
		Engine.Frame();
		Run("click LoadMainMenu");
		output.GetStringBuilder().Clear();
	}

	protected GameManager game { get { return GameManager.instance; } }
	protected GUIController gui { get { return GUIController.instance; } }
	protected PlaneControl plane { get { return (PlaneControl)VehicleManager.instance.currentVehicle; } }
	protected ParkingArea parking { get { return ParkingArea.instance; } }

	// What the program printed since the last call.
	protected string Printed()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Commands.Run(line);
		}
	}

	protected string Show()
	{
		Printed();
		Run("show");
		return Printed();
	}

	protected void Fly(int level = 1)
	{
		Run("click EnterChooseMode", "click EnterLevels", "click SelectLevel Level " + level.ToString("00"), "frames 10");
	}
}
