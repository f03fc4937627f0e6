// Stand-in for the Google Play Games plug-in: signs a local user in, keeps reported scores and achievements in memory, and its screens print them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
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

		public static PlayGamesPlatform Instance { get; private set; }

		readonly LocalUser user = new LocalUser();
		public readonly SocialReports reports = new SocialReports("Play Games");

		/// <summary>Makes an instance the active social platform.</summary>
		public static PlayGamesPlatform Activate() {
			if (Instance == null) Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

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
