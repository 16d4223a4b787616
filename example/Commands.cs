/*
 * Parses one text command and drives the running game with it. The first word picks the action,
 * and the rest of the line is kept whole as its argument. Actions send GUI messages, answer the
 * open dialog, press a key, set the throttle lever, step frames, fire physics events on the plane,
 * or print a text snapshot of the screen. Bad input throws ArgumentException, or a parse
 * exception, and Program prints its message and goes on to the next line.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The player's and the engine's side of a run: one command a line, as the README lists them.
public static class Commands
{
	public static void Run(string line)
	{
		// Splitting into at most two parts keeps spaces inside the argument, so "click OnLevel 3"
		// gives "click" and "OnLevel 3"; a blank line trims to "" and falls into the empty case.
		string[] words = line.Trim().Split(new char[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		// The plane is looked up before the switch, so every command needs VehicleManager's
		// current vehicle to be set, even though only trigger, leave, collide and show use it.
		GameObject plane = SingletonBehaviour<VehicleManager>.instance.currentVehicle.gameObject;
		switch (words[0])
		{
			case "":
				break;
			case "click":
				string[] parts = arg.Split(new char[] { ' ' }, 2);
				int number;
				object value = null;
				// Cleared on each click so that an object picked by an earlier click is not seen
				// by a click that names none.
				UICamera.selectedObject = null;
				// A numeric second word becomes the message argument, and any other word is taken
				// as an object to select: "click OnLevel 3" sends OnLevel(3), while "click OnBuy
				// Shop" selects Shop and sends OnBuy with null.
				if (parts.Length > 1 && int.TryParse(parts[1], out number))
				{
					value = number;
				}
				else if (parts.Length > 1)
				{
					UICamera.selectedObject = Find(parts[1]);
				}
				SingletonBehaviour<GUIController>.instance.gameObject.SendMessage(parts[0], value);
				break;
			case "press":
			case "release":
				Find(arg).SendMessage("OnPress", words[0] == "press");
				break;
			case "dialog":
				// Any argument other than "yes" answers no; a false return means no dialog took
				// the answer.
				if (!DialogManager.Instance.Answer(arg == "yes"))
				{
					throw new ArgumentException("no dialog is open");
				}
				break;
			case "key":
				if (arg != "escape")
				{
					throw new ArgumentException("unknown key " + arg);
				}
				Engine.PressKey(KeyCode.Escape);
				// One frame runs right after the press so the game can read the key.
				Engine.Frame();
				break;
			case "motor":
				// Invariant culture makes "0.5" parse on any locale, and out-of-range input is
				// clamped, so "motor 2" sets 1.
				SingletonBehaviour<TouchSteering>.instance.motorValue = Mathf.Clamp(float.Parse(arg, CultureInfo.InvariantCulture), -1f, 1f);
				break;
			case "frames":
				// Stops early once the engine quits; zero or a negative count runs no frame.
				for (int i = int.Parse(arg); i > 0 && !Engine.quit; i--)
				{
					Engine.Frame();
				}
				break;
			case "trigger":
			case "leave":
			case "collide":
				// The plane must be active in the hierarchy, so these events are refused before
				// StartGame activates it.
				if (!plane.activeInHierarchy)
				{
					throw new ArgumentException("the plane is not flying");
				}
				Collider other = Find(arg).GetComponent<Collider>();
				if (words[0] == "trigger") Engine.Trigger(plane, other);
				else if (words[0] == "leave") Engine.Leave(plane, other);
				else Engine.Collide(plane, other);
				break;
			case "show":
				Show(plane);
				break;
			default:
				throw new ArgumentException("unknown command " + words[0]);
		}
	}

	/// <summary>
	/// Throws instead of returning null, so callers can use the result directly.
	/// </summary>
	private static GameObject Find(string name)
	{
		GameObject found = Engine.Find(name);
		if (found == null)
		{
			throw new ArgumentException("no object " + name);
		}
		return found;
	}

	// What the screen shows: the active panels with their labels, locks and stars, and the plane.
	private static void Show(GameObject plane)
	{
		// Walks only the direct children of the GUI root, which are the panels; inactive panels
		// and everything under them are left out.
		foreach (Transform panel in SingletonBehaviour<GUIController>.instance.transform)
		{
			if (panel.gameObject.activeSelf)
			{
				Console.WriteLine("[" + panel.name + "]");
				ShowContent(panel, "  ");
			}
		}
		PlaneControl control = plane.GetComponent<PlaneControl>();
		// Fuel prints as a percentage, so 0.75 shows "75%"; an inactive plane prints one fixed
		// line instead.
		Console.WriteLine(!plane.activeSelf ? "Plane: not in the air" : string.Format(CultureInfo.InvariantCulture,
			"Plane: position {0}, speed {1:0.0}, throttle {2:0.0}, fuel {3:0%}", plane.transform.position, control.speed, control.throtle, control.fuel));
	}

	/// <summary>
	/// Skips inactive subtrees entirely. Children of the level grid are printed by name, with their
	/// contents one step deeper. Other objects add no line or indent of their own, so their labels
	/// appear at the parent's level.
	/// </summary>
	private static void ShowContent(Transform parent, string indent)
	{
		foreach (Transform t in parent)
		{
			if (!t.gameObject.activeSelf)
			{
				continue;
			}
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && label.enabled)
			{
				Console.WriteLine(indent + t.name + ": " + label.text);
			}
			if (t.name == "Lock")
			{
				Console.WriteLine(indent + "locked");
			}
			if (t.name == "Stars" || t.name == "Sensitivity")
			{
				// Counts enabled sprites anywhere below, without recursing further; two lit stars
				// out of three print "Stars: 2".
				Console.WriteLine(indent + t.name + ": " + t.GetComponentsInChildren<UISprite>().Count(s => s.enabled));
			}
			else if (t.parent == SingletonBehaviour<GUIController>.instance.levelGrid)
			{
				Console.WriteLine(indent + t.name);
				ShowContent(t, indent + "  ");
			}
			else
			{
				ShowContent(t, indent);
			}
		}
	}
}
