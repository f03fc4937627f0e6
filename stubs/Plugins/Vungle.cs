// Stand-in for the Vungle video ads plug-in: a video is always available, and playing it logs a line and reports it watched to its end.
using System;
using UnityEngine;

public static class VungleAndroid {
	const double VideoLength = 15.0;

	public static void init(string appId) {
	}

	public static bool isVideoAvailable() {
		return true;
	}

	public static void playAd(bool incentivized, string user) {
		Debug.Log("Vungle: video ad played");
		VungleAndroidManager.RaiseVideoView(VideoLength, VideoLength);
	}

	public static void onPause() {
	}

	public static void onResume() {
	}
}

public static class VungleAndroidManager {
	/// <summary>Arguments: seconds watched, total length of the video in seconds.</summary>
	public static event Action<double, double> onVideoViewEvent;

	internal static void RaiseVideoView(double watched, double total) {
		if (onVideoViewEvent != null) onVideoViewEvent(watched, total);
	}
}
