/*
 * Assembles a run scene in code: services, the HUD and its menu panels, the player car with its
 * camera, the track builder with three sets of track pieces, and templates for traffic, obstacles,
 * pickups and specials. Run creates the four top-level panels and the loading panel first, so
 * later scripts can be handed references to them. It then builds each manager, sets the values its
 * script needs and passes it to Build.Fill, which keeps those values and gives blanks to the
 * remaining engine and UI fields. Templates are built through PlayerLoop.Prefab from builder
 * lambdas, and RegisterPrefabs stores the car, copter, clash and convoy templates by name in
 * Resources.prefabs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>Scenes 1 and 2: a run, with the player car, the track builder and its pieces, traffic, pickups, specials and the HUD panels.</summary>
public static partial class Scenes {
	/// <summary>
	/// Straight pieces end TrackLength ahead, while turns end TurnRadius ahead and TurnRadius to
	/// the side.
	/// </summary>
	const float TrackLength = 50, TurnRadius = 32;

	/// <summary>Hook for the tutorial run's objects (TutIntro, TutPause, TutRevivePopup): the player, the HUD, pause, revive, results and loading panels.</summary>
	static partial void RunTutorialParts(GameObject player, GameObject hud, GameObject pauseMenu, GameObject revivePopup, GameObject scoreCount, GameObject loading);

	static void Run() {
		Services();
		// Of these panels only PowerSelectInGame starts visible; pause, score and revive start
		// hidden, as does the HUD below.
		GameObject powerSelect = Build.Panel("PowerSelectInGame", null, true);
		GameObject pause = Build.Panel("PauseMenu", null, false);
		GameObject score = Build.Panel("ScoreCount", null, false);
		GameObject revive = Build.Panel("RevivePopup", null, false);
		GameObject loading = LoadingPanel();

		GameObject camera = Build.Obj("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		Build.Add<GameEvents>("GameEvents");
		Build.Add<TimeManager>("TimeManager");
		Music music = Build.Add<Music>("Music");
		music.gameObject.AddComponent<AudioSource>();
		music.clips = new List<AudioClip> { new AudioClip { name = "runMusic", length = 300 } };

		Enemies enemies = Build.Add<Enemies>("Enemies");
		enemies.cars = new List<GameObject> { BotCarPrefab("Taxi", false), BotCarPrefab("Police", false), BotCarPrefab("Sedan", false) };
		enemies.carsBig = new List<GameObject> { BotCarPrefab("Bus", true) };
		// The long blockade's collider sits 1 left and 25 ahead with length 30, so it spans z 10
		// to 40 in the template's space.
		enemies.blockadesLong = new List<GameObject> { Obstacle("BlockadeLong", "BlockadeLong", new Vector3(-1, 0, 25), new Vector3(0.4f, 1, 30)) };
		enemies.blockadesShort = new List<GameObject> { Barrel() };
		enemies.roadWallsLong = new List<GameObject> { Obstacle("RoadWallLong", "BlockadeDeath", Vector3.zero, new Vector3(3.6f, 1.5f, 10)) };
		enemies.roadWallsShort = new List<GameObject> { Obstacle("RoadWallShort", "BlockadeDeath", Vector3.zero, new Vector3(1.8f, 1.5f, 1)) };
		enemies.automaticBarriers = new List<GameObject> { Barrier() };
		enemies.movingBlockades = new List<GameObject> { MovingBlockadePrefab() };

		PickUps pickUps = Build.Add<PickUps>("PickUps");
		pickUps.coin = PickUp<Coin>("Coin");
		pickUps.gem = PickUp<Coin>("Gem");
		// The gem is a coin template under another name, worth 10 through addCoins.
		pickUps.gem.GetComponent<Coin>().addCoins = 10;
		pickUps.oil = PickUp<Oil>("Oil");
		pickUps.nitro = PickUp<Nitro>("Nitro");
		pickUps.revive = PickUp<Revive>("Revive");
		pickUps.magnet = PickUp<Magnet>("Magnet");
		pickUps.nitroDuration = 5;
		pickUps.magnetDuration = 10;
		pickUps.slowmoDuration = 5;
		pickUps.oilClips = new List<AudioClip> { Clip("oil") };

		GameObject hud = Build.Panel("HUD", null, false);
		hud.AddComponent<UIPanel>();
		hud.AddComponent<HUDControls>();
		HUDButtons buttons = hud.AddComponent<HUDButtons>();
		buttons.p1Button = Build.Add<UIImageButton>("p1Button", hud).gameObject;
		buttons.p2Button = Build.Add<UIImageButton>("p2Button", hud).gameObject;
		buttons.p1ButtonGray = Build.Add<UISprite>("p1ButtonGray", hud).gameObject;
		buttons.p2ButtonGray = Build.Add<UISprite>("p2ButtonGray", hud).gameObject;
		buttons.takedownTut = Build.Obj("takedownTut", hud, false);
		buttons.PausePanel = pause;
		Build.Fill(buttons);
		Build.Button(buttons.p1Button, hud, "Power1Button");
		Build.Button(buttons.p2Button, hud, "Power2Button");
		// This list is set before Fill, so Fill keeps it; the three splatter sprites start hidden.
		pickUps.HUDOilSplatters = new List<GameObject>();
		for (int i = 0; i < 3; i++) {
			UISprite splatter = Build.Add<UISprite>("oilSplatter" + i, hud, false);
			splatter.gameObject.AddComponent<HUDOilSplatter>();
			pickUps.HUDOilSplatters.Add(splatter.gameObject);
		}
		Build.Fill(pickUps);
		Build.Fill(Build.Add<HUDFPS>("fps", hud));
		Build.Add<UISprite>("blink", hud).gameObject.AddComponent<SpriteBlink>().rate = 1;
		GUISlideIn slide = Build.Obj("topBar", hud).AddComponent<GUISlideIn>();
		slide.startPos = new Vector2(0, 200);
		slide.speed = 5;

		Stats stats = Build.Add<Stats>("Stats");
		stats.gameObject.AddComponent<AudioSource>();
		stats.scoreText = Build.Label("score", hud);
		stats.coinsText = Build.Label("coins", hud);
		stats.newHighScorePopup = Build.Obj("newHighScorePopup", hud, false);
		stats.coinsMultipText = Build.Label("coinsMultip", powerSelect);
		stats.coinsMultipText2 = Build.Label("coinsMultip2", hud);
		stats.eventSounds = new List<AudioClip> { Clip("event") };
		Build.Fill(stats);

		Adrenaline adrenaline = Build.Add<Adrenaline>("Adrenaline");
		adrenaline.gameObject.AddComponent<AudioSource>();
		adrenaline.bar = Build.Add<UISlider>("coinRushBar", hud);
		Build.Fill(adrenaline);

		MissionManager missions = Build.Add<MissionManager>("MissionManager");
		missions.gameObject.AddComponent<AudioSource>();
		missions.missionCompleteLabel = Build.Label("missionComplete", hud);
		missions.missionsHUD = Build.Many<UISprite>("missionIcon", 3, hud);
		missions.missionsTicks = Build.Many<UISprite>("missionTick", 3, hud);
		Build.Fill(missions);

		SpecialsManager specials = Build.Add<SpecialsManager>("SpecialsManager");
		GameObject newsHUD = Build.Obj("NewsCopterHUD", hud);
		newsHUD.AddComponent<UIPanel>();
		// The news copter HUD is given the HUD's own UIPanel.
		newsHUD.AddComponent<NewsCopterHUD>().HUDPanel = hud.GetComponent<UIPanel>();
		specials.NewsCopterHUD = newsHUD;
		specials.NewsCopterLabel = Build.Label("newsCopterText", newsHUD);
		// Both bars sit inside hidden parent objects, so they stay unseen while those parents are
		// inactive.
		specials.scoreBar = Build.Add<UIFilledSprite>("scoreBar", Build.Obj("newsBar", hud, false));
		specials.policeClashBar = Build.Add<UIFilledSprite>("clashBar", Build.Obj("policeClashBar", hud, false));
		specials.arrowL = Build.Obj("arrowL", hud, false);
		specials.arrowR = Build.Obj("arrowR", hud, false);
		Build.Fill(specials);

		GameObject skid = Build.Obj("Skidmarks");
		skid.AddComponent<MeshFilter>();
		skid.AddComponent<MeshRenderer>();
		Skidmarks skidmarks = skid.AddComponent<Skidmarks>();

		GameObject player = Build.Obj("Player");
		player.tag = "Player";
		player.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider box = player.AddComponent<BoxCollider>();
		// The box is 1.5 high with its center at 0.75, so the collider rests on the player's
		// origin.
		box.center = new Vector3(0, 0.75f, 0);
		box.size = new Vector3(1.2f, 1.5f, 4);
		PlayerInit init = player.AddComponent<PlayerInit>();
		init.shadowBlob = ShadowPrefab();
		init.policeCars = Build.Obj("policeCars", player);
		Build.Obj("policeCar0", init.policeCars).transform.localPosition = new Vector3(-2, 0, -6);
		Build.Obj("policeCar1", init.policeCars).transform.localPosition = new Vector3(2, 0, -7);
		Controls controls = player.AddComponent<Controls>();
		// The range from -5 to 9 is 14 wide and centred at 2, the same centre as the track pieces'
		// map triggers, whose spawn points lie 5 beyond each end.
		controls.minX = -5;
		controls.maxX = 9;
		controls.maxRot = new Vector3(3, 12, 4);
		controls.rotationSpeed = 10;
		controls.defaultFrictionFactor = 10;
		controls.Skidmark = skidmarks;
		Build.Fill(controls);
		Movement movement = player.AddComponent<Movement>();
		movement.minSpeed = 20;
		movement.maxSpeed = 40;
		movement.acceleration = 0.01f;
		movement.engineSound = Build.Add<AudioSource>("engineSound", player);
		movement.engineSound.gameObject.AddComponent<SoundObject>();
		DeathCollision death = player.AddComponent<DeathCollision>();
		player.AddComponent<AntyFlyScript>();
		// The camera is parented to the player at the same offset CameraFollow is given, so it
		// starts at the position it is told to hold.
		camera.transform.parent = player.transform;
		camera.transform.localPosition = new Vector3(0, 3, -6);
		CameraFollow follow = camera.AddComponent<CameraFollow>();
		follow.cameraPos = new Vector3(0, 3, -6);
		follow.cameraRot = new Vector3(12, 0, 0);
		follow.cameraSpeed = 3;

		TrackBuilder builder = Build.Add<TrackBuilder>("TrackBuilder");
		builder.firstPos = new Vector3(0, 0, -20);
		builder.numTracks = 4;
		builder.numTracksExtra = 2;
		// Each scenario gets its own set of eight forward, two left, two right and three tunnel
		// pieces, named Forward1_0 for scenario 0, Forward2_0 for scenario 1, and so on.
		builder.tracksForward = Pieces("Forward", 0, 8, 0);
		builder.tracksLeft = Pieces("Left", 1, 2, 0);
		builder.tracksRight = Pieces("Right", 2, 2, 0);
		builder.tracksTunnel = Pieces("Tunnel", 0, 3, 0);
		builder.tracksForward2 = Pieces("Forward", 0, 8, 1);
		builder.tracksLeft2 = Pieces("Left", 1, 2, 1);
		builder.tracksRight2 = Pieces("Right", 2, 2, 1);
		builder.tracksTunnel2 = Pieces("Tunnel", 0, 3, 1);
		builder.tracksForward3 = Pieces("Forward", 0, 8, 2);
		builder.tracksLeft3 = Pieces("Left", 1, 2, 2);
		builder.tracksRight3 = Pieces("Right", 2, 2, 2);
		builder.tracksTunnel3 = Pieces("Tunnel", 0, 3, 2);
		builder.backgroundClose = new List<GameObject> { BackgroundClose() };
		builder.backgroundFar = new List<GameObject> { PlayerLoop.Prefab(() => Build.Obj("Hills")) };
		builder.speedUpParticle = Build.Many<ParticleSystem>("speedUpParticle", 4, builder.gameObject);
		Build.Fill(builder);

		PowerSelectInGame select = powerSelect.AddComponent<PowerSelectInGame>();
		select.HUDPanel = hud;
		Build.Fill(select);
		// Fill made these power objects; each sends its Select message to the PowerSelectInGame
		// object.
		Build.Button(select.ShieldObj, powerSelect, "SelectShield");
		Build.Button(select.SlowmoObj, powerSelect, "SelectSlowmo");
		Build.Button(select.RemoveOilObj, powerSelect, "SelectRemoveOil");
		Build.Button(select.ScoreMultiObj, powerSelect, "SelectScoreMulti");
		Build.Button(select.MagnetObj, powerSelect, "SelectMagnet");
		Build.Button(select.HeadstartObj, powerSelect, "SelectHeadstart");

		pause.AddComponent<UIPanel>();
		pause.AddComponent<AudioSource>();
		PauseMenu pauseMenu = pause.AddComponent<PauseMenu>();
		pauseMenu.HUDPanel = hud;
		pauseMenu.LoadingPanel = loading;
		pauseMenu.descLabels = Build.Many<UILabel>("mission", 3, pause);
		pauseMenu.progressLabels = Build.Many<UILabel>("progress", 3, pause);
		pauseMenu.newLabels = Build.Many<UILabel>("new", 3, pause);
		pauseMenu.missionIcons = Build.Many<UISprite>("missionIcon", 3, pause);
		pauseMenu.completedButtons = Build.Objs("completed", 3, pause);
		pauseMenu.missionPanels = new List<Transform>();
		// Three mission panels, one for each entry of the three-entry label, icon and button lists
		// above.
		for (int i = 0; i < 3; i++) pauseMenu.missionPanels.Add(Build.Obj("missionPanel" + i, pause).transform);
		pauseMenu.NextRankPopup = Build.Obj("NextRankPopup", pause, false);
		pauseMenu.rewardPopupText = Build.Label("rewardPopupText", pauseMenu.NextRankPopup);
		pauseMenu.rewardPopupRank = Build.Label("rewardPopupRank", pauseMenu.NextRankPopup);
		pauseMenu.UnlockPopup = Build.Obj("UnlockPopup", pause, false);
		pauseMenu.RateUsPopup = Build.Obj("RateUsPopup", pause, false);
		Build.Fill(pauseMenu);
		Build.Button(pauseMenu.ExitButtonObj, pause, "ExitButton");
		Build.Button(pauseMenu.ResumeButtonObj, pause, "ResumeButton");
		Build.Button(pauseMenu.ShareButtonObj, pause, "ShareScoreButton");
		Build.Button(pauseMenu.ShareButtonObj2, pause, "ShareRankButton");
		Build.Add<ParticleSystem>("rankParticle", pause).gameObject.AddComponent<ParticleIgnoreTimescale>();

		score.AddComponent<UIPanel>();
		ScoreCount scoreCount = score.AddComponent<ScoreCount>();
		// The end-of-run panels chain through NextWindow: revive leads to score, and score leads
		// to pause.
		scoreCount.NextWindow = pause;
		scoreCount.newHighScoreStar = Build.Obj("newHighScoreStar", score, false);
		Build.Fill(scoreCount);

		revive.AddComponent<UIPanel>();
		RevivePopup revivePopup = revive.AddComponent<RevivePopup>();
		revivePopup.NextWindow = score;
		revivePopup.LoadingPanel = loading;
		Build.Fill(revivePopup);
		Build.Button(revivePopup.ReviveButton, revive, "Revive");
		Build.Button(revivePopup.BuyButton, revive, "Buy");
		Build.Button(revivePopup.SkipButton, revive, "Skip");
		// DeathCollision gets the revive panel before Fill, so Fill leaves it in place.
		death.revivePopup = revive;
		Build.Fill(death);

		// Called last, so every object passed in is already wired.
		RunTutorialParts(player, hud, pause, revive, score, loading);
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name, length = 2 }; }

	/// <summary>
	/// Colliders made here rest on the object's origin because center y is half the height, e.g.
	/// size (1, 1.2, 1) gives center (0, 0.6, 0); they are triggers unless false is passed.
	/// </summary>
	static GameObject Box(string name, GameObject parent, string tag, Vector3 size, bool trigger = true) {
		GameObject g = Build.Obj(name, parent);
		g.tag = tag;
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.center = new Vector3(0, size.y / 2, 0);
		c.size = size;
		c.isTrigger = trigger;
		return g;
	}

	/// <summary>
	/// A kinematic body without gravity is not moved by physics forces, only by code that moves its
	/// transform.
	/// </summary>
	static Rigidbody Kinematic(GameObject g) {
		Rigidbody r = g.AddComponent<Rigidbody>();
		r.isKinematic = true;
		r.useGravity = false;
		return r;
	}

	/// <summary>
	/// scenario is zero-based but names are one-based, e.g. Pieces("Left", 1, 2, 0) makes Left1_0
	/// and Left1_1.
	/// </summary>
	static List<GameObject> Pieces(string kind, int type, int count, int scenario) {
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < count; i++) list.Add(Piece(kind + (scenario + 1) + "_" + i, type));
		return list;
	}

	static GameObject Piece(string name, int type) {
		return PlayerLoop.Prefab(() => {
			GameObject g = Build.Obj(name);
			Track track = g.AddComponent<Track>();
			track.type = type;
			// type 0 is straight, type 1 turns toward negative x, and any other type turns toward
			// positive x.
			float side = type == 1 ? -1 : 1;
			track.end = Build.Obj("end", g).transform;
			if (type == 0) track.end.localPosition = new Vector3(0, 0, TrackLength);
			else {
				// A type 2 turn ends at (32, 0, 32) rotated 90 degrees, and a type 1 turn ends at
				// (-32, 0, 32) rotated -90.
				track.end.localPosition = new Vector3(side * TurnRadius, 0, TurnRadius);
				track.end.localRotation = Quaternion.Euler(0, side * 90, 0);
			}
			track.spawnPointL = Build.Obj("spawnPointL", g).transform;
			track.spawnPointL.localPosition = new Vector3(-10, 0, TrackLength / 2);
			track.spawnPointR = Build.Obj("spawnPointR", g).transform;
			track.spawnPointR.localPosition = new Vector3(14, 0, TrackLength / 2);
			GameObject map = Build.Obj("MapPoint", g);
			BoxCollider c = map.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.center = new Vector3(2, 2, 1);
			// Centred at x 2 and 24 wide, the trigger spans x -10 to 14, the same as the two spawn
			// points, and y 0 to 4.
			c.size = new Vector3(24, 4, 2);
			track.mapPoint = map.AddComponent<MapPoint>();
			if (type != 0) {
				track.mapPoint.point = Build.Obj("point", map).transform;
				// Turns get a point TurnRadius to the side, e.g. (-32, 0, 0) for a left turn;
				// straight pieces leave point unset.
				track.mapPoint.point.localPosition = new Vector3(side * TurnRadius, 0, 0);
			}
			Build.Obj("road", g).AddComponent<MeshRenderer>();
			return g;
		});
	}

	static GameObject BackgroundClose() {
		// One street template holds one of each background mover, each with its speed range.
		return PlayerLoop.Prefab(() => {
			GameObject g = Build.Obj("Street");
			GameObject gate = Build.Obj("gate", g);
			gate.transform.localEulerAngles = new Vector3(80, 0, 0);
			gate.AddComponent<GateClose>();
			RotateObject fan = Build.Add<RotateObject>("fan", g);
			fan.axis = Vector3.up;
			fan.minSpeed = 90;
			fan.maxSpeed = 180;
			ScaleObject sign = Build.Add<ScaleObject>("sign", g);
			sign.targetScale = new Vector3(2, 2, 2);
			sign.minSpeed = 1;
			sign.maxSpeed = 2;
			SpinAroundAxis wheel = Build.Add<SpinAroundAxis>("wheel", g);
			wheel.axis = Vector3.forward;
			wheel.minSpeed = 0.2f;
			wheel.maxSpeed = 0.5f;
			SwingObject palm = Build.Add<SwingObject>("palm", g);
			palm.maxSwing = new Vector3(5, 0, 5);
			palm.minSpeed = new Vector3(2, 0, 2);
			palm.maxSpeed = new Vector3(6, 0, 6);
			MoveAndRepeat cloud = Build.Add<MoveAndRepeat>("cloud", g);
			cloud.moveVector = Vector3.right;
			cloud.speed = 2;
			cloud.resetAfterSeconds = 10;
			GameObject lamp = Build.Obj("lamp", g);
			lamp.AddComponent<Light>();
			lamp.AddComponent<LightBlink>().rate = 2;
			Build.Add<Bird>("bird", g);
			BackgroundCar traffic = Build.Add<BackgroundCar>("traffic", g);
			traffic.minSpeed = 5;
			traffic.maxSpeed = 10;
			Build.Add<RandomOnOff>("neon", g).chanceToOn = 0.5f;
			return g;
		});
	}

	static GameObject ShadowPrefab() {
		return PlayerLoop.Prefab(() => {
			GameObject g = Build.Obj("ShadowBlob");
			g.AddComponent<ShadowBlob>();
			return g;
		});
	}

	static GameObject BotCarPrefab(string name, bool big) {
		return PlayerLoop.Prefab(() => {
			// Small cars get a 1.8 by 4 trigger tagged Car, and big ones get 2.4 by 8.
			GameObject g = Box(name, null, "Car", new Vector3(big ? 2.4f : 1.8f, 1.5f, big ? 8 : 4));
			Kinematic(g);
			BotCar car = g.AddComponent<BotCar>();
			car.speed = 12;
			car.isBig = big;
			car.car = Build.Obj("car", g);
			Build.Obj("body", car.car).AddComponent<MeshRenderer>();
			// The death trigger is narrower and longer than the outer box, 1 by 4.6 for small cars
			// and 1.6 by 8.6 for big ones, and its tag depends on size.
			car.carDeath = Box("carDeath", g, big ? "CarBigDeath" : "CarDeath", new Vector3(big ? 1.6f : 1, 1.5f, big ? 8.6f : 4.6f)).GetComponent<Collider>();
			car.blinkLights = Build.Obj("blinkLights", g, false);
			car.blinkLightsL = Build.Obj("blinkLightsL", g, false);
			car.blinkLightsR = Build.Obj("blinkLightsR", g, false);
			Build.Fill(car);
			return g;
		});
	}

	static GameObject Obstacle(string name, string tag, Vector3 at, Vector3 size) {
		return PlayerLoop.Prefab(() => {
			GameObject g = Build.Obj(name);
			// The collider lives on a child at the given offset, so the root's position and the
			// hit area's position are set separately.
			Box("collider", g, tag, size).transform.localPosition = at;
			return g;
		});
	}

	static GameObject Barrel() {
		return PlayerLoop.Prefab(() => {
			// Unlike most boxes here, the barrel's collider is solid, and its rigidbody has no
			// gravity but is not kinematic.
			GameObject g = Box("Barrel", null, "Blockade", new Vector3(1, 1.2f, 1), false);
			g.AddComponent<Rigidbody>().useGravity = false;
			g.AddComponent<ParticleSystem>();
			g.AddComponent<BlockadeShort>();
			return g;
		});
	}

	static GameObject Barrier() {
		return PlayerLoop.Prefab(() => {
			GameObject g = Build.Obj("AutomaticBarrier");
			AutomaticBarrier barrier = g.AddComponent<AutomaticBarrier>();
			barrier.speed = 30;
			barrier.barrier = Build.Obj("barrier", g).transform;
			barrier.blockadeDeath = Box("blockadeDeath", g, "AutomaticBarrier", new Vector3(2, 1.5f, 0.5f)).GetComponent<Collider>();
			Build.Fill(barrier);
			SuperShieldAnimation shield = g.AddComponent<SuperShieldAnimation>();
			// The shield animation is given the barrier child as its only object.
			shield.objects = new List<GameObject> { barrier.barrier.gameObject };
			Build.Fill(shield);
			return g;
		});
	}

	static GameObject MovingBlockadePrefab() {
		return PlayerLoop.Prefab(() => {
			GameObject g = Build.Obj("MovingBlockade");
			MovingBlockade m = g.AddComponent<MovingBlockade>();
			m.body = Box("body", g, "BlockadeDeath", new Vector3(3.6f, 1.5f, 1)).transform;
			Build.Fill(m);
			return g;
		});
	}

	static GameObject PickUp<T>(string name) where T : MonoBehaviour {
		return PlayerLoop.Prefab(() => {
			// Every pickup is an untagged 1.5 cube trigger with its script filled.
			GameObject g = Box(name, null, "Untagged", new Vector3(1.5f, 1.5f, 1.5f));
			T script = g.AddComponent<T>();
			Build.Fill(script);
			return g;
		});
	}

	static GameObject BombPrefab() {
		return PlayerLoop.Prefab(() => {
			GameObject g = Build.Obj("Bomb");
			g.AddComponent<AudioSource>();
			Bomb bomb = g.AddComponent<Bomb>();
			bomb.body = Box("body", g, "Bomb", new Vector3(1, 1, 1)).transform;
			Build.Fill(bomb);
			return g;
		});
	}

	static GameObject FlyingCoin(string name, int coins) {
		return PlayerLoop.Prefab(() => {
			GameObject g = Box(name, null, "Untagged", new Vector3(1.5f, 1.5f, 1.5f));
			CoinC coin = g.AddComponent<CoinC>();
			coin.addCoins = coins;
			Build.Fill(coin);
			return g;
		});
	}

	static GameObject Copter<T>(string name) where T : MonoBehaviour {
		GameObject g = Build.Obj(name);
		g.AddComponent<AudioSource>();
		g.AddComponent<T>();
		// The body child sits 14 up and 30 ahead, and the templates below look it up by the name
		// body.
		Build.Obj("body", g).transform.localPosition = new Vector3(0, 14, 30);
		return g;
	}

	static void RegisterPrefabs() {
		for (int i = 1; i <= 7; i++) {
			// name is declared inside the loop so each lambda captures its own copy; the for
			// loop's i is one shared variable, so a lambda run after the loop would read 8 from
			// it.
			string name = "Car" + i;
			Resources.prefabs[name] = PlayerLoop.Prefab(() => {
				GameObject car = Build.Obj(name);
				Build.Obj("wheelsF", car);
				Build.Obj("wheelsB", car);
				Build.Obj("body", car).AddComponent<MeshRenderer>();
				return car;
			});
		}
		Resources.prefabs["PoliceCopter"] = PlayerLoop.Prefab(() => {
			GameObject g = Copter<PoliceCopter>("PoliceCopter");
			PoliceCopter copter = g.GetComponent<PoliceCopter>();
			copter.body = g.transform.Find("body").gameObject;
			copter.Bomb = BombPrefab();
			return g;
		});
		Resources.prefabs["NewsCopter"] = PlayerLoop.Prefab(() => {
			GameObject g = Copter<NewsCopter>("NewsCopter");
			g.GetComponent<NewsCopter>().body = g.transform.Find("body").gameObject;
			return g;
		});
		Resources.prefabs["CoinsCopter"] = PlayerLoop.Prefab(() => {
			GameObject g = Copter<CoinsCopter>("CoinsCopter");
			CoinsCopter copter = g.GetComponent<CoinsCopter>();
			copter.body = g.transform.Find("body").gameObject;
			// Flying coins are worth 1 and diamonds 10.
			copter.Coin = FlyingCoin("CoinC", 1);
			copter.Diamond = FlyingCoin("DiamondC", 10);
			return g;
		});
		Resources.prefabs["PoliceClash"] = PlayerLoop.Prefab(() => {
			GameObject g = Build.Obj("PoliceClash");
			PoliceClash clash = g.AddComponent<PoliceClash>();
			// The two armored cars sit at x -2.2 and 2.2 on either side of the clash root.
			clash.carLeft = ArmoredCarObj("carLeft", g, -2.2f);
			clash.carRight = ArmoredCarObj("carRight", g, 2.2f);
			return g;
		});
		Resources.prefabs["Convoy"] = PlayerLoop.Prefab(() => {
			GameObject g = Box("Convoy", null, "CarBigDeath", new Vector3(2.4f, 3, 10));
			Kinematic(g);
			Convoy convoy = g.AddComponent<Convoy>();
			convoy.body = Build.Obj("body", g).transform;
			convoy.Coin = FlyingCoin("CoinC", 1);
			convoy.Bomb = BombPrefab();
			// The convoy reuses BotCar, added disabled, with its car pointed at the convoy body.
			BotCar car = g.AddComponent<BotCar>();
			car.enabled = false;
			car.isBig = true;
			car.speed = 12;
			car.car = convoy.body.gameObject;
			// GetComponent finds the BoxCollider that Box added, the root trigger tagged
			// CarBigDeath.
			car.carDeath = g.GetComponent<Collider>();
			Build.Fill(car);
			return g;
		});
	}

	static ArmoredCar ArmoredCarObj(string name, GameObject parent, float x) {
		GameObject g = Box(name, parent, "CarArmored", new Vector3(1.8f, 1.5f, 4));
		g.transform.localPosition = new Vector3(x, 0, 0);
		Kinematic(g);
		g.AddComponent<Animation>();
		return Build.Fill(g.AddComponent<ArmoredCar>());
	}
}
