/*
 * Tests of rank and purchase unlocks, the menu's panel stack and localized loading text. Each
 * builds on GameTest's fresh start: Set writes saved ints, Boot and Restart start scenes, and Cmd
 * returns only what one command printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests : GameTest {
	[Fact]
	public void SpecialsOpenByRankOrPurchase() {
		// One rank short of reqRank[2], special 0 is open and 2 shut; reaching it opens 2 but not
		// 3, and unlockPerma then opens 3 and saves unlocked3 as 1.
		Set("rankTotal", UnlocksManager.reqRank[2] - 1);
		Assert.True(UnlocksManager.isUnlocked(0));
		Assert.False(UnlocksManager.isUnlocked(2));
		Set("rankTotal", UnlocksManager.reqRank[2]);
		Assert.True(UnlocksManager.isUnlocked(2));
		Assert.False(UnlocksManager.isUnlocked(3));
		UnlocksManager.unlockPerma(3);
		Assert.True(UnlocksManager.isUnlocked(3));
		Assert.Equal(1, Get("unlocked3"));
	}

	[Fact]
	public void MenuRootStacksPanelsAndEscapeAtRootOpensExit() {
		List<GameObject> panels = new List<GameObject>();
		PlayerLoop.AddScene("Small", () => {
			GameObject root = Build.Obj("MenuRoot");
			root.AddComponent<UIPanel>();
			MenuRoot menu = root.AddComponent<MenuRoot>();
			for (int i = 0; i < 8; i++) panels.Add(Build.Obj("panel" + i, root, i == 0));
			menu.panels = panels;
		});
		PlayerLoop.LoadLevel("Small");
		PlayerLoop.Frame();
		// Messages sent upwards reach MenuRoot: SetActive shows panel 2, SwapActive replaces it
		// with 3, and Back returns to 0, so the swap kept no way back to 2.
		panels[0].transform.SendMessageUpwards("SetActive", 2);
		Assert.True(panels[2].activeSelf && !panels[0].activeSelf);
		panels[2].transform.SendMessageUpwards("SwapActive", 3);
		Assert.True(panels[3].activeSelf && !panels[2].activeSelf);
		panels[3].transform.SendMessageUpwards("Back");
		Assert.True(panels[0].activeSelf && !panels[3].activeSelf);
		// Escape with the first panel open shows the last panel, index 7.
		Input.PressKey(KeyCode.Escape);
		PlayerLoop.Frame();
		Assert.True(panels[7].activeSelf && !panels[0].activeSelf);
	}

	[Fact]
	public void BootShowsLoadingTextInTheMachinesLanguage() {
		CultureInfo was = CultureInfo.CurrentUICulture;
		try {
			Boot("Splash");
			Cmd("run 5");
			Assert.Contains("loadingLabel: Loading...", Cmd("show"));
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			Restart("Splash");
			Cmd("run 5");
			Assert.Contains("loadingLabel: Wird geladen...", Cmd("show"));
			Set("tutorial", 1);
			Set("dailyReward", DateTime.Now.DayOfYear);
			Cmd("run 5");
			Assert.Contains("playLabel: " + LanguagePack.GetTranslatedString("TID_PLAY"), Cmd("show"));
			Assert.NotEqual("Play", LanguagePack.GetTranslatedString("TID_PLAY"));
			string s = Cmd("tap Main Stage") + Cmd("show");
			// Passes if any of the 18 translated tips appears in the output.
			Assert.Contains(Enumerable.Range(1, 18).Select(i => "tipLabel: " + LanguagePack.GetTranslatedString("TID_TIP_" + i)), s.Contains);
			Restart("Menu");
			Assert.Contains("loadingLabel: Wird geladen...", Cmd("tap Main Stage") + Cmd("show"));
		} finally {
			CultureInfo.CurrentUICulture = was;
		}
		Assert.Equal("TID_NO_SUCH_TEXT", LanguagePack.GetTranslatedString("TID_NO_SUCH_TEXT"));
	}
}
