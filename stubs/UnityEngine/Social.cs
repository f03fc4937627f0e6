// Stand-in for the Unity engine's Social API: the interfaces a social platform implements, the engine's local platform, and Social, which forwards to the active one.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}
	/// <summary>
	/// Unity's IAchievement also has completed, hidden, lastReportedDate and ReportProgress; this
	/// stub declares only id and percentCompleted.
	/// </summary>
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
	/// <summary>
	/// Unity's ISocialPlatform also declares LoadUsers, LoadScores, CreateLeaderboard and
	/// CreateAchievement, which this stub leaves out.
	/// </summary>
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>The engine's own platform, active when no other is: signs a local user in, keeps reported scores and achievements in memory, and its screens print them.</summary>
	public class Local : ISocialPlatform {
		class LocalUser : ILocalUser {
			public bool authenticated { get; set; }
			public string userName { get; set; }

			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				userName = Environment.UserName;
				if (callback != null) callback(true);
			}
		}

		class Achievement : IAchievement, IAchievementDescription {
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public string title { get { return id; } }
		}

		readonly LocalUser user = new LocalUser();
		public readonly SocialReports reports;

		public Local() : this("Local") { }
		protected Local(string service) { reports = new SocialReports(service); }

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback) {
			reports.Score(board, score);
			if (callback != null) callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			reports.Progress(achievementID, progress);
			if (callback != null) callback(true);
		}

		List<Achievement> Reported() {
			List<Achievement> list = new List<Achievement>();
			foreach (KeyValuePair<string, double> pair in reports.progress)
				list.Add(new Achievement { id = pair.Key, percentCompleted = pair.Value });
			return list;
		}

		public void LoadAchievements(Action<IAchievement[]> callback) {
			if (callback != null) callback(Reported().ToArray());
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) {
			if (callback != null) callback(Reported().ToArray());
		}

		public void ShowAchievementsUI() {
			reports.PrintAchievements();
		}

		public void ShowLeaderboardUI() {
			reports.PrintScores();
		}
	}
}

namespace UnityEngine {
	using UnityEngine.SocialPlatforms;

	/// <summary>Forwards to Social.Active, the local platform unless another was made active.</summary>
	public static class Social {
		public static ISocialPlatform Active = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Active.LoadAchievementDescriptions(callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
