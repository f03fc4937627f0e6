// Helper for the engine's local social platform and the sign-in stand-ins (Play Games, GameCircle, PlayPhone's MyPlay): keeps reported scores and achievement progress in memory and prints them.
using System.Collections.Generic;
using UnityEngine;

public class SocialReports {
	readonly string service;
	public readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
	public readonly Dictionary<string, double> progress = new Dictionary<string, double>();

	public SocialReports(string service) {
		this.service = service;
	}

	/// <summary>Keeps the best score per leaderboard id.</summary>
	public void Score(string board, long score) {
		long best;
		if (!bestScores.TryGetValue(board ?? string.Empty, out best) || score > best)
			bestScores[board ?? string.Empty] = score;
	}

	public void Progress(string achievement, double value) {
		progress[achievement ?? string.Empty] = value;
	}

	public void PrintScores() {
		if (bestScores.Count == 0) Debug.Log(service + ": no leaderboard scores");
		foreach (KeyValuePair<string, long> pair in bestScores)
			Debug.Log(service + ": leaderboard " + pair.Key + " best score " + pair.Value);
	}

	public void PrintAchievements() {
		if (progress.Count == 0) Debug.Log(service + ": no achievements");
		foreach (KeyValuePair<string, double> pair in progress)
			Debug.Log(service + ": achievement " + pair.Key + " progress " + pair.Value);
	}
}
