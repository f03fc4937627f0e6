/*
 * Plays scripted runs and checks the rules they rest on through a text command channel. Each test
 * seeds named values with Set, loads a scene with Boot, advances the game with "run" steps, taps
 * and held keys, then reads state back through Get, the "show" dump and the game's singletons.
 * Play and Crash are shared starting points, so most tests begin just after the power select
 * screen. Put spawns prefabs relative to the player, which forces pickups, traffic and crashes at
 * a known distance. Several Cmd replies are often joined so that one Contains check covers them
 * all.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Jobs 20-27, 33, 34: a run played from scene 1, and the rules it rests on.</summary>
public class RunTests : GameTest {
	/// <summary>
	/// Sets tutorial to 1 before booting, because the tutorial tests show that a first run with
	/// tutorial at 0 becomes the tutorial. It then taps Play and lets 3 seconds pass, so the car is
	/// moving before the caller acts.
	/// </summary>
	void Play(string scene = "1") {
		Set("tutorial", 1);
		Boot(scene);
		Cmd("tap PowerSelectInGame Play");
		Cmd("run 3");
	}

	/// <summary>
	/// Works in the player's frame rather than world axes: with the player at z 100 facing +z,
	/// Put(car, 8, 1.4f) lands at z 108, 1.4 units to the right, with the player's rotation. The
	/// cast is needed because this Instantiate overload returns Object.
	/// </summary>
	static GameObject Put(GameObject prefab, float ahead, float side = 0) {
		Transform p = PlayerInit.instance.transform;
		return (GameObject)Object.Instantiate(prefab, p.position + p.forward * ahead + p.right * side, p.rotation);
	}

	/// <summary>
	/// Drops car 2 dead ahead in the player's lane and runs 2 seconds so the hit happens. It
	/// returns the run output and the panel dump, so callers can check which popup followed the
	/// crash.
	/// </summary>
	string Crash() {
		Put(Enemies.instance.cars[2], 8);
		return Cmd("run 2") + Cmd("show");
	}

	[Fact]
	public void Driving() {
		Set("tutorial", 1);
		Boot("1");
		// Unlike Play, this takes a short step before pressing Play, then checks that time runs at
		// normal speed 0.8 s later.
		Cmd("run 0.1");
		Cmd("tap PowerSelectInGame Play");
		Cmd("run 0.8");
		Assert.Equal(1, Time.timeScale);
		Cmd("run 2.2");
		// z is sampled after the start-up, so the 12-second window measures cruising: over 200
		// units means an average above about 16.7 units per second.
		float z = PlayerInit.instance.transform.position.z;
		string s = Cmd("run 12") + Cmd("show");
		Assert.Contains("panels: HUD", s);
		Assert.True(PlayerInit.instance.transform.position.z - z > 200);
		Assert.True(Object.FindObjectsOfType<Track>().Max(t => t.transform.position.z) > 300);
		Assert.True(Stats.instance.currScore > 50);
		// Four seconds of left must pin currX to minX within one decimal place; one second of
		// right must then lift it above -4.5.
		Cmd("hold left");
		Cmd("run 4");
		Assert.Equal(Controls.instance.minX, Controls.instance.currX, 1);
		Cmd("hold right");
		Cmd("run 1");
		Assert.True(Controls.instance.currX > -4.5f);
		Assert.False(Stats.instance.isDead);
	}

	[Fact]
	public void PickUpsCount() {
		Play();
		PickUps p = PickUps.instance;
		// Six pickups sit 3 units apart, from 6 to 21 ahead, and all are reached within 1.5 s; the
		// asserts expect 11 coins, one gem and revives raised to 4.
		Put(p.coin, 6);
		Put(p.gem, 9);
		Put(p.magnet, 12);
		Put(p.nitro, 15);
		Put(p.revive, 18);
		Put(p.oil, 21);
		string s = Cmd("run 1.5") + Cmd("show");
		Assert.Equal(11, Stats.instance.coinsCounter);
		Assert.Equal(1, Stats.instance.gemsCounter);
		Assert.Contains("coins: 11", s);
		Assert.True(p.IsMagnetActive() && p.IsNitroActive() && !p.IsSuperShieldActive());
		Assert.Equal(4, Get("revivesTotal"));
		Assert.True(Controls.instance.frictionFactor < 8);
		Assert.Contains(p.HUDOilSplatters, o => o.activeSelf);
		Assert.Equal(1, Stats.instance.oilStartCounter);
	}

	[Fact]
	public void TrafficAndObstacles() {
		// Seeds the three mission slots so that one takedown, one reversed takedown and one near
		// miss give CheckProgress results of 2, 1 and 1.
		Set("currentMission0", 2);
		Set("currentMission1", 12);
		Set("currentMission2", 13);
		Play();
		// A car 1.4 units to the side counts as a takedown rather than a crash.
		Put(Enemies.instance.cars[2], 8, 1.4f);
		Cmd("run 1");
		Assert.Equal(1, Stats.instance.takedownCounter);
		GameObject reversed = Put(Enemies.instance.cars[0], 8, -1.4f);
		// isReversed is set right after spawning, so it is in place before the next run step.
		reversed.GetComponent<BotCar>().isReversed = true;
		Cmd("run 1");
		Assert.Equal(1, Stats.instance.takedownReversedCounter);
		// At 1.6 units to the side, with GoGoGo sent, the asserts expect a near miss and no
		// takedown.
		Put(Enemies.instance.cars[2], 10, 1.6f).SendMessage("GoGoGo");
		Cmd("run 2");
		Assert.Equal(1, Stats.instance.nearMissCounter);
		Assert.Equal(new[] { 2, 1, 1 }, Enumerable.Range(0, 3).Select(MissionManager.instance.CheckProgress));
		Assert.False(Stats.instance.isDead);
		// Unlike the traffic above, an automatic barrier must kill the player.
		Put(Enemies.instance.automaticBarriers[0], 8);
		Cmd("run 1");
		Assert.True(Stats.instance.isDead);
	}

	[Fact]
	public void CoinRush() {
		Play();
		Put(Enemies.instance.cars[2], 8, 1.4f);
		Cmd("run 1");
		Assert.True(Adrenaline.instance.currPoints > 5);
		// AddPoints(140 - currPoints) fills the meter to exactly 140, which must leave counter at
		// 0; 10 more reach 150, after which the meter is expected back at 0 with counter 5.
		Adrenaline.instance.AddPoints(140 - Adrenaline.instance.currPoints);
		Assert.Equal(0, Adrenaline.instance.counter);
		Adrenaline.instance.AddPoints(10);
		Assert.Equal(5, Adrenaline.instance.counter);
		Assert.Equal(0, Adrenaline.instance.currPoints);
		int coins = Stats.instance.coinsCounter;
		// During the next 10 s the rush must add more than 5 coins and turn the magnet on.
		Cmd("run 10");
		Assert.True(Stats.instance.coinsCounter > coins + 5);
		Assert.True(PickUps.instance.IsMagnetActive());
	}

	[Fact]
	public void SpecialEvent() {
		// The NotNull check expects rank 7 to bring a news copter into the run.
		Set("rankTotal", 7);
		Play();
		Assert.NotNull(NewsCopter.instance);
		// Cutting timerToEvent to 1 makes the event start inside the 5-second step.
		SpecialsManager.instance.timerToEvent = 1;
		string s = Cmd("run 5") + Cmd("show");
		Assert.True(SpecialsManager.instance.IsSpecialRunning());
		Assert.Contains("newsCopterText: " + LanguagePack.GetTranslatedString("TID_NEWSCOPTER_START"), s);
		Assert.True(SpecialsManager.instance.scoreBar.gameObject.activeInHierarchy);
		Cmd("run 6");
		Assert.True(Music.instance.audio.volume < 1);
		// Forcing activeTimer to 25 must end the event within 2 s with the fail text rather than
		// the start text.
		NewsCopter.instance.activeTimer = 25;
		s = Cmd("run 2") + Cmd("show");
		Assert.False(SpecialsManager.instance.IsSpecialRunning());
		Assert.Contains("newsCopterText: " + LanguagePack.GetTranslatedString("TID_NEWSCOPTER_FAIL"), s);
	}

	[Fact]
	public void BoostsInRun() {
		// Boots scene 2 with 2000 coins and rank 10; buying both boosts must cost 1200 in all,
		// leaving 800, and fill slots 0 and 1.
		Set("coinsTotal", 2000);
		Set("rankTotal", 10);
		Set("tutorial", 1);
		Boot("2");
		Cmd("tap PowerSelectInGame SelectShield");
		Cmd("tap PowerSelectInGame SelectSlowmo");
		Assert.Equal(800, Get("coinsTotal"));
		Assert.Equal(new[] { 0, 1 }, PickUps.instance.slots);
		Cmd("tap PowerSelectInGame Play");
		string s = Cmd("run 4") + Cmd("tap HUD Power1Button");
		Assert.True(PickUps.instance.IsSuperShieldActive());
		Assert.Equal(0, Get("nitroAmount"));
		Cmd("run 6");
		float speed = Movement.instance.speed;
		Cmd("tap HUD Power2Button");
		Cmd("run 1");
		Assert.True(PickUps.instance.IsSlowmoActive());
		Assert.True(Movement.instance.speed < speed);
		Assert.Equal(0, Get("slowmoAmount"));
		// SlowmoStart is called again by hand to check that the slowdown still ends within 6 s and
		// speed recovers to at least the value recorded before slowmo.
		PickUps.instance.SlowmoStart();
		Cmd("run 6");
		Assert.False(PickUps.instance.IsSlowmoActive());
		Assert.True(Movement.instance.speed >= speed);
	}

	[Fact]
	public void CrashAndRevive() {
		Play();
		// Revive cost climbs with each use in the run (1, then 2, then 3) and is paid from
		// revives: 3 - 1 leaves 2, and 2 - 2 leaves 0.
		string s = Crash();
		Assert.Contains("panels: RevivePopup", s);
		Assert.Contains("costText: 1", s);
		Assert.Contains("revivesText: 3", s);
		Cmd("tap RevivePopup Revive");
		Assert.Equal(2, Get("revivesTotal"));
		Assert.False(Stats.instance.isDead);
		Cmd("run 3");
		Assert.Contains("costText: 2", Crash());
		Cmd("tap RevivePopup Revive");
		Assert.Equal(0, Get("revivesTotal"));
		Cmd("run 3");
		// With 0 revives and a cost of 3 the Revive button is hidden; Buy must reveal Skip, and
		// Skip leads to ScoreCount.
		s = Crash();
		Assert.Contains("costText: 3", s);
		Assert.False(RevivePopup.instance.ReviveButton.activeSelf);
		Cmd("tap RevivePopup Buy");
		Assert.True(RevivePopup.instance.SkipButton.activeSelf);
		Cmd("tap RevivePopup Skip");
		Assert.Contains("panels: ScoreCount", Cmd("show"));
	}

	[Fact]
	public void HiddenOrLockedButtonsRefuseThePress() {
		// Each refused tap must return the hidden or locked message and leave the related state
		// unchanged.
		Set("revivesTotal", 0);
		Play();
		Crash();
		Assert.Contains("button RevivePopup Revive is hidden or locked", Cmd("tap RevivePopup Revive"));
		Assert.True(Stats.instance.isDead);
		Set("coinsTotal", 100);
		Set("dailyReward", System.DateTime.Now.DayOfYear);
		Boot("Menu");
		// 100 coins is too few for Buy1, so coinsTotal and upgradeLevel0 must stay at 100 and 0.
		Assert.Contains("button Upgrades Buy1 is hidden or locked", Cmd("run 0.1") + Cmd("tap Main Shop") + Cmd("tap Upgrades Buy1"));
		Assert.Equal(new[] { 100, 0 }, new[] { Get("coinsTotal"), Get("upgradeLevel0") });
		Assert.Contains("button Missions Yes is hidden or locked", Cmd("key Escape") + Cmd("tap Main Missions") + Cmd("tap Missions Skip1") + Cmd("tap Missions Yes"));
		Assert.Equal(100, Get("coinsTotal"));
		Boot("TutorialMenu");
		// In the menu tutorial, index 9 is refused at the start and the opening panels stay as
		// they were.
		Assert.Contains("button MenuRoot SetActive is hidden or locked", Cmd("tap MenuRoot SetActive 9"));
		Assert.Contains("panels: TopPanel, TutMain, GarageArrow", Cmd("show"));
	}

	[Fact]
	public void PauseAndResults() {
		Set("coinsTotal", 100);
		Play();
		Cmd("tap HUD PauseButton");
		Assert.Contains("panels: PauseMenu", Cmd("show"));
		Assert.True(Time.timeScale < 0.01f);
		Cmd("tap PauseMenu ResumeButton");
		Assert.Contains("panels: HUD", Cmd("show"));
		Put(PickUps.instance.coin, 6);
		Cmd("run 1");
		Crash();
		// The asserts expect ResumeButton on the revive popup to lead to ScoreCount within 3 s.
		Cmd("tap RevivePopup ResumeButton");
		// The score is read right after the crash, so the results text and scoreTotal can both be
		// matched against it.
		int score = (int)Stats.instance.currScore;
		string s = Cmd("run 3") + Cmd("show");
		Assert.Contains("panels: ScoreCount", s);
		Assert.Contains("scoreText: " + score, s);
		Cmd("tap ScoreCount ResumeButton");
		s = Cmd("show");
		Assert.Contains("panels: PauseMenu", s);
		Assert.Contains("mission0: ", s);
		Cmd("tap PauseMenu ExitButton");
		Assert.Contains("scene: Menu", Cmd("show"));
		// The 100 seeded coins plus the one coin picked up give 101 after exiting to the menu.
		Assert.Equal(101, Get("coinsTotal"));
		Assert.Equal(score, Get("scoreTotal"));
	}

	[Fact]
	public void ReplayAndNextRank() {
		// With all three missions preset as completed, finishing the run must raise rank to 2,
		// clear the flags and give 160 coins, which reach coinsTotal once the replay starts.
		for (int i = 0; i < 3; i++) Set("isMissionCompleted" + i, 1);
		Play();
		Crash();
		Assert.Contains("panels: ScoreCount", Cmd("run 7") + Cmd("show"));
		Cmd("tap ScoreCount ResumeButton");
		string s = Cmd("run 4") + Cmd("show");
		Assert.Equal(2, Get("rankTotal"));
		Assert.Contains("rewardPopupRank: 2", s);
		Assert.Equal(0, Get("isMissionCompleted0"));
		Assert.Equal(160, (int)Stats.instance.currCoins);
		// Resuming from this pause menu must reload scene 1 with the player alive.
		Cmd("tap PauseMenu ResumeButton");
		Cmd("run 1");
		Assert.Equal(160, Get("coinsTotal"));
		Assert.Contains("scene: 1", Cmd("show"));
		Assert.False(Stats.instance.isDead);
	}

	[Fact]
	public void Sound() {
		// Volume is read from the MusicVolume pref. Pause must stop both the music and the engine
		// sound, and resume must start both again.
		PlayerPrefs.SetFloat("MusicVolume", 0.5f);
		Play();
		AudioSource music = Music.instance.audio;
		Assert.True(music.isPlaying);
		Assert.Equal(0.5f, music.volume);
		Cmd("tap HUD PauseButton");
		Assert.False(music.isPlaying || Movement.instance.engineSound.isPlaying);
		Cmd("tap PauseMenu ResumeButton");
		Assert.True(music.isPlaying && Movement.instance.engineSound.isPlaying);
	}

	[Fact]
	public void ScreenEffects() {
		Play();
		// The FPS readout is absent from the show dump, but its GUIText must contain it.
		Assert.DoesNotContain("FPS", Cmd("run 6") + Cmd("show"));
		Assert.Contains("FPS", Object.FindObjectOfType<HUDFPS>().guiText.text);
		// Picks the street piece whose RotateObject has started, then checks that each decor child
		// has moved away from its rest state.
		Transform street = Object.FindObjectsOfType<GateClose>().Select(g => g.transform.parent).First(t => t.GetComponentInChildren<RotateObject>().started);
		Assert.Equal(0, street.Find("gate").localEulerAngles.x, 1);
		Assert.NotEqual(Quaternion.identity, street.Find("fan").localRotation);
		Assert.True(street.Find("sign").localScale.x > 1);
		Assert.NotEqual(Vector3.zero, street.Find("cloud").localPosition);
		Assert.NotEqual(1, street.Find("lamp").GetComponent<Light>().intensity);
		Assert.NotEqual(Quaternion.identity, street.Find("palm").localRotation);
		Put(Enemies.instance.automaticBarriers[0], 8);
		// NitroStart(true) must carry the car through a barrier 8 ahead without dying, and some
		// super shield animation must have hidden its first object.
		PickUps.instance.NitroStart(true);
		Cmd("run 1");
		Assert.False(Stats.instance.isDead);
		Assert.Contains(Object.FindObjectsOfType<SuperShieldAnimation>(), a => !a.objects[0].activeSelf);
	}

	[Fact]
	public void FactorsTimersAndSpeedUps() {
		// Car 4 with these upgrade levels is expected to give a x3.0 coin multiplier, 7 s of nitro
		// and 26 s of magnet. Headstart and Magnet cost 500 of the 600 coins, and the headstart
		// sets the score to 4800.
		Set("currCar", 4);
		Set("upgradeLevel0", 5);
		Set("upgradeLevel1", 2);
		Set("upgradeLevel2", 2);
		Set("upgradeLevel3", 3);
		Set("coinsTotal", 600);
		Set("tilt", 1);
		Set("tutorial", 1);
		Boot("1");
		Assert.Contains("coinsMultip: x 3.0", Cmd("run 0.1") + Cmd("show"));
		Cmd("tap PowerSelectInGame SelectHeadstart");
		Cmd("tap PowerSelectInGame SelectMagnet");
		Assert.Equal(100, Get("coinsTotal"));
		Assert.Equal(4800, Stats.instance.currScore, 0);
		Assert.Equal(7, PickUps.instance.nitroDuration);
		Assert.Equal(26, PickUps.instance.magnetDuration);
		Cmd("tap PowerSelectInGame Play");
		// With the tilt setting on, a tilt of -1 must move currX below 0.
		Cmd("tilt -1");
		Cmd("run 3");
		Put(PickUps.instance.coin, 6);
		Cmd("run 1");
		// One coin at x3 must give 3 currCoins, within two decimal places.
		Assert.Equal(3, Stats.instance.currCoins, 2);
		Assert.True(Controls.instance.currX < 0);
		Cmd("run 6");
		// About 10 s into the run, speedLevel must be 1, with a running speed-up timer pushing
		// speed above minSpeed + 1.
		Assert.Equal(1, Movement.instance.speedLevel);
		Assert.True(PickUps.instance.speedUpTimer > 0 && Movement.instance.speed > Movement.instance.minSpeed + 1);
	}
}
