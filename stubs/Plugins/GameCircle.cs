// Stand-in for the Amazon GameCircle plug-in (AGS clients): signs a local user in, keeps reported scores and achievements in memory, and its overlay prints them.
using System;
using UnityEngine;

public static class AGSClient {
	public static readonly SocialReports reports = new SocialReports("GameCircle");
	public static string userName;

	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync) {
		userName = Environment.UserName;
		Debug.Log("GameCircle: signed in " + userName);
	}

	public static void ShowGameCircleOverlay() {
		reports.PrintScores();
		reports.PrintAchievements();
	}
}

public static class AGSLeaderboardsClient {
	public static void SubmitScore(string leaderboardId, long score, int scope) {
		AGSClient.reports.Score(leaderboardId, score);
	}
}

public static class AGSAchievementsClient {
	public static void UpdateAchievementProgress(string achievementId, float progress, int scope) {
		AGSClient.reports.Progress(achievementId, progress);
	}
}
