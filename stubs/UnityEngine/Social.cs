// Stand-in for the Unity engine's Social API: the interfaces a social platform implements, and Social, which forwards to the active one.
using System;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}
	public interface IAchievement {
		string id { get; }
		double percentCompleted { get; }
	}
	public interface IAchievementDescription {
		string id { get; }
		string title { get; }
	}
	public interface ILeaderboard {
		string id { get; }
	}
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine {
	using UnityEngine.SocialPlatforms;

	/// <summary>Forwards to Social.Active; with none active the calls do nothing.</summary>
	public static class Social {
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active == null ? null : Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { if (Active != null) Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { if (Active != null) Active.ReportProgress(id, progress, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { if (Active != null) Active.LoadAchievements(callback); }
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { if (Active != null) Active.LoadAchievementDescriptions(callback); }
		public static void ShowAchievementsUI() { if (Active != null) Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { if (Active != null) Active.ShowLeaderboardUI(); }
	}
}
