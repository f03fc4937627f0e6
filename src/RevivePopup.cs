/*
 * Offers a revive after death on a six-second real-time countdown. OnEnable picks the cost from
 * the death count, nearly freezes time and shows Revive or Buy. Update fades the panel out near
 * the end and calls Skip below zero. A true doRevive flag makes Update show Revive again, and
 * ResumeButton and Faster shorten the countdown. Losing focus sets pause, which stops Update.
 */
using UnityEngine;

public class RevivePopup : MonoBehaviour {
	
	public static RevivePopup instance;
	public GameObject ReviveButton;
	public GameObject BuyButton;
	public GameObject SkipButton;
	public UILabel revivesText;
	public GameObject NextWindow;
	public GameObject LoadingPanel;
	public UILabel scoreText;
	public UILabel highScoreText;
	public UILabel costText;
	public UILabel costText2;
	public UISprite timerSprite;
	public Transform waitSprite;
	
	public GameObject magnetIcon;
	public GameObject removeOilIcon;
	public GameObject scoreMultiIcon;
	
	UIPanel mainPanel;
	float deltaTime;
	public float timer;
	public bool doRevive;
	public bool pause;
	
	/// <summary>
	/// Not reset in OnEnable, so it counts every death while this component exists; cost is 1, then
	/// 2, then 3 for each later death.
	/// </summary>
	int deathCounter;
	int cost;
	
	void OnEnable () {
		
		if (magnetIcon != null) magnetIcon.SetActive(PickUps.instance.magnetAmount > 0);
		if (removeOilIcon != null) removeOilIcon.SetActive(PickUps.instance.removeOilAmount > 0);
		if (scoreMultiIcon != null) scoreMultiIcon.SetActive(PickUps.instance.scoreMultiAmount > 0);
		
		deathCounter++;
		
		pause = false;
		doRevive = false;
		// timerSprite shows (int)(timer/1.5), so the sprite steps down to 0 every 1.5 real
		// seconds.
		timer = 6;
		mainPanel = GetComponent<UIPanel>();
		mainPanel.alpha = 0;
		TimeManager.instance.SetTimeScale(0.000001f);
		deltaTime = Time.realtimeSinceStartup;
		revivesText.text = ((int)Stats.instance.currRevives).ToString();
		
		if (deathCounter == 1) cost = 1;
		else if (deathCounter == 2) cost = 2;
		else if (deathCounter > 2) cost = 3;
		
		costText2.text = costText.text = cost.ToString();
		
		SkipButton.SetActive(false);
		timerSprite.gameObject.SetActive(true);
		if (Stats.instance.currRevives >= cost) {
			ReviveButton.SetActive(true);
			BuyButton.SetActive(false);
		}
		else if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD) {
			ReviveButton.SetActive(false);
			BuyButton.SetActive(false);
			timer = 0.1f;
		}
		else {
			ReviveButton.SetActive(false);
			BuyButton.SetActive(true);
		}
		
		scoreText.text = ((int)Stats.instance.currScore).ToString();
		highScoreText.text = PlayerPrefs.GetInt("scoreTotal").ToString();
		GameEvents.OnPause();
		instance = this;
	}
	
	void OnApplicationFocus( bool hasFocus )
	{
		pause = !hasFocus;
	}
	
	
	void Update () {
		if (pause) return;
		
		// Shows Revive, saves the revive count and hides the timer sprite, which stops the
		// countdown until the player acts.
		if (doRevive) {
			doRevive = false;
			BuyButton.SetActive(false);
			ReviveButton.SetActive(true);
			revivesText.text = ((int)Stats.instance.currRevives).ToString();
			PlayerPrefs.SetInt("revivesTotal", (int)Stats.instance.currRevives);
			timer = 6;
			timerSprite.gameObject.SetActive(false);
			return;
		}
		
		// The tutorial offers no revive and loads scene "1" instead.
		if (TrackBuilder.instance.isTutorial) {
			NGUITools.SetActive(gameObject, false);
			NGUITools.SetActive(LoadingPanel, true);
			TimeManager.instance.SetTimeScale(1f);
			Application.LoadLevel("1");
		}
		else {
			// Turns in 45-degree steps, two steps per real second.
			waitSprite.localEulerAngles = Vector3.forward * 45 * (int)(Time.realtimeSinceStartup * 2);
			
			deltaTime = Time.realtimeSinceStartup - deltaTime;
			// In the last 0.5 s the panel fades at 3 alpha per second and is nearly clear when
			// Skip fires.
			if (timer <= 0.5f) mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 0, 3 * deltaTime);
			else mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1, 3 * deltaTime);
			
			// Counts down only while the timer sprite shows; Buy hides it to wait. Frames of 0.5 s
			// or more are ignored.
			if (deltaTime < 0.5f && deltaTime > 0 && timerSprite.gameObject.activeInHierarchy) timer -= deltaTime;
			if (timer < 0) Skip();
			
			timerSprite.spriteName = ((int)(timer/1.5f)).ToString();
			deltaTime = Time.realtimeSinceStartup;
		}
	}
	
	void Skip(){
		NGUITools.SetActive(NextWindow, true);
		NGUITools.SetActive(gameObject, false);
	}
	
	void Revive(){
		FlurryAndroid.logEvent("UseRevive");
		// The spend is saved before DoRevive, which reads currRevives back from PlayerPrefs with a
		// default of 3.
		Stats.instance.currRevives-=cost;
		PlayerPrefs.SetInt("revivesTotal", (int)Stats.instance.currRevives);
		DoRevive();
	}
	
	void Buy(){
		timer = 6;
		timerSprite.gameObject.SetActive(false);
		// The product ID rises with deathCounter, in step with the cost tiers.
		if (deathCounter == 1) BillingManager.instance.purchaseProduct("instant_revive");
		else if (deathCounter == 2) BillingManager.instance.purchaseProduct("instant_revive_2");
		else if (deathCounter > 2) BillingManager.instance.purchaseProduct("instant_revive_3");
		BuyButton.SetActive(false);
		SkipButton.SetActive(true);
	}
	
	void DoRevive(){
		Stats.instance.currRevives = PlayerPrefs.GetInt("revivesTotal", 3);
		GameEvents.OnRevive();
		GameEvents.OnResume();
		TrackBuilder.instance.ResetAllDynamic();
		PlayerInit.instance.Revive();
		CameraFollow.instance.Reset();
        TimeManager.instance.SetTimeScale(1f);
		NGUITools.SetActive(gameObject, false);
	}
	
	void ResumeButton(){
		// Caps the timer so the fade and Skip follow in about half a second.
		if (timer > 0.5f) timer = 0.5f;
		ReviveButton.SetActive(false);
		BuyButton.SetActive(false);
	}
    void Faster(){
		// Cuts one 1.5 s step from the countdown.
		if (timerSprite.gameObject.activeInHierarchy) timer -= 1.5f;
	}
}
