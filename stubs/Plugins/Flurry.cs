// Stand-in for the Flurry analytics plug-in: logs the session start and each event with its parameters.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid {
	public static void StartSession() {
		Debug.Log("Flurry: session started");
	}

	public static void logEvent(string eventName) {
		Debug.Log("Flurry: " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters) {
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters)
			pairs.Add(pair.Key + "=" + pair.Value);
		Debug.Log("Flurry: " + eventName + " {" + string.Join(", ", pairs) + "}");
	}
}
