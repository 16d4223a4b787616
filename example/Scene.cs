/*
 * Build creates the game objects in dependency order: managers, steering, course, plane, vehicle
 * manager, GUI, then the timer. Small helpers do the repetitive work. Child creates and parents an
 * object, Inactive also disables it, and Place makes a tagged, positioned object with a collider.
 * Panel adds a panel with an empty Content child, Content finds that child by name, Label adds a
 * text label, and Stars adds three hidden star sprites.
 */
using UnityEngine;

// Builds in code what the level scene holds: the game's managers, the GUI, the plane, the camera,
// the checkpoints, the parking area and an obstacle. Fields are wired while an object is inactive,
// then it is activated, so that its Awake sees them as it would in the engine.
public static class Scene
{
	public static void Build()
	{
		// Created first and activated before anything else, so GameManager's Awake has already
		// allocated its per-ride level tables when later code runs.
		GameObject managers = Inactive("GameManager", null);
		GameManager gameManager = managers.AddComponent<GameManager>();
		// Ten times, one per level, matching GameManager's default of ten levels; Timer.score
		// reads targetTimes[currentLevel].
		gameManager.targetTimes = new float[] { 30, 35, 40, 45, 50, 55, 60, 65, 70, 75 };
		managers.AddComponent<MaxRangeBlocker>().maxRange = 1000;
		managers.AddComponent<AdsController>();
		managers.AddComponent<AdMobController>();
		managers.AddComponent<AdColonyController>();
		managers.AddComponent<VideoAdsController>();
		managers.AddComponent<ShopController>();
		managers.SetActive(true);

		new GameObject("TouchSteering").AddComponent<TouchSteering>();

		// With the passThrough type, ParkingArea.LateUpdate returns at once, so its parking timer
		// never runs in this scene.
		ParkingArea parkingArea = Place("ParkingArea", TagManager.parkingArea, new Vector3(0, 100, 1200)).AddComponent<ParkingArea>();
		parkingArea.parkingAreaType = ParkingArea.ParkingAreaTypes.passThrough;
		parkingArea.checkpoints = new Transform[3];
		for (int i = 0; i < parkingArea.checkpoints.Length; i++)
		{
			// Checkpoints sit at z 300, 600 and 900, and the array order is the order
			// TryToCheckPoint demands they be passed.
			parkingArea.checkpoints[i] = Place("Checkpoint " + (i + 1), TagManager.checkpoint, new Vector3(0, 100, 300 * (i + 1))).transform;
		}
		// The obstacle at z 150 lies before the first checkpoint; it is known by layer 8, not by a
		// tag.
		Place("Obstacle", "Untagged", new Vector3(0, 100, 150)).layer = TagManager.obstacleLayer;

		// Left unparented and active, and only handed to the plane as its explosion object.
		GameObject explosion = new GameObject("Explosion");
		explosion.AddComponent<ParticleSystem>().duration = 2;
		explosion.AddComponent<AudioSource>();

		// Nothing in Build activates the plane; GameManager.StartGame does it through
		// RespawnAfterContinue.
		GameObject planeObject = Inactive("Plane", null);
		planeObject.AddComponent<Rigidbody>();
		PlaneControl plane = planeObject.AddComponent<PlaneControl>();
		plane.engineSound = planeObject.AddComponent<AudioSource>();
		plane.explosionPrefab = explosion;
		// The propeller is a child of the plane, so it moves with it.
		plane.propellers = new Transform[] { Child("Propeller", planeObject).transform };
		plane.engineParticles = new ParticleSystem[] { planeObject.AddComponent<ParticleSystem>() };

		GameObject vehicles = Inactive("VehicleManager", null);
		VehicleManager vehicleManager = vehicles.AddComponent<VehicleManager>();
		vehicleManager.vehicleType = VehicleManager.VehicleTypes.planes;
		vehicleManager.currentVehicle = plane;
		vehicleManager.playerCamera = new GameObject("Main Camera").AddComponent<CamSmoothFollow>();
		// Activated only after currentVehicle and playerCamera are set.
		vehicles.SetActive(true);

		// The GUI comes before the timer because Timer.Awake stores itself in
		// GUIController.instance.timer.
		BuildGUI();
		new GameObject("Timer").AddComponent<Timer>();
	}

	private static void BuildGUI()
	{
		GameObject root = Inactive("GUI", null);
		root.AddComponent<UIRoot>();
		GUIController gui = root.AddComponent<GUIController>();

		// Show prints active panels in child order, so the order of creation here is the printed
		// order.
		gui.panelChooseRide = Panel("Choose Ride", root, PanelAnimation.AnimationDirections.right);
		gui.panelChooseMode = Panel("Choose Mode", root, PanelAnimation.AnimationDirections.right);
		gui.panelLevels = Panel("Levels", root, PanelAnimation.AnimationDirections.right);
		gui.panelSettings = Panel("Settings", root, PanelAnimation.AnimationDirections.top);
		gui.panelPause = Panel("Pause", root, PanelAnimation.AnimationDirections.top);
		gui.panelSummary = Panel("Summary", root, PanelAnimation.AnimationDirections.down);
		gui.panelSummaryFailed = Panel("Summary Failed", root, PanelAnimation.AnimationDirections.down);
		gui.panelGame = Panel("Game", root, PanelAnimation.AnimationDirections.top);
		gui.panelShop = Panel("Shop", root, PanelAnimation.AnimationDirections.left);
		gui.panelUnlockLevel = Panel("Unlock Level", root, PanelAnimation.AnimationDirections.down);
		gui.panelAdNotAvailable = Panel("Ad Not Available", root, PanelAnimation.AnimationDirections.down);
		gui.panelContinue = Panel("Continue", root, PanelAnimation.AnimationDirections.down);
		gui.panelBuyContinue = Panel("Buy Continue", root, PanelAnimation.AnimationDirections.down);
		gui.panelMoreGames = Panel("More Games", root, PanelAnimation.AnimationDirections.left);
		gui.panelsHelp = new GameObject[3];
		for (int i = 0; i < gui.panelsHelp.Length; i++)
		{
			gui.panelsHelp[i] = Panel("Help " + (i + 1), root, PanelAnimation.AnimationDirections.right);
			// Gives each page a label such as "How to fly, page 2 of 3", then hides the page.
			Label("Page", gui.panelsHelp[i], "How to fly, page " + (i + 1) + " of " + gui.panelsHelp.Length);
			gui.panelsHelp[i].SetActive(false);
		}
		// The help and more-games panels start hidden, while the other panels are left active.
		gui.panelMoreGames.SetActive(false);

		// Both labels land in their panel's Content child, because Label detects panels by their
		// PanelAnimation component.
		gui.worldRanks = new UILabel[] { Label("World Rank", gui.panelChooseRide, "-"), Label("World Rank", gui.panelSummary, "-") };

		// ShowContent compares against this Grid transform to print each level entry with nested
		// indent.
		gui.levelGrid = Child("Grid", Content(gui.panelLevels)).transform;
		for (int i = 1; i <= 10; i++)
		{
			// The "00" format gives names from "Level 01" to "Level 10".
			GameObject level = Child("Level " + i.ToString("00"), gui.levelGrid.gameObject);
			Child("Background", level);
			GameObject info = Child("Info", level);
			Label("Label - score", info, "0");
			// An empty marker; Show prints "locked" whenever a Lock object is active.
			Child("Lock", info);
			Stars(info);
		}

		// Ten steps, "01" to "10", each with an "On" sprite; Show prints the count of enabled ones
		// under Sensitivity.
		gui.sensitivityParent = Child("Sensitivity", Content(gui.panelSettings)).transform;
		for (int i = 1; i <= 10; i++)
		{
			Child("On", Child(i.ToString("00"), gui.sensitivityParent.gameObject)).AddComponent<UISprite>();
		}

		gui.summaryLevel = Label("Level", gui.panelSummary);
		gui.summaryTime = Label("Time", gui.panelSummary);
		gui.summaryTargetTime = Label("Target Time", gui.panelSummary);
		gui.summaryBestTime = Label("Best Time", gui.panelSummary);
		gui.summaryScore = Label("Score", gui.panelSummary);
		gui.summaryStars = Stars(Content(gui.panelSummary));
		gui.summaryFailedLevel = Label("Level", gui.panelSummaryFailed);
		gui.summaryFailedTargetTime = Label("Target Time", gui.panelSummaryFailed);
		gui.summaryFailedBestTime = Label("Best Time", gui.panelSummaryFailed);
		gui.protectionsFromGameModeLabel = Label("Protections", gui.panelContinue);
		Label("Message", gui.panelAdNotAvailable, "Video not available, please try again later");

		gui.smallLevel = Label("Level", gui.panelGame);
		// "Big Level" has no PanelAnimation, so the label goes straight under it rather than into
		// a Content child.
		gui.bigLevel = Label("Label", Child("Big Level", Content(gui.panelGame)));
		gui.progressBar = Child("Progress Bar", Content(gui.panelGame));
		gui.progressBarValue = Child("Value", gui.progressBar).AddComponent<UISprite>();
		// The progress bar is not a panel either, so these three labels are its direct children.
		gui.parkingAcc = Label("Parking", gui.progressBar);
		gui.parkingSpeedLabel = Label("Speed", gui.progressBar);
		gui.parkingEngineWarning = Label("Engine Warning", gui.progressBar, "Engine off to park!");
		Child("TurnLeft", Content(gui.panelGame)).AddComponent<TurnButtons>().turnDirection = TurnButtons.TurnDirections.left;
		Child("TurnRight", Content(gui.panelGame)).AddComponent<TurnButtons>().turnDirection = TurnButtons.TurnDirections.right;

		foreach (PluginsConfiguration.ShopItems item in System.Enum.GetValues(typeof(PluginsConfiguration.ShopItems)))
		{
			// The unlockLevel button goes to Unlock Level, the protection button to Buy Continue,
			// and the other five items to Shop; each button is named after its enum value, for
			// example "removeAds".
			GameObject panel = item == PluginsConfiguration.ShopItems.unlockLevel ? gui.panelUnlockLevel : item == PluginsConfiguration.ShopItems.protection ? gui.panelBuyContinue : gui.panelShop;
			Child(item.ToString(), Content(panel)).AddComponent<ShopButtons>().product = item;
		}
		Child("WatchVideo", Content(gui.panelUnlockLevel)).AddComponent<WatchVideo>();

		// Activated last so that the root's components wake with every field and child already in
		// place.
		root.SetActive(true);
	}

	private static GameObject Inactive(string name, GameObject parent)
	{
		GameObject go = Child(name, parent);
		// Disabled before any component is added, so no Awake runs until the caller activates the
		// object.
		go.SetActive(false);
		return go;
	}

	private static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root.
		go.transform.parent = parent == null ? null : parent.transform;
		return go;
	}

	private static GameObject Place(string name, string tag, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		// Every placed object gets a collider, so Commands can find one for trigger, leave and
		// collide.
		go.AddComponent<Collider>();
		return go;
	}

	private static GameObject Panel(string name, GameObject root, PanelAnimation.AnimationDirections direction)
	{
		GameObject panel = Child(name, root);
		panel.AddComponent<PanelAnimation>().animationDirection = direction;
		// Content looks up this child by name, so every object made by Panel has one.
		Child("Content", panel);
		return panel;
	}

	private static GameObject Content(GameObject panel)
	{
		return panel.transform.FindChild("Content").gameObject;
	}

	// A label in a panel's content, or in another object.
	private static UILabel Label(string name, GameObject parent, string text = "")
	{
		// A panel parent sends the label into its Content child; any other object takes the label
		// directly.
		UILabel label = Child(name, parent.GetComponent<PanelAnimation>() != null ? Content(parent) : parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	private static UISprite[] Stars(GameObject parent)
	{
		GameObject stars = Child("Stars", parent);
		UISprite[] sprites = new UISprite[3];
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i] = Child("Star " + (i + 1), stars).AddComponent<UISprite>();
			// All stars start disabled, so a fresh star row counts 0.
			sprites[i].enabled = false;
		}
		return sprites;
	}
}
