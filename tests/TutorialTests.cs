/*
 * Drives the tutorial flows from start to end: the first launch from Splash into the tutorial run
 * on scene 1, the second tutorial run, and the menu tutorial with its buy steps under different
 * billing systems. Most waits are capped loops of run steps that stop when a counter or the scene
 * changes, so a broken flow fails an assert instead of hanging. FirstRunPastIntro is the shared
 * start and leaves the car past the intro after a first lane change.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest {
	string Show() { return Cmd("show"); }


	/// <summary>
	/// Waits up to 20 half-second steps for Splash to hand over. The asserts expect 2000 starting
	/// coins, scene 1 showing IntroPanel, and showIntro cleared to 0. Escape then closes the intro,
	/// and a short left hold makes the first steering move.
	/// </summary>
	void FirstRunPastIntro() {
		Boot("Splash");
		for (int i = 0; i < 20 && Application.loadedLevelName == "Splash"; i++) Cmd("run 0.5");
		Assert.Equal(2000, Get("coinsTotal"));
		Cmd("run 1");
		{ string sh = Show(); Assert.True(sh.Contains("scene: 1\npanels: IntroPanel"), sh); }
		Assert.Equal(0, Get("showIntro", 1));
		Cmd("key Escape");
		Cmd("run 4");
		Cmd("hold left");
		Cmd("run 0.6");
		Cmd("hold none");
	}

	[Fact]
	public void FirstRunIsTheTutorial() {
		FirstRunPastIntro();
		// Waits up to 10 s for a bot car within 2 units of the player along z, then steers right;
		// the assert expects one GoodJob particle for that step.
		for (int i = 0; i < 40 && !System.Array.Exists(Object.FindObjectsOfType<BotCar>(), c => Mathf.Abs(c.transform.position.z - PlayerInit.instance.transform.position.z) < 2); i++) Cmd("run 0.25");
		Cmd("hold right");
		Cmd("run 1");
		Cmd("hold none");
		Assert.Equal(1, TutGoodJob.instance.particleSystem.particleCount);
		// Polls up to 20 s for the tutorial flag to become 1, which must bring up TutPause, whose
		// Exit leads to the menu.
		for (int i = 0; i < 40 && Get("tutorial") == 0; i++) Cmd("run 0.5");
		Assert.Equal(1, Get("tutorial"));
		{ string sh = Show(); Assert.True(sh.Contains("panels: TutPause"), sh); }
		Cmd("tap TutPause ExitButton");
		Cmd("run 0.1");
		{ string sh = Show(); Assert.True(sh.Contains("scene: Menu"), sh); }
	}

	[Fact]
	public void TutorialRunHintsAtTheSeventhPieceWithoutATakedownAndReplaysWithoutTheIntro() {
		FirstRunPastIntro();
		// Without a takedown, the hint must stay hidden through the sixth tutorial piece and
		// appear by the seventh.
		for (int i = 0; i < 40 && TrackBuilder.instance.tutCounter < 6; i++) Cmd("run 0.5");
		Assert.DoesNotContain("TakedownHint", Show());
		for (int i = 0; i < 10 && TrackBuilder.instance.tutCounter < 7; i++) Cmd("run 0.5");
		{ string sh = Show(); Assert.True(sh.Contains("TakedownHint"), sh); }
		// Once the intro has been seen, restarting scene 1 must skip IntroPanel while tutorial
		// stays 0.
		Restart("1");
		Cmd("run 1");
		{ string sh = Show(); Assert.False(sh.Contains("IntroPanel"), sh); }
		Assert.Equal(0, Get("tutorial"));
	}

	[Fact]
	public void SecondTutorialRunEndsWithTheEndPanel() {
		Boot("TutorialGameplay2");
		Cmd("run 3.5");
		Cmd("tap HUD Power1Button");
		Assert.Equal(1, TutGoodJob.instance.particleSystem.particleCount);
		Assert.True(PickUps.instance.IsSuperShieldActive());
		Assert.DoesNotContain("power1Amount", Show());
		// By the fifth piece, six Oil objects must exist, and each Background child must sit
		// within 5 units of its track's spawnPointL along z.
		for (int i = 0; i < 40 && TutTrackBuilder.instance.tutCounter < 5; i++) Cmd("run 0.5");
		Assert.Equal(5, TutTrackBuilder.instance.tutCounter);
		Assert.Equal(6, Object.FindObjectsOfType<Oil>().Length);
		foreach (Track t in Object.FindObjectsOfType<Track>())
			foreach (Transform c in t.transform)
				if (c.name.StartsWith("Background")) Assert.InRange(c.position.z - t.spawnPointL.position.z, -5, 5);
		Assert.DoesNotContain("TutEndPanel", Show());
		// TutEndPanel appears only after a further 5.5 s.
		Cmd("run 5.5");
		{ string sh = Show(); Assert.True(sh.Contains("TutEndPanel"), sh); }
	}

	[Fact]
	public void MenuTutorialBuysAndPlays() {
		Boot("TutorialMenu");
		// Billing is set right after Boot. Under Google billing, the garage buy leaves 1000 coins,
		// the boost buy leaves 800 with 1 of 50 owned, and the mission skip leaves 700.
		PlatformSettings.billing = PlatformSettings.BillingSystem.Google;
		Cmd("run 1");
		{ string sh = Show(); Assert.True(sh.Contains("panels: TopPanel, TutMain, GarageArrow"), sh); }
		Cmd("tap MenuRoot SetActive 1");
		Cmd("tap MenuRoot SetActive 13");
		Cmd("tap TutGarage Buy");
		Cmd("run 3");
		{ string sh = Show(); Assert.True(sh.Contains("coinsLabel: 1000"), sh); }
		Cmd("tap TutGarage ToMenu");
		{ string sh = Show(); Assert.True(sh.Contains("TutMain, ShopArrow, MenuPopup"), sh); }
		Cmd("tap MenuRoot SetActive 9");
		Cmd("tap MenuRoot SetActive 10");
		Cmd("tap TutBoosts Buy");
		Cmd("run 3");
		string s = Show();
		Assert.Contains("coinsLabel: 800", s);
		Assert.Contains("amountLabel: 1 / 50", s);
		Assert.Contains("BoostsPopup", s);
		Cmd("tap TutBoosts Bank");
		{ string sh = Show(); Assert.True(sh.Contains("TutBank"), sh); }
		// While TutBank is open, MissionsArrow and TutMain must be gone; two Escapes return to
		// TutMain with the missions arrow.
		Assert.True(GameObject.Find("MissionsArrow") == null && GameObject.Find("TutMain") == null);
		Cmd("key Escape");
		Cmd("key Escape");
		{ string sh = Show(); Assert.True(sh.Contains("TutMain, MissionsArrow"), sh); }
		Cmd("tap MenuRoot SetActive 2");
		Cmd("tap TutMissions SkipMission");
		{ string sh = Show(); Assert.True(sh.Contains("SkipPopup"), sh); }
		Cmd("tap TutMissions Yes");
		Cmd("run 3");
		s = Show();
		Assert.Contains("coinsLabel: 700", s);
		Assert.Contains("TutMissions, BackArrow", s);
		Cmd("key Escape");
		{ string sh = Show(); Assert.True(sh.Contains("TutMain, PlayArrow, MenuPopup"), sh); }
		Cmd("tap MenuRoot SetActive 15");
		Cmd("tap TutPowerSelect Select1");
		Cmd("tap TutPowerSelect Play");
		Cmd("run 0.1");
		{ string sh = Show(); Assert.True(sh.Contains("scene: TutorialGameplay2"), sh); }
	}

	[Fact]
	public void MenuTutorialUnderAmazonSkipsTheBankAndExitGoesToTheMenu() {
		Boot("TutorialMenu");
		// Under AmazonPPD, the boost buy must show no BoostsPopup and the bank button's collider
		// must be off. Billing is then set to None before the Escapes.
		PlatformSettings.billing = PlatformSettings.BillingSystem.AmazonPPD;
		Cmd("tap MenuRoot SetActive 1");
		Cmd("tap MenuRoot SetActive 13");
		Cmd("tap TutGarage Buy");
		Cmd("tap TutGarage ToMenu");
		Cmd("tap MenuRoot SetActive 9");
		Cmd("tap MenuRoot SetActive 10");
		Cmd("tap TutBoosts Buy");
		string s = Show();
		Assert.DoesNotContain("BoostsPopup", s);
		Assert.False(GameObject.Find("bankButton").GetComponent<Collider>().enabled);
		PlatformSettings.billing = PlatformSettings.BillingSystem.None;
		Cmd("key Escape");
		Cmd("key Escape");
		{ string sh = Show(); Assert.True(sh.Contains("TutMain, MissionsArrow"), sh); }
		// A third Escape from TutMain opens TutExit, whose Exit loads the menu.
		Cmd("key Escape");
		{ string sh = Show(); Assert.True(sh.Contains("TutExit"), sh); }
		Cmd("tap TutExit Exit");
		Cmd("run 0.1");
		{ string sh = Show(); Assert.True(sh.Contains("scene: Menu"), sh); }
	}

	[Fact]
	public void SecondTutorialRunPauseHoldsAndExitsToTheMenu() {
		Boot("TutorialGameplay2");
		Cmd("run 5");
		Cmd("key Escape");
		{ string sh = Show(); Assert.True(sh.Contains("panels: TutPause"), sh); }
		Cmd("run 0.1");
		// z is sampled after the pause: 2 s paused must move the car less than 0.1, and 2 s after
		// resuming must move it more than 5.
		float z = PlayerInit.instance.transform.position.z;
		Cmd("run 2");
		Assert.True(PlayerInit.instance.transform.position.z - z < 0.1f);
		Cmd("tap TutPause ResumeButton");
		Cmd("run 2");
		Assert.True(PlayerInit.instance.transform.position.z - z > 5);
		Cmd("key Escape");
		Cmd("tap TutPause ExitButton");
		Cmd("run 0.1");
		{ string sh = Show(); Assert.True(sh.Contains("scene: Menu"), sh); }
	}
}
