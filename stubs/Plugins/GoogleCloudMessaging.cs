// Stand-in for the Google Cloud Messaging plug-in: logs its calls.
using UnityEngine;

public static class GoogleCloudMessaging {
	public static void checkForNotifications() {
		Debug.Log("GoogleCloudMessaging: checkForNotifications");
	}

	public static void register(string senderId) {
		Debug.Log("GoogleCloudMessaging: register " + senderId);
	}
}
