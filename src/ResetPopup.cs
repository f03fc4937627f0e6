/*
 * Rewrites the stored progress keys to new-game values, keeping only cars flagged as permanently
 * unlocked. It then logs the reset and sends StartTutorial upward, so the menu shows the loading
 * panel and loads the tutorial level.
 */
using UnityEngine;

public class ResetPopup : MonoBehaviour {
	
	void Reset() {
		PlayerPrefs.SetInt("currCar", 0);
		PlayerPrefs.SetInt("scoreTotal", 0);
		PlayerPrefs.SetInt("isCarUnlocked0", 1);
		PlayerPrefs.SetInt("carColor0", 0);
		PlayerPrefs.SetInt("coinsTotal", 2000);
		PlayerPrefs.SetInt("rankTotal", 1);
		// Starts at 1 because car 0 is unlocked above; a locked car's colour resets to its own
		// index, so car 3 gets colour 3.
		for(int i = 1; i < CarContainer.instance.cars.Count; i++) {
			if(PlayerPrefs.GetInt("isCarUnlockedPerma" + i, 0) == 0) {
				PlayerPrefs.SetInt("isCarUnlocked" + i, 0);
				PlayerPrefs.SetInt("carColor" + i, i);
			}
		}
		// Also resets the in-memory selection so objects already loaded match the saved value.
		CarContainer.instance.currCar = 0;
		
		for(int i = 0; i < 3; i++) {
			// Mission slots 0 to 2 get missions 0 to 2, marked not completed.
			PlayerPrefs.SetInt("currentMission" + i, i);
			PlayerPrefs.SetInt("isMissionCompleted" + i, 0);
		}
		
		PlayerPrefs.SetInt("power1Amount", 0);
		PlayerPrefs.SetInt("power2Amount", 0);
		PlayerPrefs.SetInt("power3Amount", 0);
		PlayerPrefs.SetInt("powerSelected1", 1);
		PlayerPrefs.SetInt("powerSelected2", -1);
		
		for(int i = 0; i < 5; i++) {
			PlayerPrefs.SetInt("upgradeLevel" + i, 0);
		}
		
		PlayerPrefs.SetInt("statsSurviveTimeCounter", 0);
		PlayerPrefs.SetInt("statsTotalLeftLaneCounter", 0);
		PlayerPrefs.SetInt("statsTakedownCounter", 0);
		PlayerPrefs.SetInt("statsNearMissCounter", 0);
		PlayerPrefs.SetInt("statsCoinsCounter", 0);
		PlayerPrefs.SetInt("statsBarrelsHitCounter", 0);
		PlayerPrefs.SetInt("hotDealsCounter", 0);
		
		PlayerPrefs.SetInt("tutorial", 0);
		PlayerPrefs.SetInt("tilt", 0);
		PlayerPrefs.SetInt("showIntro", 1);
		// These two boost values are only cleared under this one billing setting.
		if(PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD) {
			PlayerPrefs.SetFloat("coinRushBoost", 0f);
			PlayerPrefs.SetFloat("coinBoost", 0f);
		}
		
		PlayerPrefs.SetInt("nitroAmount", 0);
		PlayerPrefs.SetInt("slowmoAmount", 0);
		
		PlayerPrefs.SetInt("revivesTotal", 3);
		
		FlurryAndroid.logEvent("ResetProgress");
		
		SendMessageUpwards("StartTutorial");
	}
}
