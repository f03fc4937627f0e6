// Stand-in for the Facebook plug-in: logs the share dialog's fields.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid {
	public static void init(bool printDebugOutput) {
	}

	public static void showFacebookShareDialog(Dictionary<string, object> parameters) {
		Debug.Log("Facebook: share dialog");
		foreach (KeyValuePair<string, object> pair in parameters)
			Debug.Log("Facebook:   " + pair.Key + ": " + pair.Value);
	}
}
