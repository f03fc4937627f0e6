/*
 * Runs the main menu screen. Start aims the menu camera at the current car and opens at most one
 * of the special-offer menu, the daily reward popup or a downloaded banner. Button handlers pass
 * menu changes to a parent through SendMessageUpwards with a SettingsManager.MenuType value.
 * Counters live in PlayerPrefs, so the offer gap, reward streak and one-time banner persist
 * between sessions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Main : MonoBehaviour {
	public List<Transform> camPoints;
	public Transform garageCamPoint;
	public GameObject DailyReward, NewCarParticle, DemoPopup, ExitButton, FBButtonObj, TwitterButtonObj, NewsPopup, NewsButton, NewsButton2;
	public UILabel newsLabel, newsHeader;
	public UITexture banner;
	public GameObject BannerObj;
	private Vector3 newsScale;
	/// <summary>
	/// Stays true until Start runs, so the first OnEnable, which comes before Start, leaves camera
	/// placement to Start.
	/// </summary>
	private bool firstTime = true;
	public static bool isDemoVersion = false;
	
	void OnEnable() {
		if(!firstTime) {
			MenuCamera.instance.SetTargetNow(camPoints[CarContainer.instance.currCar]);
		}
		CheckNewCar();
	}
	void OnDisable() {
		DailyReward.SetActive(false);
		if(DemoPopup != null) {
			DemoPopup.SetActive(false);
		}
		if(NewsPopup != null) {
			NewsPopup.SetActive(false);
		}
		if(BannerObj != null) {
			BannerObj.SetActive(false);
		}
	}
	void Start () {
		MenuCamera.instance.SetTargetNow(camPoints[CarContainer.instance.currCar]);
		firstTime = false;
		PlayerPrefs.SetInt("tutorial", 1);
		if(PlayerPrefs.GetInt("googlePlayEnabled",0) == 1 && Application.internetReachability != NetworkReachability.NotReachable) {
                SocialInterface.Authenticate();
        }
		// The offer menu opens when statsSurviveTimeCounter exceeds the stored hotDealsCounter by
		// more than 900, e.g. 1000 against 50. Storing the current value restarts the gap. The
		// daily reward is checked only when the offer stays closed, and the banner only when
		// neither opens.
		if(PlayerPrefs.GetInt("statsSurviveTimeCounter",0) > PlayerPrefs.GetInt("hotDealsCounter", 0) + 900
			&& Application.internetReachability != NetworkReachability.NotReachable
			&& PlatformSettings.billing != PlatformSettings.BillingSystem.AmazonPPD) {
			PlayerPrefs.SetInt("hotDealsCounter", PlayerPrefs.GetInt("statsSurviveTimeCounter", 0));
			SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.HotDeals);
		} else if(!CheckDailyReward()) {
			StartCoroutine("CheckBanner");
		}
		
		if(PlatformSettings.billing == PlatformSettings.BillingSystem.PlayPhone) {
			PlayPhone.Plugin.ShowIcon();
		}
		if(PlatformSettings.social == PlatformSettings.SocialSystem.None) {
			FBButtonObj.SetActive(false);
			TwitterButtonObj.SetActive(false);
		}
		if(LanguagePack.news != null) {
			newsLabel.text = LanguagePack.news;
			newsHeader.text = LanguagePack.newsHeader;
			newsScale = NewsButton2.transform.localScale;
			NewsButton.SetActive(true);
		}
	}
	IEnumerator CheckBanner() {
		string url = string.Empty;
		url = "http://www.gamestudio.example/ARMD_NEWS/banner_google.png";
		// wasBanner15 is set only after a successful download, so a failed request lets the next
		// Start try again.
		if(url != string.Empty && PlayerPrefs.GetInt("wasBanner15", 0) == 0) {
			WWW www = new WWW(url);
			yield return www;
			if(www.error == null) {
				banner.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				banner.mainTexture = www.texture;
				BannerObj.SetActive(true);
				banner.MakePixelPerfect();
				PlayerPrefs.SetInt("wasBanner15", 1);
			}
		}
	}
	void News() {
		NewsPopup.SetActive(true);
		NewsButton.SetActive(false);
	}
	void Profile() {
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Profile);
	}
	void Garage() {
		MenuCamera.instance.SetTargetNow(garageCamPoint);
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Garage);
	}
	void Missions() {
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Missions);
	}
	void Stage() {
		// Outside the demo, play always starts. In the demo it starts only while
		// statsSurviveTimeCounter is at most 600, otherwise the demo popup opens.
		if(!isDemoVersion || PlayerPrefs.GetInt("statsSurviveTimeCounter",0) <= 600) {
			SendMessageUpwards("StartGame");
		} else {
			DemoPopup.SetActive(true);
		}
	}
	void Options() {
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Options);
	}
	void Shop() {
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Shop);
	}
	void FBButton() {
		SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_26__,100.0);
		FlurryAndroid.logEvent("VisitFB");
		float startT = Time.timeSinceLevelLoad;
		Application.OpenURL("fb://profile/000000000000000");
		if(Time.timeSinceLevelLoad - startT <= 1.0f) {
			Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
		}
	}
	void TwitterButton() {
		SocialInterface.ReportAchievement(AdrenalineRushSocialScript.__ID_ACHIEVEMENT_27__,100.0);
		FlurryAndroid.logEvent("VisitTwitter");
		Application.OpenURL("https://twitter.com/ExampleGameStudio");
	}
	
	bool CheckDailyReward() {
		// dailyReward holds the day of year of the last claim. A claim on the next day adds one to
		// the streak, capped at 7, and any other gap resets it to 1. Returns true when the popup
		// was shown.
		if(PlayerPrefs.GetInt("dailyReward",-1) != System.DateTime.Now.DayOfYear) {
			if(PlayerPrefs.GetInt("dailyReward",-1) == System.DateTime.Now.AddDays(-1).DayOfYear) {
				PlayerPrefs.SetInt("dailyRewardDays", Mathf.Min(PlayerPrefs.GetInt("dailyRewardDays", 0) + 1, 7));
			} else {
				PlayerPrefs.SetInt("dailyRewardDays", 1);
			}
			PlayerPrefs.SetInt("dailyReward", System.DateTime.Now.DayOfYear);
			DailyReward.SetActive(true);
			return true;
		} else {
			return false;
		}
	}
	
	void CheckNewCar() {
		NewCarParticle.SetActive(false);
		// The marker is hidden first, then shown if any of the first five cars needs a rank at or
		// below rankTotal and has no isCarUnlocked flag.
		for(int i = 0; i < 5; i++) {
			if(PlayerPrefs.GetInt("rankTotal",1) >= CarStats.carRank[i] && PlayerPrefs.GetInt("isCarUnlocked"+i,0) == 0) {
				NewCarParticle.SetActive(true);
				break;
			}
		}
	}
	
	
	void Update() {
		AdsManager.instance.showStartAd();
		if(NewsButton.activeInHierarchy) {
			// Blinks the second news button: |sin(t)| is above 0.5 for two thirds of each period
			// of pi seconds.
			NewsButton2.SetActive(Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad))>0.5f);
		}
	}
}
