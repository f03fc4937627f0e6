/*
 * Builds the tutorial scenes. TutorialGameplay2 assembles a whole run from services, a tutorial
 * player, pickups, enemies, a HUD with power buttons, a tutorial pause and a track builder.
 * TutorialMenu creates a MenuRoot with seventeen panels, turns chosen indices into tutorial panels
 * and wires them to the main panel's buttons and arrows. RunTutorialParts is the partial hook that
 * adds first-run tutorial pieces to the normal run scene, only while the saved "tutorial" value is
 * 0. Pause and revive objects go into Panels so Show can list them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The tutorials: the scripted second run, the menu tutorial and the tutorial parts of the first run.</summary>
public static partial class Scenes {
	static void TutorialGameplay2() {
		Services();
		Build.Add<AudioSource>("Music").gameObject.AddComponent<Music>();
		Build.Add<TimeManager>("TimeManager");
		Build.Add<GameEvents>("GameEvents");
		GameObject loading = LoadingPanel();
		TutorialPlayer();

		Stats stats = Build.Add<Stats>("Stats");
		stats.gameObject.AddComponent<AudioSource>();
		Build.Fill(stats).eventSounds.Add(new AudioClip { name = "event", length = 1 });
		PickUps pickUps = Build.Fill(Build.Add<PickUps>("PickUps"));
		pickUps.oilClips.Add(new AudioClip { name = "oil", length = 1 });
		pickUps.HUDOilSplatters.Add(Build.Obj("HUDOilSplatter", pickUps.gameObject, false));
		// Each Blank call registers its own prefab, so coin, gem and the rest are distinct empty
		// objects that differ only by name.
		pickUps.coin = Blank("Coin");
		pickUps.gem = Blank("Gem");
		pickUps.nitro = Blank("Nitro");
		pickUps.magnet = Blank("Magnet");
		pickUps.revive = Blank("Revive");
		pickUps.oil = PickUp<Oil>("Oil");
		pickUps.nitroDuration = 5;
		pickUps.magnetDuration = 5;
		pickUps.slowmoDuration = 5;
		Enemies enemies = Build.Fill(Build.Add<Enemies>("Enemies"));
		enemies.cars.Add(BotCarPrefab("Taxi", false));
		enemies.roadWallsLong.Add(Blank("RoadWallLong"));
		enemies.roadWallsShort.Add(Blank("RoadWallShort"));

		GameObject hud = Build.Panel("HUD", null, true);
		hud.AddComponent<UIPanel>();
		hud.AddComponent<HUDControls>();
		HUDButtons buttons = hud.AddComponent<HUDButtons>();
		buttons.isTutorial2 = true;
		buttons.p1Button = Build.Add<UIImageButton>("p1Button", hud).gameObject;
		buttons.p2Button = Build.Add<UIImageButton>("p2Button", hud).gameObject;
		buttons.p1ButtonGray = Build.Add<UISprite>("p1ButtonGray", hud).gameObject;
		buttons.p2ButtonGray = Build.Add<UISprite>("p2ButtonGray", hud).gameObject;
		buttons.power1Amount = Build.Label("power1Amount", hud);
		buttons.power2Amount = Build.Label("power2Amount", hud);
		buttons.takedownTut = Build.Panel("TakedownHint", hud, false);
		Build.Label("takedownHint", buttons.takedownTut, "Take down the cars!");
		stats.scoreText = Build.Label("score", hud);
		stats.coinsText = Build.Label("coins", hud);
		TutPause pause = Build.Add<TutPause>("TutPause", null, false);
		Panels.Add(pause.gameObject);
		pause.HUDPanel = hud;
		pause.LoadingPanel = loading;
		// The HUD's pause panel is the tutorial pause, which in turn holds the HUD and loading
		// panel, so both links are set before Build.Fill(buttons).
		buttons.PausePanel = pause.gameObject;
		Build.Fill(buttons);
		Build.Button(buttons.p1Button, hud, "Power1Button");
		Build.Button(buttons.p2Button, hud, "Power2Button");
		// The good-job effect is a bare object carrying a particle system, an audio source and
		// TutGoodJob; TutorialRunParts builds the same trio for the first run.
		GameObject goodJob = Build.Obj("TutGoodJob");
		goodJob.AddComponent<ParticleSystem>();
		goodJob.AddComponent<AudioSource>();
		goodJob.AddComponent<TutGoodJob>();

		TutTrackBuilder builder = Build.Add<TutTrackBuilder>("TutTrackBuilder");
		builder.firstPos = new Vector3(0, 0, -25);
		builder.numTracks = 4;
		builder.numTracksExtra = 2;
		builder.tutCounter = 3;
		builder.tracksForward = Pieces("Forward", 0, 8, 0);
		builder.backgroundClose = new List<GameObject> { Blank("BackgroundClose") };
		builder.backgroundFar = new List<GameObject> { Blank("BackgroundFar") };
		// The track builder shares the HUD's takedown hint panel rather than having its own.
		builder.takedownTut = buttons.takedownTut;
		builder.endPanel = Build.Panel("TutEndPanel", null, false);
		Build.Label("endLabel", builder.endPanel, "Tutorial complete!");
	}

	/// <summary>The player car as the tutorial runs drive it; its crash and revive parts belong to the run scene.</summary>
	static GameObject TutorialPlayer() {
		GameObject player = Build.Obj("Player");
		player.tag = "Player";
		// isKinematic keeps physics forces and gravity from moving the car.
		player.AddComponent<Rigidbody>().isKinematic = true;
		player.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1, 3.6f);
		PlayerInit init = Build.Fill(player.AddComponent<PlayerInit>());
		init.isTutorial = true;
		Movement move = player.AddComponent<Movement>();
		move.engineSound = Build.Add<AudioSource>("engineSound", player);
		move.minSpeed = 16;
		move.maxSpeed = 30;
		move.acceleration = 0.01f;
		Controls controls = Build.Fill(player.AddComponent<Controls>());
		// Steering is bounded to x from -4 to 8, a 12-unit span centred on 2.
		controls.minX = -4;
		controls.maxX = 8;
		controls.defaultFrictionFactor = 10;
		controls.rotationSpeed = 10;
		controls.maxRot = new Vector3(2, 10, 5);
		Build.Fill(player.AddComponent<DeathCollision>());
		controls.Skidmark = Build.Add<MeshFilter>("Skidmarks").gameObject.AddComponent<Skidmarks>();
		// The camera is a child of the player, 3 units up and 6 behind in local space, so it moves
		// with the car. The MainCamera tag is what Camera.main looks up.
		GameObject cam = Build.Obj("Camera", player);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.localPosition = new Vector3(0, 3, -6);
		return player;
	}

	/// <summary>
	/// Every call registers a new prefab whose builder creates an empty object with the given name.
	/// </summary>
	static GameObject Blank(string name) { return PlayerLoop.Prefab(() => Build.Obj(name)); }

	static void TutorialMenu() {
		// The menu tutorial has one camera over a car container, a top bar starting at 2000 coins,
		// and a MenuRoot whose panel indices follow SettingsManager.MenuType.
		Services();
		GameObject loading = LoadingPanel();
		GameObject cam = Build.Obj("MenuCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		Build.Fill(cam.AddComponent<MenuCamera>()).camSpeed = 2;
		GameObject cars = Build.Obj("CarContainer");
		Build.Obj("car", cars);
		Transform camPoint = Build.Obj("camPoint", cars).transform;
		camPoint.localPosition = new Vector3(0, 2, -5);

		GameObject top = Build.Panel("TopPanel", null, true);
		TutTopBar bar = Build.Fill(top.AddComponent<TutTopBar>());
		bar.coinsTotal = 2000;

		MenuRoot root = Build.Add<MenuRoot>("MenuRoot");
		root.gameObject.AddComponent<UIPanel>();
		root.TopPanel = top;
		root.LoadingPanel = loading;
		root.panels = new List<GameObject>();
		// Seventeen panels give indices 0 to 16, so every MenuType index up to Unlockables (16)
		// exists. Only panel 0 is built with the third argument true.
		for (int i = 0; i < 17; i++) root.panels.Add(Build.Panel("Panel" + i, root.gameObject, i == 0));
		GameObject main = root.panels[0];
		main.name = "TutMain";
		// Only the garage collider starts enabled, so at first only the garage button can be
		// clicked. Likewise, only the garage arrow is built with true.
		Collider garageButton = MenuButton("GarageButton", main, true), shopButton = MenuButton("ShopButton", main, false);
		Collider missionsButton = MenuButton("MissionsButton", main, false), playButton = MenuButton("PlayButton", main, false);
		GameObject garageArrow = Build.Panel("GarageArrow", main, true), shopArrow = Build.Panel("ShopArrow", main, false);
		GameObject missionsArrow = Build.Panel("MissionsArrow", main, false), playArrow = Build.Panel("PlayArrow", main, false);
		GameObject menuPopup = Build.Panel("MenuPopup", main, false);
		// The numbers are indices into root.panels and match the names set below: 1 is
		// TutCarSelect, 9 TutUpgrades, 2 TutMissions and 15 TutPowerSelect. 1, 2 and 9 are also
		// MenuType's Garage, Missions and Shop.
		Build.Button(garageButton.gameObject, root.gameObject, "SetActive", 1);
		Build.Button(shopButton.gameObject, root.gameObject, "SetActive", 9);
		Build.Button(missionsButton.gameObject, root.gameObject, "SetActive", 2);
		Build.Button(playButton.gameObject, root.gameObject, "SetActive", 15);

		root.panels[1].name = "TutCarSelect";
		// The garage tutorial sits on panel 13, MenuType.Car, while panel 1 stays a plain panel
		// named TutCarSelect.
		TutGarage garage = Build.Fill(TutPanel<TutGarage>(root, 13, "TutGarage"));
		garage.camPoint = camPoint;
		garage.ReturnButton.SetActive(false);
		garage.TutorialPopup = Build.Panel("GaragePopup", garage.gameObject, false);
		garage.MenuPopup = menuPopup;
		garage.MenuArrow1 = garageArrow;
		garage.MenuArrow2 = shopArrow;
		// The back collider is a child of the garage panel, but its button sends Back to MenuRoot
		// rather than to the garage.
		garage.backCollider = Build.Obj("backButton", garage.gameObject).AddComponent<BoxCollider>();
		garage.menuCollider1 = garageButton;
		garage.menuCollider2 = shopButton;
		garage.topBar = bar;
		Build.Button(garage.BuyButton, garage.gameObject, "Buy");
		Build.Button(garage.ReturnButton, garage.gameObject, "ToMenu");
		Build.Button(garage.backCollider.gameObject, root.gameObject, "Back");

		root.panels[9].name = "TutUpgrades";
		// Boosts use panel 10, MenuType.Boosts.
		TutBoosts boosts = Build.Fill(TutPanel<TutBoosts>(root, 10, "TutBoosts"));
		boosts.topBar = bar;
		boosts.amountLabel = Build.Label("amountLabel", boosts.gameObject, "0 / 50");
		// Only the first of the three boost arrows stays shown at the start.
		boosts.Arrow2.SetActive(false);
		boosts.Arrow3.SetActive(false);
		boosts.TutorialPopup = Build.Panel("BoostsPopup", boosts.gameObject, false);
		boosts.bankCollider = MenuButton("bankButton", boosts.gameObject, false);
		boosts.MenuArrow1 = shopArrow;
		boosts.MenuArrow2 = missionsArrow;
		// The second and third steps both point at the missions arrow and the missions button.
		boosts.MenuArrow3 = missionsArrow;
		boosts.menuCollider1 = shopButton;
		boosts.menuCollider2 = missionsButton;
		boosts.menuCollider3 = missionsButton;
		// All three boost buttons send Buy to the same TutBoosts.
		foreach (GameObject b in new[] { boosts.button1, boosts.button2, boosts.button3 }) Build.Button(b, boosts.gameObject, "Buy");
		Build.Button(boosts.bankCollider.gameObject, boosts.gameObject, "Bank");

		// The bank takes panel 4, MenuType.Bank, and gets only its two menu arrows and colliders.
		TutBank bank = TutPanel<TutBank>(root, 4, "TutBank");
		bank.MenuArrow1 = shopArrow;
		bank.MenuArrow2 = missionsArrow;
		bank.menuCollider1 = shopButton;
		bank.menuCollider2 = missionsButton;

		TutMissions missions = Build.Fill(TutPanel<TutMissions>(root, 2, "TutMissions"));
		missions.skipPopup = Build.Panel("SkipPopup", missions.gameObject, false);
		missions.skipArrow = Build.Panel("SkipArrow", missions.gameObject, true);
		missions.completedSprite.SetActive(false);
		missions.backArrow = Build.Panel("BackArrow", missions.gameObject, false);
		missions.topBar = bar;
		missions.MenuArrow1 = missionsArrow;
		missions.MenuArrow2 = playArrow;
		missions.menuCollider1 = missionsButton;
		missions.menuCollider2 = playButton;
		missions.MenuPopup = menuPopup;
		Build.Button(missions.skipButton, missions.gameObject, "SkipMission");
		// The Yes button lives inside the skip popup but sends Yes to TutMissions.
		Build.Button(Build.Obj("YesButton", missions.skipPopup), missions.gameObject, "Yes");

		TutPowerSelect power = Build.Fill(TutPanel<TutPowerSelect>(root, 15, "TutPowerSelect"));
		power.selSprite.SetActive(false);
		power.powerButton.SetActive(false);
		power.playButton.SetActive(false);
		Build.Button(power.playButton, power.gameObject, "Play");

		TutPanel<TutExit>(root, 7, "TutExit");
	}

	/// <summary>
	/// Renames the panel at index in root.panels and adds T to it. An index outside 0 to 16 makes
	/// the list throw ArgumentOutOfRangeException.
	/// </summary>
	static T TutPanel<T>(MenuRoot root, int index, string name) where T : Component {
		root.panels[index].name = name;
		return root.panels[index].AddComponent<T>();
	}

	/// <summary>
	/// Creates a new child object with a BoxCollider, enabled or not as given. The tutorial panels
	/// take these as their menu colliders.
	/// </summary>
	static Collider MenuButton(string name, GameObject parent, bool enabled) {
		BoxCollider c = Build.Obj(name, parent).AddComponent<BoxCollider>();
		c.enabled = enabled;
		return c;
	}

	/// <summary>
	/// Implements the partial hook the run scene calls, handing the HUD's HUDButtons and the
	/// player's DeathCollision to TutorialRunParts.
	/// </summary>
	static partial void RunTutorialParts(GameObject player, GameObject hud, GameObject pauseMenu, GameObject revivePopup, GameObject scoreCount, GameObject loading) {
		TutorialRunParts(hud.GetComponent<HUDButtons>(), player.GetComponent<DeathCollision>(), loading);
	}

	/// <summary>The first run's tutorial parts (the saved tutorial not yet done): intro popups, tutorial pause and revive, the good-job effect.</summary>
	static void TutorialRunParts(HUDButtons hud, DeathCollision player, GameObject loading) {
		// A missing "tutorial" value reads as 0, so a fresh save gets the tutorial parts, and any
		// other value skips them all.
		if (PlayerPrefs.GetInt("tutorial", 0) != 0) return;
		GameObject goodJob = Build.Obj("TutGoodJob");
		goodJob.AddComponent<ParticleSystem>();
		goodJob.AddComponent<AudioSource>();
		goodJob.AddComponent<TutGoodJob>();
		// This is the same hint panel as the scripted run's, but its text speaks of a single car.
		hud.takedownTut = Build.Panel("TakedownHint", hud.gameObject, false);
		Build.Label("takedownHint", hud.takedownTut, "Take down the car!");

		TutIntro intro = Build.Add<TutIntro>("TutIntro");
		intro.HUDPanel = hud.gameObject;
		intro.LoadingPanel = loading;
		intro.introPanel = Build.Panel("IntroPanel", intro.gameObject, false);
		Build.Label("introLabel", intro.introPanel, "Tap left or right to steer. Take down the cars!");
		intro.popupPanel = Build.Panel("IntroPopup", intro.gameObject, false);
		intro.skipPanel = Build.Panel("IntroSkip", intro.gameObject, false);
		intro.nextPopup = intro.popupPanel;

		TutPause pause = Build.Add<TutPause>("TutPause", null, false);
		Panels.Add(pause.gameObject);
		pause.HUDPanel = hud.gameObject;
		pause.LoadingPanel = loading;
		// The HUD's pause panel is replaced by the tutorial pause.
		hud.PausePanel = pause.gameObject;

		TutRevivePopup revive = Build.Add<TutRevivePopup>("TutRevivePopup", null, false);
		Panels.Add(revive.gameObject);
		revive.HUDPanel = hud.gameObject;
		revive.LoadingPanel = loading;
		// The player's revive popup becomes the tutorial revive popup, with the same HUD and
		// loading links as the pause.
		player.revivePopup = revive.gameObject;
	}
}
