/*
 * Registers a builder for each scene name with PlayerLoop. Loading a scene runs its builder, which
 * creates the scene's objects through the Build helpers and records its top-level panels in Panels
 * for Start.Show to list. Register empties Panels and ButtonMessage.All first, so booting again
 * keeps no entries from the previous session.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The scenes the game's code loads by name, built in code from its scripts.</summary>
public static partial class Scenes {
	/// <summary>
	/// Shared by the scene builders in both parts of this class. Entries can point at destroyed
	/// objects until the next scene load prunes them.
	/// </summary>
	public static readonly List<GameObject> Panels = new List<GameObject>();

	public static void Register() {
		Panels.Clear();
		ButtonMessage.All.Clear();
		Add("Splash", Splash);
		Add("SelectTestPlatform", SelectTestPlatform);
		Add("Lock", Lock);
		Add("Menu", Menu);
		// Scene names "1" and "2" both build the same run scene.
		Add("1", Run);
		Add("2", Run);
		Add("TutorialGameplay2", TutorialGameplay2);
		Add("TutorialMenu", TutorialMenu);
		RegisterPrefabs();
	}

	static void Add(string name, Action build) {
		// A destroyed GameObject tests false through Unity's object-to-bool conversion, so
		// RemoveAll drops those entries before the new scene adds its own.
		PlayerLoop.AddScene(name, () => { Panels.RemoveAll(p => !p); build(); });
	}

	/// <summary>The loading panel a scene shows while the next one loads.</summary>
	static GameObject LoadingPanel() {
		GameObject loading = Build.Panel("LoadingPanel", null, false);
		Build.Label("loadingLabel", loading).gameObject.AddComponent<SetLabelText>().stringID = "TID_LOADING";
		Build.Label("tipLabel", loading).gameObject.AddComponent<SetLabelRandomTip>();
		return loading;
	}

	static void Splash() {
		Logo logo = Build.Fill(Build.Add<Logo>("Logo"));
		GameObject loadingPanel = Build.Panel("LoadingPanel", null, false);
		Loading loading = loadingPanel.AddComponent<Loading>();
		loading.loadingLabel = Build.Label("loadingLabel", loadingPanel);
		loading.BillingManager = Build.Obj("BillingManager", null, false);
		Build.Fill(loading.BillingManager.AddComponent<BillingManager>());
		logo.nextPanel = loadingPanel;
		Scenes.Panels.Add(logo.gameObject);
	}

	static void SelectTestPlatform() {
		global::SelectTestPlatform s = Build.Add<global::SelectTestPlatform>("SelectTestPlatform");
		s.billing = Choices("billing", typeof(PlatformSettings.BillingSystem), s.gameObject);
		s.ads = Choices("ads", typeof(PlatformSettings.AdsSystem), s.gameObject);
		s.social = Choices("social", typeof(PlatformSettings.SocialSystem), s.gameObject);
		Panels.Add(s.gameObject);
	}

	static UIPopupList Choices(string name, Type options, GameObject parent) {
		UIPopupList list = Build.Add<UIPopupList>(name, parent);
		// The items are the enum's member names in declaration order, and the first one is
		// preselected. An enum with no members would make items[0] throw.
		list.items = new List<string>(Enum.GetNames(options));
		list.selection = list.items[0];
		return list;
	}

	static void Lock() {
		Panels.Add(Build.Add<global::Lock>("Lock").gameObject);
	}
}
