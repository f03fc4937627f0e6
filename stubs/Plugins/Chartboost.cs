// Stand-in for the Chartboost ads plug-in: a cached location is ready until shown, and showing logs a line and finishes the interstitial.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChartboostAndroid {
	static readonly HashSet<string> cached = new HashSet<string>();

	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession) {
	}

	public static void setImpressionsUseActivities(bool useActivities) {
	}

	public static void cacheInterstitial(string location) {
		cached.Add(location);
	}

	public static bool hasCachedInterstitial(string location) {
		return cached.Contains(location);
	}

	public static void showInterstitial(string location) {
		cached.Remove(location);
		Debug.Log("Chartboost: interstitial shown " + location);
		ChartboostAndroidManager.RaiseDidFinishInterstitial(location, "dismiss");
	}
}

public static class ChartboostAndroidManager {
	/// <summary>Arguments: the location, and why it finished.</summary>
	public static event Action<string, string> didFinishInterstitialEvent;

	internal static void RaiseDidFinishInterstitial(string location, string reason) {
		if (didFinishInterstitialEvent != null) didFinishInterstitialEvent(location, reason);
	}
}
