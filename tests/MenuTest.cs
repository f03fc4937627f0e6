/*
 * Tests of the menu's features, each booting a scene, driving it with command lines such as tap,
 * key, run and show, then checking the printed text, which objects GameObject.Find returns and the
 * saved values. Restart keeps the saved values but starts over, so a second start shows whether a
 * reward, offer or download happens only once. Settings a test changes beyond saved values, such
 * as PlatformSettings choices, environment variables, the HTTP proxy and the demo flag, are put
 * back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The menu's jobs, played through the start's Menu scene.</summary>
public class MenuTest : GameTest {
	/// <summary>
	/// Runs each line through Cmd and joins what they printed in order, so several steps can be
	/// checked as one text.
	/// </summary>
	string Play(string lines) { return string.Concat(lines.Split('\n').Select(Cmd)); }
	string Menu(string lines = "show") { Boot("Menu"); return Play("run 0.1\n" + lines); }
	static bool On(string name) { return GameObject.Find(name) != null; }
	/// <summary>
	/// A restart on the day of the last claim shows no daily reward (see the first daily reward
	/// test), so the menu opens without it.
	/// </summary>
	static void Today() { Set("dailyReward", DateTime.Now.DayOfYear); }
	static string Tid(string id) { return LanguagePack.GetTranslatedString(id); }
	/// <summary>
	/// Splitting gives one piece more than there are matches: "a x b x" split on "x" gives three
	/// pieces, a count of 2.
	/// </summary>
	static int Count(string s, string w) { return s.Split(w).Length - 1; }
	string Ads() {
		int from = output.GetStringBuilder().Length;
		for (int i = 0; i < 6; i++) AdsManager.instance.showRunAd();
		AdsManager.instance.showAd();
		return output.ToString().Substring(from);
	}

	[Fact]
	public void ButtonsOpenPanelsAndEscapeGoesBackThenExits() {
		Today();
		Menu();
		foreach (string b in new[] { "Garage CarSelect", "Missions Missions", "Options Options", "Shop Upgrades", "Profile Profile" }) {
			string[] w = b.Split(' ');
			// Each pair is a button on Main and the panel it opens, which is listed first after
			// "panels: "; Escape goes back to Main.
			Assert.Contains("panels: " + w[1] + ",", Play("tap Main " + w[0] + "\nshow"));
			Assert.Contains("panels: Main,", Play("key Escape\nshow"));
		}
		Assert.Contains("panels: ExitPopup,", Play("key Escape\nshow"));
		Play("tap ExitPopup Exit\nrun 2");
		Assert.True(Start.Quit);
	}

	[Fact]
	public void DailyRewardOnTheNextDayRaisesTheStreakOncePerDay() {
		// Claimed yesterday with a streak of 3: the streak becomes 4, coins end at 2000 and
		// revives at 4. A same-day restart shows no reward and leaves coins at 2000.
		Set("dailyReward", DateTime.Now.AddDays(-1).DayOfYear);
		Set("dailyRewardDays", 3);
		Assert.Contains("DailyReward", Menu());
		Assert.Equal(new[] { 4, 2000, 4 }, new[] { Get("dailyRewardDays"), Get("coinsTotal"), Get("revivesTotal", 3) });
		Restart("Menu");
		Assert.DoesNotContain("DailyReward", Play("run 0.1\nshow"));
		Assert.Equal(2000, Get("coinsTotal"));
	}

	[Fact]
	public void DailyRewardStreakResetsAfterAGapAndStopsAtSeven() {
		// A claim three days back drops a streak of 5 to 1, coins at 500; a claim yesterday at 7
		// keeps 7, leaves 500 coins and gives 6 revives.
		Set("dailyReward", DateTime.Now.AddDays(-3).DayOfYear);
		Set("dailyRewardDays", 5);
		Menu();
		Assert.Equal(new[] { 1, 500 }, new[] { Get("dailyRewardDays"), Get("coinsTotal") });
		Set("dailyReward", DateTime.Now.AddDays(-1).DayOfYear);
		Set("dailyRewardDays", 7);
		Restart("Menu");
		Cmd("run 0.1");
		Assert.Equal(new[] { 7, 500, 6 }, new[] { Get("dailyRewardDays"), Get("coinsTotal"), Get("revivesTotal", 3) });
	}

	[Fact]
	public void OfferOpensOnceAfter900SecondsAndSellsABoostForCoins() {
		// 1000 seconds survived opens the offer and saves hotDealsCounter as 1000; after the
		// restart the counter equals the survive time and no offer opens.
		Set("statsSurviveTimeCounter", 1000);
		Set("coinsTotal", 500);
		// Set for this test only, since environment variables are not reset between tests; with it
		// BuyCoins3 is hidden or locked and Buy1 can be bought, costing 200 coins, 500 to 300.
		Environment.SetEnvironmentVariable("GAME_SEED", "2");
		try {
			Assert.Contains("panels: HotDeals,", Menu());
			Assert.Equal(1000, Get("hotDealsCounter"));
			Assert.Contains("hidden or locked", Play("tap HotDeals BuyCoins3"));
			Assert.Contains("panels: Main,", Play("tap HotDeals Buy1\nshow"));
			Assert.Equal(new[] { 300, 1 }, new[] { Get("coinsTotal"), Get("power1Amount") });
			Restart("Menu");
			Assert.DoesNotContain("HotDeals", Play("run 0.1\nshow"));
		} finally {
			Environment.SetEnvironmentVariable("GAME_SEED", null);
		}
	}

	[Fact]
	public void NewsFromTheNewsFileShowsBehindTheNewsButtonAndTheBannerOnce() {
		IWebProxy was = HttpClient.DefaultProxy;
		List<string> asked = new List<string>();
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Task.Run(() => {
			while (true) {
				using (TcpClient c = server.AcceptTcpClient()) {
					NetworkStream n = c.GetStream();
					byte[] buf = new byte[4096];
					// Takes the request line's second word from one read of at most 4096 bytes;
					// .xml targets get a news file, others the body "PNG", and each connection
					// closes after one answer.
					string path = Encoding.ASCII.GetString(buf, 0, n.Read(buf, 0, buf.Length)).Split(' ')[1];
					lock (asked) asked.Add(path);
					string body = path.EndsWith(".xml") ? "<News><Header>Weekend</Header><Text>Double coins this week</Text></News>" : "PNG";
					n.Write(Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body));
				}
			}
		});
		try {
			// HttpClient requests now go to the local server on its system-chosen port; the old
			// proxy returns in finally.
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
			Today();
			Set("tutorial", 1);
			Boot("Splash");
			// Polls up to 200 times, 0.1 game seconds and 10 real milliseconds each, until
			// wasBanner15 is saved, because the server answers from another thread.
			for (int i = 0; i < 200 && Get("wasBanner15") == 0; i++) { Cmd("run 0.1"); Thread.Sleep(10); }
			Assert.True(On("Banner"));
			string s = Play("tap Main News\nrun 1\nshow");
			Assert.Contains("newsLabel: Double coins this week", s);
			Assert.Contains("newsHeader: Weekend", s);
			Assert.False(On("NewsButton"));
			// If the request count is unchanged after 2 game seconds and 200 ms on the next start,
			// nothing was downloaded again.
			int banners = asked.Count;
			Restart("Menu");
			Play("run 2");
			Thread.Sleep(200);
			lock (asked) Assert.Equal(banners, asked.Count);
		} finally {
			HttpClient.DefaultProxy = was;
			server.Stop();
		}
	}

	[Fact]
	public void CarWithCoinsAndRankIsBoughtAndSavedAsCurrent() {
		Today();
		Set("coinsTotal", 2500);
		Set("rankTotal", 5);
		// Select2 shows 2000 coins, rank 5 and stat 1.2; buying then selecting leaves 2500 - 2000
		// = 500 coins and saves car index 1 as unlocked and current.
		string s = Menu("tap Main Garage\ntap CarSelect Select2\nshow");
		Assert.Contains("reqCoinsLabel: 2000", s);
		Assert.Contains("reqRankLabel: 5", s);
		Assert.Contains("statLabel0: 1.2", s);
		Assert.True(On("BuyButton"));
		// A one-number drag is refused; a drag of 10,0 turns camera point 1 to 2 degrees about y.
		Assert.Contains("cannot do 'tap Spin OnDrag 10'", Play("tap Spin OnDrag 10\ntap Spin OnDrag 10,0"));
		Assert.Equal(2, Garage.instance.camPoints[1].eulerAngles.y, 2);
		Assert.Contains("panels: Main,", Play("tap Garage Buy\ntap Garage Select\nshow"));
		Assert.Equal(new[] { 500, 1, 1 }, new[] { Get("coinsTotal"), Get("isCarUnlocked1"), Get("currCar") });
	}

	[Fact]
	public void CarWithoutRankOffersTheStoreAndIsNotSaved() {
		Today();
		Set("coinsTotal", 100);
		// With 100 coins and rank 0, Select3 shows the store and the requirements; Escape leaves
		// coins, car index 2 and the current car unchanged.
		Menu("tap Main Garage\ntap CarSelect Select3\ntap Garage BuyNow");
		Assert.True(On("BuyNowButton") && On("BuyButtonGray") && On("ReqPanel") && !On("BuyButton"));
		Cmd("key Escape");
		Assert.Equal(new[] { 100, 0, 0 }, new[] { Get("coinsTotal"), Get("isCarUnlocked2"), Get("currCar") });
	}

	[Fact]
	public void RepaintCosts50CoinsAndNeedsThem() {
		Today();
		Set("coinsTotal", 60);
		// Color8 saves color index 7 for 50 of the 60 coins; with 10 left, Color2 changes nothing.
		Menu("tap Main Garage\ntap CarSelect Select1\ntap Garage Modify\ntap Modify Color8");
		Assert.Equal(new[] { 7, 10 }, new[] { Get("carColor0"), Get("coinsTotal") });
		Assert.Equal(Colors.GetColor(7), CarContainer.instance.bodys[0].renderer.material.color);
		Cmd("tap Modify Color2");
		Assert.Equal(new[] { 7, 10 }, new[] { Get("carColor0"), Get("coinsTotal") });
	}

	[Fact]
	public void UpgradeGoesUpToLevel5AndReportsAchievements() {
		Today();
		Set("coinsTotal", 50000);
		// Five Buy3 taps raise upgrade 2 to level 5 for 44000 of the 50000 coins, leaving only the
		// max marker, and report achievement 24.
		string s = Menu("tap Main Shop\n" + string.Concat(Enumerable.Repeat("tap Upgrades Buy3\n", 5)) + "show");
		Assert.Equal(new[] { 5, 6000 }, new[] { Get("upgradeLevel2"), Get("coinsTotal") });
		Assert.True(On("upgradeMax2") && !On("upgradeBuy2") && !On("upgradeCost2"));
		Assert.Contains("upgradeCost0: 500", s);
		Assert.Contains("achieveID " + AdrenalineRushSocialScript.__ID_ACHIEVEMENT_24__, s);
	}

	[Fact]
	public void BoostsCost200EachUpTo50() {
		Today();
		Set("coinsTotal", 600);
		Set("power3Amount", 48);
		// Three buys at 200 spend all 600 coins: boost 0 goes 0 to 1, boost 2 goes 48 to 50.
		string s = Menu("tap Main Shop\ntap Upgrades Boosts\ntap Boosts Buy1\ntap Boosts Buy3\ntap Boosts Buy3\nshow");
		Assert.Contains("boostAmount0: 1 / 50", s);
		Assert.Contains("boostAmount2: 50 / 50", s);
		Assert.Equal(0, Get("coinsTotal"));
		Assert.True(On("boostMax2") && !On("boostBuy0") && !On("boostMax0"));
	}

	[Fact]
	public void BankSendsBuysToTheStoreAndPaysForAWatchedVideo() {
		Today();
		Set("coinsTotal", 100);
		// The coin pack goes to Google billing and adds nothing until a purchase succeeds; the
		// watched video adds 200, 100 to 300.
		string s = Menu("tap Main Shop\ntap Upgrades Bank\ntap Bank BuyCoins1\ntap Bank AdForCoins\nshow");
		Assert.Contains("bankPrice4: " + Tid("TID_BUY"), s);
		Assert.Contains("Google billing: purchase of coins_small requested, left unpaid", s);
		Assert.Contains("Vungle: video ad played", s);
		Assert.Equal(300, Get("coinsTotal"));
	}

	[Fact]
	public void BankUnderAmazonPPDSellsForCoins() {
		// Under AmazonPPD a revive pack sells for 5000 coins, 6000 to 1000, raising revives from
		// the default 3 to 8.
		PlatformSettings.initialized = true;
		PlatformSettings.billing = PlatformSettings.BillingSystem.AmazonPPD;
		try {
			Today();
			Set("coinsTotal", 6000);
			Assert.Contains("bankCoinPrice2: 5000", Menu("tap Main Shop\ntap Upgrades Bank\ntap Bank BuyRevive\nshow"));
			Assert.Equal(new[] { 1000, 8 }, new[] { Get("coinsTotal"), Get("revivesTotal", 3) });
		} finally {
			PlatformSettings.billing = PlatformSettings.BillingSystem.None;
		}
	}

	[Fact]
	public void UnlocksTickByRankOrPurchase() {
		Today();
		Set("rankTotal", 3);
		Set("unlocked4", 1);
		Assert.Contains("unlockRank2: 7", Menu("tap Main Shop\ntap Upgrades Unlocks\nshow"));
		// Rank 3 ticks unlocks 0 and 1, the saved purchase unlocked4 ticks 4, and 2, 3 and 5 stay
		// unticked.
		Assert.Equal(new[] { true, true, false, false, true, false }, Enumerable.Range(0, 6).Select(i => On("unlockTick" + i)));
		Assert.False(On("unlockBuy1"));
	}

	[Fact]
	public void SkippingAllMissionsGivesTheRewardAndTheNextRankWithItsUnlock() {
		Today();
		Set("rankTotal", 2);
		Set("coinsTotal", 1000);
		// Each skip costs 220 and the rank 3 reward pays 220, so 1000 - 660 + 220 = 560 remain,
		// and mission flags are cleared.
		Assert.Contains("mission0: Survive 58 seconds", Menu("tap Main Missions\nshow"));
		string s = Play("tap Missions Skip1\ntap Missions Yes\ntap Missions Skip2\ntap Missions Yes\ntap Missions Skip3\ntap Missions Yes\nshow");
		Assert.Contains("NextRankPopup", s);
		Assert.Contains("rewardPopupRank: 3", s);
		Assert.Equal(new[] { 1000 - 3 * 220 + 220, 3, 0 }, new[] { Get("coinsTotal"), Get("rankTotal"), Get("isMissionCompleted0") });
		Assert.Contains("unlockLabel: " + Tid("TID_UNLOCKS1"), Play("tap NextRankPopup Close\nshow"));
	}

	[Fact]
	public void OptionsAreSavedAndAppliedAndCreditsAndHelpOpen() {
		Today();
		Menu("tap Main Options\ntap MusicSlider sliderValue 0.25\ntap SoundSlider sliderValue 0\ntap TiltButton isChecked true\ntap TiltSlider sliderValue 0.75");
		// Sound at 0 also sets AudioListener.volume to 0; after the restart the music plays at the
		// saved 0.25.
		Assert.Equal(new[] { 0.25f, 0f, 0.75f, 0f }, new[] { PlayerPrefs.GetFloat("MusicVolume"), PlayerPrefs.GetFloat("SoundVolume"), PlayerPrefs.GetFloat("TiltSens"), AudioListener.volume });
		Assert.Equal(1, Get("tilt"));
		Assert.Contains("Credits: " + Tid("TID_CREDITS_IOS"), Play("tap Options Credits\nrun 0.1\nshow"));
		Assert.Contains("panels: HelpPopup,", Play("key Escape\ntap Options Help\nshow"));
		Play("run 1.1\ntap HelpPopup OnPress true");
		Assert.False(On("HelpPopup"));
		Restart("Menu");
		Assert.Equal(0.25f, Music.instance.audio.volume);
	}

	[Fact]
	public void ResetKeepsPermanentCarsAndStartsTheTutorial() {
		Today();
		// Reset leaves 2000 coins, rank 1, no upgrades and the tutorial undone; car 2 drops to 0
		// while car 3 keeps 20 because isCarUnlockedPerma3 is 1.
		foreach (string k in "rankTotal isCarUnlocked2 isCarUnlocked3 isCarUnlockedPerma3 upgradeLevel0".Split(' ')) Set(k, 20);
		Set("isCarUnlockedPerma3", 1);
		Assert.Contains("panels: LoadingPanel", Menu("tap Main Options\ntap Options Reset\ntap ResetPopup Reset\nshow"));
		Assert.Equal(new[] { 2000, 1, 0, 20, 0, 0 }, "coinsTotal rankTotal isCarUnlocked2 isCarUnlocked3 upgradeLevel0 tutorial".Split(' ').Select(k => Get(k, -1)));
		Assert.Contains("scene: 1", Play("run 3.1\nshow"));
	}

	[Fact]
	public void ProfileShowsStatsAndSignsIn() {
		Today();
		string[] keys = "scoreTotal rankTotal statsTakedownCounter statsNearMissCounter statsCoinsCounter".Split(' ');
		// The five keys get 11 to 15, so takedowns show 13; 3725 seconds shows as 01 : 02 : 05,
		// and hotDealsCounter at the same value keeps the offer shut.
		for (int i = 0; i < 5; i++) Set(keys[i], 11 + i);
		Set("statsSurviveTimeCounter", 3725);
		Set("hotDealsCounter", 3725);
		string s = Menu("tap Main Profile\nrun 0.1\nshow");
		Assert.Contains("surviveTimeLabel: 01 : 02 : 05", s);
		Assert.Contains("takedownsLabel: 13", s);
		s = Play("tap Profile GooglePlayButton\nrun 0.1\ntap Profile Leaderboards\ntap Profile Achievements");
		Assert.Equal(1, Get("googlePlayEnabled"));
		Assert.True(On("LeaderboardsButton") && !On("notConnectedLabel"));
		Assert.Contains("Play Games: leaderboard ", s);
		for (int i = 0; i < 5; i++) Assert.Contains("Reporting score " + (11 + i) + " on leaderboard YOUR_GOOGLE_LEADERBOARD_ID_" + (i + 1), output.ToString());
		Set("tutorial", 1);
		Restart("SelectTestPlatform");
		// With GameCircle chosen, the Profile buttons print from the engine's local platform,
		// which holds no reports.
		s = Play("tap social selection GameCircle\ntap SelectTestPlatform Accept\nrun 9.5\ntap Main Profile\nrun 0.1\ntap Profile Leaderboards\ntap Profile Achievements");
		Assert.Contains("Local: no leaderboard scores\nLocal: no achievements", s);
	}

	[Fact]
	public void PlayShowsLoadingAndAlternatesRunScenes() {
		Today();
		Assert.Contains("panels: LoadingPanel", Menu("tap Main Stage\nshow"));
		Assert.Contains("scene: 1", Play("run 3.1\nshow"));
		Restart("Menu");
		Assert.Contains("scene: 2", Play("run 0.1\ntap Main Stage\nrun 3.1\nshow"));
	}

	[Fact]
	public void TopBarCountsCoinsToTheSavedTotal() {
		Today();
		foreach (string k in "coinsTotal scoreTotal rankTotal revivesTotal".Split(' ')) Set(k, 1234);
		// Labels count up to the saved values within a second; lowering coins to 1000 plays the
		// particle and the label settles at 1000.
		Assert.DoesNotContain("coinsLabel: 1234", Menu());
		string s = Play("run 1\nshow");
		foreach (string l in "coinsLabel scoreLabel revivesLabel rankLabel".Split(' ')) Assert.Contains(l + ": 1234", s);
		Set("coinsTotal", 1000);
		Cmd("run 0.2");
		Assert.True(GameObject.Find("TopBar").GetComponent<TopBar>().particle.isPlaying);
		Assert.Contains("coinsLabel: 1000", Play("run 1\nshow"));
	}

	[Fact]
	public void BootFadesTheLogoThenGoesToTheTutorialRunOnceAndLaterToTheMenu() {
		Boot("Splash");
		Cmd("run 0.7");
		// At 0.7 seconds the logo is partly faded; the first start then reaches scene 1, saving
		// 2000 coins and startAd 1, while a later start goes to the menu keeping 7 coins.
		Assert.InRange(GameObject.Find("Logo").GetComponent<Logo>().logoSprite.alpha, 0.3f, 0.6f);
		Assert.Contains("panels: LoadingPanel", Play("run 3.5\nshow"));
		Assert.Contains("scene: 1", Play("run 5.5\nshow"));
		Assert.True(On("BillingManager"));
		Assert.Equal(new[] { 2000, 1 }, new[] { Get("coinsTotal"), Get("startAd") });
		Today();
		Set("tutorial", 1);
		Set("coinsTotal", 7);
		Restart("Splash");
		Assert.Contains("scene: Menu", Play("run 9.5\nshow"));
		Assert.Equal(7, Get("coinsTotal"));
	}

	[Fact]
	public void ChosenTestPlatformIsKeptThenSplashLoads() {
		Today();
		Set("tutorial", 1);
		Set("upgradeLevel0", 1);
		Boot("SelectTestPlatform");
		// The choices stay in PlatformSettings; with PlayPhone, opening the shop with upgrade 0 at
		// level 1 unlocks MyPlay achievement 2580.
		Assert.Contains("scene: Splash", Play("tap billing selection Amazon\ntap ads selection None\ntap social selection PlayPhone\ntap SelectTestPlatform Accept\nshow"));
		Assert.Contains("MyPlay: achievement 2580 unlocked", Play("run 9.5\ntap Main Shop"));
		Assert.Equal("Amazon None PlayPhone", PlatformSettings.billing + " " + PlatformSettings.ads + " " + PlatformSettings.social);
	}

	[Fact]
	public void DemoLockKeepsAWrongWordAndTheDemoPlaysUpTo600Seconds() {
		try {
			Today();
			Set("tutorial", 1);
			Set("statsSurviveTimeCounter", 601);
			Boot("Lock");
			Assert.Contains("scene: Lock", Play("tap Lock OnSubmit wrong\nrun 1\nshow"));
			Assert.True(Main.isDemoVersion);
			Boot("Menu");
			// At 601 seconds survived the demo shows its popup on play; at 600 it still loads.
			Assert.Contains("DemoPopup", Play("run 1\ntap Main Stage\nshow"));
			Set("statsSurviveTimeCounter", 600);
			Assert.Contains("panels: LoadingPanel", Play("tap Main Stage\nshow"));
		} finally {
			Main.isDemoVersion = false;
		}
	}

	[Fact]
	public void AdsShowFromTheSecondLaunchEveryThirdRunAndBackToMenuUntilRemoved() {
		Today();
		// The first launch shows no session ad, the second one; six run ads show two
		// every-third-lap ads, and showAd one back-to-menu ad. After removeAds nothing from
		// Chartboost prints.
		Assert.DoesNotContain("ar_session_start", Menu("run 0.5"));
		Restart("Menu");
		Assert.Equal(1, Count(Play("run 0.5"), "shown ar_session_start"));
		string s = Ads();
		Assert.Equal(new[] { 2, 1 }, new[] { Count(s, "shown ar_every_3rd_lap"), Count(s, "shown ar_going_back_to_menu") });
		Set("removeAds", 1);
		Restart("Menu");
		Assert.DoesNotContain("Chartboost", Play("run 0.5") + Ads());
	}

	[Fact]
	public void AchievementsAndScoresReachTheChosenSocialSystem() {
		Today();
		Set("statsTakedownCounter", 1001);
		Menu();
		Build.Add<Stats>("Stats", null, false).UpdateAchievements();
		SocialReports google = GooglePlayGames.PlayGamesPlatform.Instance.reports;
		// 1001 takedowns complete Google achievement 7 and post 1001 to leaderboard 3; under
		// GameCircle they go to ids 2548 and 956, and Google's reports gain nothing.
		Assert.Equal(new[] { 100.0, 1001 }, new[] { google.progress["YOUR_GOOGLE_ACHIEVEMENT_ID_7"], google.bestScores["YOUR_GOOGLE_LEADERBOARD_ID_3"] });
		PlatformSettings.initialized = true;
		PlatformSettings.social = PlatformSettings.SocialSystem.GameCircle;
		try {
			Boot("Menu");
			Build.Add<Stats>("Stats", null, false).UpdateAchievements();
			Assert.Equal(new[] { 100.0, 1001 }, new[] { AGSClient.reports.progress["2548"], AGSClient.reports.bestScores["956"] });
			Assert.False(google.progress.ContainsKey("2548"));
		} finally {
			PlatformSettings.social = PlatformSettings.SocialSystem.None;
		}
	}

	[Fact]
	public void PagesOpenAndTheMissionsShareSendsTheNewRank() {
		Today();
		Set("rankTotal", 4);
		Set("coinsTotal", 1000);
		Set("isMissionCompleted0", 1);
		Set("isMissionCompleted1", 1);
		// With missions 0 and 1 done, skipping mission 3 lifts rank 4 to 5, and the share names
		// rank 5.
		string s = Menu("tap Main FBButton\ntap Main TwitterButton\ntap Main Missions\ntap Missions Skip3\ntap Missions Yes\ntap Missions ShareRankButton");
		Assert.Contains("OpenURL https://www.facebook.com/ExampleGameStudio", s);
		Assert.Contains("OpenURL https://twitter.com/ExampleGameStudio", s);
		Assert.Contains("Facebook:   description: I just achieved Rank 5 in ", s);
	}

	[Fact]
	public void PaidPurchasesAddCoinsAndRemoveAdsAndPlayPhonePricesShow() {
		Today();
		Set("coinsTotal", 100);
		Menu();
		// remove_ads sets removeAds without touching coins; coins_small adds 20000, 100 to 20100.
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = "remove_ads" });
		Assert.Equal(new[] { 1, 100 }, new[] { Get("removeAds"), Get("coinsTotal") });
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = "coins_small" });
		Assert.Equal(20100, Get("coinsTotal"));
		PlatformSettings.initialized = true;
		PlatformSettings.billing = PlatformSettings.BillingSystem.PlayPhone;
		try {
			Boot("Menu");
			PlayPhone.Plugin.RaiseInAppProducts("{\"10836\": {\"price\": \"0.99 USD\"}}");
			Assert.Contains("bankPrice4: 0.99 USD", Play("run 0.1\ntap Main Shop\ntap Upgrades Bank\nshow"));
		} finally {
			PlatformSettings.billing = PlatformSettings.BillingSystem.None;
		}
	}
}
