// Stand-in for the PlayPhone plug-in (Plugin, Billing, MyPlay): Init succeeds, no products or purchases come back, a purchase never succeeds by itself, and MyPlay keeps and prints reports.
using System;
using UnityEngine;

namespace PlayPhone {
	public static class Plugin {
		public static event Action OnInit;
		public static event Action<string> OnInitError;
		public static event Action<string> OnInAppProducts;

		public static void Init() {
			if (OnInit != null) OnInit();
		}

		public static void IncrementTracking() {
		}

		public static void DecrementTracking() {
		}

		/// <summary>No product data is known, so OnInAppProducts is not raised.</summary>
		public static void GetInAppProductsData() {
		}

		public static void ShowIcon() {
		}

		public static void HideIcon() {
		}

		/// <summary>For tests only: nothing in the stand-in calls these.</summary>
		public static void RaiseInitError(string error) {
			if (OnInitError != null) OnInitError(error);
		}

		public static void RaiseInAppProducts(string json) {
			if (OnInAppProducts != null) OnInAppProducts(json);
		}
	}

	public static class Billing {
		public class PurchaseDetails {
			public string Id;
		}

		public static event Action<PurchaseDetails> OnSuccess;
		public static event Action<PurchaseDetails> OnRestore;

		/// <summary>The store answers unpaid: no event follows.</summary>
		public static void Purchase(string id) {
			Debug.Log("PlayPhone billing: purchase of " + id + " requested, left unpaid");
		}

		/// <summary>Nothing was bought, so nothing is restored.</summary>
		public static void RestorePurchases() {
		}

		/// <summary>For tests only: nothing in the stand-in calls these.</summary>
		public static void RaiseSuccess(PurchaseDetails details) {
			if (OnSuccess != null) OnSuccess(details);
		}

		public static void RaiseRestore(PurchaseDetails details) {
			if (OnRestore != null) OnRestore(details);
		}
	}

	public static class MyPlay {
		public static readonly SocialReports reports = new SocialReports("MyPlay");

		public static void SubmitScore(string leaderboardId, int score) {
			reports.Score(leaderboardId, score);
			Debug.Log("MyPlay: leaderboard " + leaderboardId + " best score " + reports.bestScores[leaderboardId ?? string.Empty]);
		}

		public static void UnlockAchievement(string achievementId) {
			reports.Progress(achievementId, 100.0);
			Debug.Log("MyPlay: achievement " + achievementId + " unlocked");
		}
	}
}
