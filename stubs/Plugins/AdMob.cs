// Stand-in for the AdMob ads plug-in: a requested interstitial becomes ready, and displaying it logs a line.
using UnityEngine;

public static class AdMobAndroid {
	static string ready;

	public static void requestInterstital(string unitId) {
		ready = unitId;
	}

	public static bool isInterstitalReady() {
		return ready != null;
	}

	public static void displayInterstital() {
		if (ready == null) return;
		Debug.Log("AdMob: interstitial shown " + ready);
		ready = null;
	}
}
