/*
 * Assembles the menu scene from blank objects so the game's menu scripts find each reference they
 * read. Menu runs Services first, then builds the camera, music, missions and car container, and
 * then the MenuRoot panels, handing each panel to a helper that adds its script and wires its
 * buttons. Build.Fill supplies engine and UI fields left empty, so fields set before a Fill call
 * keep their values. Build.Button can only wire objects that exist by then, which is why most
 * buttons are wired after Fill.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>The Menu scene: MenuRoot with its panels in SettingsManager.MenuType order, TopBar, CarContainer, MenuCamera, Music, MissionManager.</summary>
public static partial class Scenes {
	static void Menu() {
		Services();
		MenuCamera cam = Build.Fill(Build.Add<MenuCamera>("MenuCamera"));
		cam.gameObject.tag = "MainCamera";
		cam.gameObject.AddComponent<Camera>();
		cam.camSpeed = 3;
		Build.Obj("Music").AddComponent<AudioSource>().gameObject.AddComponent<Music>().clips = new List<AudioClip> { new AudioClip { name = "music0", length = 60 } };
		MissionManager missions = Build.Obj("MissionManager").AddComponent<AudioSource>().gameObject.AddComponent<MissionManager>();
		// The menu has no HUD icons, so both lists are set empty rather than left null; this
		// MissionManager is not passed to Fill.
		missions.missionsHUD = new List<UISprite>();
		missions.missionsTicks = new List<UISprite>();
		Cars();

		GameObject root = Build.Obj("MenuRoot");
		root.AddComponent<UIPanel>();
		MenuRoot menu = root.AddComponent<MenuRoot>();
		menu.panels = new List<GameObject>();
		// The calls below reach each panel by its index in this array, panels[0] being Main and
		// panels[16] Unlocks, so inserting a name shifts every later index; only Main starts
		// active.
		string[] names = { "Main", "CarSelect", "Missions", "Options", "Bank", "Profile", "ResetPopup", "ExitPopup", "Credits", "Upgrades", "Boosts", "Modify", "HotDeals", "Garage", "HelpPopup", "PowerSelect", "Unlocks" };
		foreach (string n in names) menu.panels.Add(Build.Panel(n, root, n == "Main"));
		foreach (GameObject p in menu.panels) { p.AddComponent<UIPanel>(); p.AddComponent<UIDraggablePanel>(); }
		// TopBar has no parent, so it sits outside MenuRoot but is still added to the panel list.
		menu.TopPanel = Build.Panel("TopBar", null, true);
		Build.Fill(menu.TopPanel.AddComponent<TopBar>());
		menu.LoadingPanel = LoadingPanel();

		MainPanel(menu.panels[0]);
		Build.Fill(menu.panels[1].AddComponent<CarSelect>());
		MissionsPanel(menu.panels[2]);
		OptionsPanel(menu.panels[3]);
		BankPanel(menu.panels[4]);
		Profile profile = Build.Fill(menu.panels[5].AddComponent<Profile>());
		// These three button objects exist only because Fill made them on the line above; each
		// sends to the Profile panel itself.
		Build.Button(profile.LeaderboardsButton, profile.gameObject, "Leaderboards");
		Build.Button(profile.AchievementsButton, profile.gameObject, "Achievements");
		Build.Button(profile.notConnectedButton, profile.gameObject, "GooglePlayButton");
		menu.panels[6].AddComponent<ResetPopup>();
		menu.panels[7].AddComponent<ExitPopup>();
		menu.panels[8].AddComponent<UILabel>();
		menu.panels[8].AddComponent<SetCreditsText>();
		UpgradesPanel(menu.panels[9]);
		BoostsPanel(menu.panels[10]);
		Modify modify = Build.Fill(menu.panels[11].AddComponent<Modify>());
		modify.camPoints = Build.Objs("modifyCam", 7, modify.gameObject).ConvertAll(g => g.transform);
		Build.Obj("Spin", modify.gameObject).AddComponent<RotateWithMouse>();
		HotDeals deals = Build.Fill(menu.panels[12].AddComponent<HotDeals>());
		// The seven offers start inactive; offer i gets a child offerBuy i whose press sends
		// offers[i] to the HotDeals object rather than to the offer, e.g. offerBuy3 sends
		// BuyCoins3.
		deals.panels = Build.Objs("offer", 7, deals.gameObject, false);
		string[] offers = { "BuyRevive", "BuyCoins1", "BuyCoins2", "BuyCoins3", "Buy1", "Buy2", "Buy3" };
		for (int i = 0; i < 7; i++) Build.Button(Build.Obj("offerBuy" + i, deals.panels[i]), deals.gameObject, offers[i]);
		GaragePanel(menu.panels[13]);
		menu.panels[14].AddComponent<HelpPopup>();
		// Unlocks is panels[16]; panels[15], PowerSelect, keeps only the UIPanel and
		// UIDraggablePanel added above.
		UnlocksPanel(menu.panels[16]);
	}

	/// <summary>What Splash's loading sets up, when the start begins at a later scene.</summary>
	static void Services() {
		// BillingManager is the last thing created below, so its presence means an earlier call
		// finished and the whole setup is skipped.
		if (GameObject.Find("BillingManager") != null) return;
		// Texts are read from the gameTexts resource's bytes through a MemoryStream, in the
		// language Loading.LanguageID returns.
		LanguagePack.Create(new MemoryStream(((TextAsset)Resources.Load("gameTexts")).bytes), Loading.LanguageID());
		PlatformSettings.Init();
		AdrenalineRushSocialScript.Init();
		SocialInterface.Activate();
		AdsManager.Init();
		Build.Fill(Build.Obj("BillingManager").AddComponent<BillingManager>());
	}

	static void Cars() {
		CarContainer c = Build.Fill(Build.Add<CarContainer>("CarContainer"));
		// These lists run in parallel, so index i holds car i's object in each; every car gets a
		// body child with a Renderer, and the assignments replace the empty lists Fill made above.
		c.cars = Build.Objs("car", 7, c.gameObject);
		c.bodys = c.cars.ConvertAll(car => Build.Obj("body", car));
		foreach (GameObject b in c.bodys) b.AddComponent<Renderer>();
		c.covers = Build.Objs("cover", 7, c.gameObject);
		c.selectedEffects = Build.Objs("selectedEffect", 7, c.gameObject);
		c.carButtonParticle = Build.Objs("carButtonParticle", 7, c.gameObject);
		c.carUnlockedParticle = Build.Objs("carUnlockedParticle", 7, c.gameObject);
	}

	static void MainPanel(GameObject p) {
		Main m = p.AddComponent<Main>();
		// Each name yields a label carrying its string ID, e.g. Play gives playLabel with
		// TID_PLAY.
		foreach (string b in new[] { "Play", "Garage", "Shop", "Missions", "Options", "Profile", "Bank" })
			Build.Label(b.ToLower() + "Label", p).gameObject.AddComponent<SetLabelText>().stringID = "TID_" + b.ToUpper();
		m.DailyReward = Build.Panel("DailyReward", p, false);
		DailyReward d = Build.Fill(m.DailyReward.AddComponent<DailyReward>());
		d.rewards = Build.Objs("reward", 3, d.gameObject, false);
		d.ticks = Build.Objs("tick", 7, d.gameObject, false);
		m.DemoPopup = Build.Panel("DemoPopup", p, false);
		m.NewsPopup = Build.Panel("NewsPopup", p, false);
		NewsPopup news = Build.Fill(m.NewsPopup.AddComponent<NewsPopup>());
		m.newsLabel = Build.Label("newsLabel", news.panel);
		m.newsHeader = Build.Label("newsHeader", news.panel);
		m.NewsButton = Build.Obj("NewsButton", p, false);
		m.NewsButton2 = Build.Obj("NewsButton2", m.NewsButton);
		m.BannerObj = Build.Panel("Banner", p, false);
		m.banner = Build.Add<UITexture>("bannerTexture", m.BannerObj);
		// Main is filled only after the fields above are set, so those keep their objects, and
		// Fill makes the rest, including the FB, Twitter and new-car particle objects used next.
		Build.Fill(m);
		Build.Button(m.FBButtonObj, p, "FBButton");
		Build.Button(m.TwitterButtonObj, p, "TwitterButton");
		Build.Button(m.NewsButton, p, "News");
		m.NewCarParticle.SetActive(false);
		m.camPoints = Build.Objs("mainCam", 7, p).ConvertAll(g => g.transform);
		foreach (GameObject g in new[] { m.DailyReward, m.NewsPopup, m.DemoPopup, m.BannerObj }) g.AddComponent<CloseButton>();
	}

	static void MissionsPanel(GameObject p) {
		// Fill runs first here, so the lists assigned next replace the empty ones it made, while
		// PopupPanel, NextRankPopup and UnlockPopup come from Fill.
		Missions m = Build.Fill(p.AddComponent<Missions>());
		m.descLabels = Build.Many<UILabel>("mission", 3, p);
		m.skipButtons = Build.Objs("skip", 3, p);
		m.completedButtons = Build.Objs("completed", 3, p);
		m.missionIcons = Build.Many<UISprite>("missionIcon", 3, p);
		m.PopupPanel.gameObject.SetActive(false);
		m.NextRankPopup.SetActive(false);
		m.UnlockPopup.SetActive(false);
		// Fill, not Build.Panel, created these popups, so they are hidden and added to the panel
		// list by hand.
		Scenes.Panels.Add(m.PopupPanel.gameObject);
		Scenes.Panels.Add(m.NextRankPopup);
		Scenes.Panels.Add(m.UnlockPopup);
		NextRankPopup next = m.NextRankPopup.AddComponent<NextRankPopup>();
		next.nextPopup = m.UnlockPopup;
		next.label = Build.Label("unlockLabel", m.UnlockPopup);
		next.sprite = Build.Add<UISprite>("unlockSprite", m.UnlockPopup);
		m.NextRankPopup.AddComponent<CloseButton>();
		m.UnlockPopup.AddComponent<CloseButton>();
		// These Fill-made objects are moved under their popups, so hiding a popup also hides them.
		m.rewardPopupText.transform.parent = m.NextRankPopup.transform;
		m.rewardPopupRank.transform.parent = m.NextRankPopup.transform;
		m.skipCostLabel.transform.parent = m.PopupPanel.transform;
		for (int i = 0; i < 3; i++) Build.Button(m.skipButtons[i], p, "Skip" + (i + 1));
		// Build.Button returns the button, so the Yes button is wired to the panel and moved under
		// PopupPanel in one step.
		Build.Button(m.YesButton, p, "Yes").transform.parent = m.PopupPanel.transform;
		m.YesButtonGray.transform.parent = m.PopupPanel.transform;
		Build.Button(m.FBShareButton, p, "ShareRankButton");
	}

	static void OptionsPanel(GameObject p) {
		Options o = Build.Fill(p.AddComponent<Options>());
		Receive(o.MusicSlider, p, "MusicSliderChange");
		Receive(o.SoundSlider, p, "SoundSliderChange");
		Receive(o.TiltSlider, p, "TiltSliderChange");
		o.TiltButton.eventReceiver = p;
		o.TiltButton.functionName = "OnTilt";
	}

	static void Receive(UISlider s, GameObject to, string method) {
		s.eventReceiver = to;
		s.functionName = method;
	}

	static void BankPanel(GameObject p) {
		Bank b = Build.Fill(p.AddComponent<Bank>());
		// Only buyButtons get messages, matched by index to buys, e.g. buyButtons[2] sends
		// BuyRemoveAds; the eight price labels and the four-entry lists stay plain.
		b.buyButtons = Build.Objs("bankBuy", 6, p);
		b.priceLabels = Build.Many<UILabel>("bankPrice", 8, p);
		b.panels = Build.Objs("bankItem", 6, p);
		b.priceLabelsPPD = Build.Many<UILabel>("bankCoinPrice", 4, p);
		b.buyButtonsPPD = Build.Objs("bankCoinBuy", 4, p);
		b.grayPPD = Build.Objs("bankGray", 4, p);
		string[] buys = { "BuyCoinBoost", "BuyCoinRushBoost", "BuyRemoveAds", "AdForCoins", "BuyRevive", "BuyReviveBig" };
		for (int i = 0; i < 6; i++) Build.Button(b.buyButtons[i], p, buys[i]);
	}

	static void UpgradesPanel(GameObject p) {
		// Upgrades is not passed to Fill, so each list it reads is set here: five parallel entries
		// per upgrade, with button i sending Buy(i+1).
		Upgrades u = p.AddComponent<Upgrades>();
		u.nameLabels = Build.Many<UILabel>("upgradeName", 5, p);
		u.levelSprites = Build.Many<UISprite>("upgradeLevel", 5, p);
		u.costLabels = Build.Many<UILabel>("upgradeCost", 5, p);
		u.buyButtons = Build.Objs("upgradeBuy", 5, p);
		u.maxSprites = Build.Objs("upgradeMax", 5, p);
		for (int i = 0; i < 5; i++) Build.Button(u.buyButtons[i], p, "Buy" + (i + 1));
	}

	static void BoostsPanel(GameObject p) {
		Boosts b = p.AddComponent<Boosts>();
		b.nameLabels = Build.Many<UILabel>("boostName", 3, p);
		b.costLabels = Build.Many<UILabel>("boostCost", 3, p);
		b.buyButtons = Build.Objs("boostBuy", 3, p);
		b.maxSprites = Build.Objs("boostMax", 3, p);
		b.amountLabels = Build.Many<UILabel>("boostAmount", 3, p);
		for (int i = 0; i < 3; i++) Build.Button(b.buyButtons[i], p, "Buy" + (i + 1));
	}

	static void GaragePanel(GameObject p) {
		Garage g = Build.Fill(p.AddComponent<Garage>());
		g.StatButtons = Build.Objs("stat", 6, p);
		g.StatLabels = Build.Many<UILabel>("statLabel", 2, p);
		g.camPoints = Build.Objs("garageCam", 7, p).ConvertAll(o => o.transform);
		// Seven stat popups start hidden; the six stat buttons send Pop1 to Pop6, and the super
		// ladder button sends Pop7.
		g.Popups = Build.Objs("statPopup", 7, p, false);
		Build.Button(g.BuyButton, p, "Buy");
		Build.Button(g.BuyNowButton, p, "BuyNow");
		Build.Button(g.ModifyButton, p, "Modify");
		Build.Button(g.SelectButton, p, "Select");
		for (int i = 0; i < 6; i++) Build.Button(g.StatButtons[i], p, "Pop" + (i + 1));
		Build.Button(g.SuperLadderButton, p, "Pop7");
		Build.Obj("Spin", p).AddComponent<RotateWithMouse>();
	}

	static void UnlocksPanel(GameObject p) {
		Unlocks u = p.AddComponent<Unlocks>();
		u.buyButtons = Build.Objs("unlockBuy", 6, p);
		u.ticks = Build.Objs("unlockTick", 6, p);
		u.reqLabels = Build.Many<UILabel>("unlockRank", 6, p);
		// The loop starts at 1, so buyButtons[0] gets no ButtonMessage; button i sends Buy i, e.g.
		// buyButtons[5] sends Buy5.
		for (int i = 1; i < 6; i++) Build.Button(u.buyButtons[i], p, "Buy" + i);
	}
}

/// <summary>A popup's close button: `tap NAME Close` hides the popup.</summary>
public class CloseButton : MonoBehaviour {
	/// <summary>
	/// Hides the object this sits on, which for the popups above is the popup itself.
	/// </summary>
	void Close() { gameObject.SetActive(false); }
}
