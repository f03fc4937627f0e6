/*
 * Shows lifetime stats from PlayerPrefs and, depending on the configured social system, either the
 * leaderboard and achievement buttons or a not-connected prompt. Start fills the labels once. With
 * the Google setting, Update polls sign-in every frame and swaps the buttons. On the first
 * signed-in frame it calls GooglePlayEnabled to push the stored stats to five leaderboards.
 */
using UnityEngine;

public class Profile : MonoBehaviour {
	
	public UILabel surviveTimeLabel;
	public UILabel leftLaneTimeLabel;
	public UILabel takedownsLabel;
	public UILabel nearMissesLabel;
	public UILabel coinsPickedUpLabel;
	
	public GameObject LeaderboardsButton;
	public GameObject AchievementsButton;
	
	public GameObject notConnectedLabel;
	public GameObject notConnectedButton;
	
	private bool active;
	
	void Start() {
		// Stored in seconds: 3725 gives 01 : 02 : 05. D2 pads to two digits but does not cap, so
		// 100 hours or more prints three.
		int hour = PlayerPrefs.GetInt("statsSurviveTimeCounter", 0) / 3600;
		int minute = (PlayerPrefs.GetInt("statsSurviveTimeCounter", 0) % 3600) / 60;
		int second = PlayerPrefs.GetInt("statsSurviveTimeCounter", 0) % 60;
		surviveTimeLabel.text = hour.ToString("D2") + " : " + minute.ToString("D2") + " : " + second.ToString("D2");
		
		hour = PlayerPrefs.GetInt("statsTotalLeftLaneCounter", 0) / 3600;
		minute = (PlayerPrefs.GetInt("statsTotalLeftLaneCounter", 0) % 3600) / 60;
		second = PlayerPrefs.GetInt("statsTotalLeftLaneCounter", 0) % 60;
		leftLaneTimeLabel.text = hour.ToString("D2") + " : " + minute.ToString("D2") + " : " + second.ToString("D2");
		
		takedownsLabel.text = PlayerPrefs.GetInt("statsTakedownCounter", 0).ToString();
		nearMissesLabel.text = PlayerPrefs.GetInt("statsNearMissCounter", 0).ToString();
		coinsPickedUpLabel.text = PlayerPrefs.GetInt("statsCoinsCounter", 0).ToString();
		
		// Under GameCircle the connect button is shown once here, since Update only manages the
		// buttons for the Google setting.
		if(PlatformSettings.social == PlatformSettings.SocialSystem.GameCircle) {
			notConnectedButton.SetActive(true);
		}
	}
	
	void Update() {
		if(PlatformSettings.social == PlatformSettings.SocialSystem.Google) {
			active = Social.Active != null && Social.localUser != null && Social.localUser.authenticated;
			LeaderboardsButton.SetActive(active);
			AchievementsButton.SetActive(active);
			notConnectedLabel.SetActive(!active);
			notConnectedButton.SetActive(!active);
			// GooglePlayEnabled sets this flag, which keeps the upload from running again on later
			// frames.
			if(PlayerPrefs.GetInt("googlePlayEnabled", 0) == 0 && active) {
				GooglePlayEnabled();
			}
		}
	}
	
	void Leaderboards() {
		Social.Active.ShowLeaderboardUI();
	}
	
	void Achievements() {
		Social.Active.ShowAchievementsUI();
	}
	
	void GooglePlayButton() {
		if(PlatformSettings.social == PlatformSettings.SocialSystem.Google) {
			// Sign-in is only attempted when the device has a network connection.
			if(Application.internetReachability != NetworkReachability.NotReachable) {
				SocialInterface.Authenticate();
			}
		}
		else if(PlatformSettings.social == PlatformSettings.SocialSystem.GameCircle) {
			AGSClient.ShowGameCircleOverlay();
		}
	}
	
	void GooglePlayEnabled() {
		PlayerPrefs.SetInt("googlePlayEnabled", 1);
		SocialInterface.ReportScore(PlayerPrefs.GetInt("scoreTotal", 0), AdrenalineRushSocialScript.__ID_LEADERBOARD_1__);
		SocialInterface.ReportScore(PlayerPrefs.GetInt("rankTotal", 1), AdrenalineRushSocialScript.__ID_LEADERBOARD_2__);
		SocialInterface.ReportScore(PlayerPrefs.GetInt("statsTakedownCounter", 0), AdrenalineRushSocialScript.__ID_LEADERBOARD_3__);
		SocialInterface.ReportScore(PlayerPrefs.GetInt("statsNearMissCounter", 0), AdrenalineRushSocialScript.__ID_LEADERBOARD_4__);
		SocialInterface.ReportScore(PlayerPrefs.GetInt("statsCoinsCounter", 0), AdrenalineRushSocialScript.__ID_LEADERBOARD_5__);
	}
}
