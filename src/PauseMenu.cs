/*
 * Runs the pause and end-of-run screen. OnEnable nearly stops game time and reads mission, score
 * and coin state. Update animates using real elapsed time, plays a rank-up sequence when a death
 * completes missions, and counts the run's coins into the total shown on screen. Resume either
 * returns to the HUD or, after death, banks coins and the high score and reloads the scene. Exit
 * banks the same way, applies any pending rank-up and loads the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseMenu : MonoBehaviour {

	
	public GameObject HUDPanel;
	public GameObject LoadingPanel;
	
	public UILabel rankLabel;
	public UILabel rewardLabel;
	
	public UILabel scoreText;
	public UILabel coinsText;
	public UILabel coinsTotalText;
	
	public UILabel newHighScoreLabel;
	
	public List<UILabel> descLabels;
	public List<GameObject> completedButtons;
	public List<UILabel> progressLabels;
	
	public GameObject ExitButtonObj;
	public GameObject ResumeButtonObj;
	public GameObject NextRankPopup;
	public GameObject UnlockPopup;
	
	public GameObject RateUsPopup;
	
	public List<Transform> missionPanels;
	public UILabel rewardPopupText;
	public UILabel rewardPopupRank;
	public List<UILabel> newLabels;
	public List<UISprite> missionIcons;

	public GameObject ShareButtonObj;
	public GameObject ShareButtonObj2;
	
	private float currTimeScale;
	
	private UIPanel mainPanel;
	/// <summary>
	/// Holds a realtimeSinceStartup timestamp between frames, and within Update the real seconds
	/// that have passed.
	/// </summary>
	private float deltaTime;
	
	private bool nextRank;
	/// <summary>
	/// Seconds left before the rank-up popup appears; -1 means no rank-up is in progress, and
	/// reaching exactly 0 triggers NextRank.
	/// </summary>
	private float nextRankTimer;
	
	/// <summary>
	/// These drive the on-screen coin tally only; PlayerPrefs is written by the resume and exit
	/// handlers.
	/// </summary>
	private int coinsTotal;
	private int coinsCurrent;
	private float coinsCounter;
	
	private int reward;
	private int rewardTotal;
	private int rewardCurrent;
	private float rewardCounter;
	
	private void OnEnable()
	{
		mainPanel = GetComponent<UIPanel>();
		mainPanel.alpha = 0f;
		
		currTimeScale = Time.timeScale;
		
		// With time scaled almost to zero, this screen times itself from realtimeSinceStartup
		// instead of Time.deltaTime.
		TimeManager.instance.SetTimeScale(0.000001f);
		
		deltaTime = Time.realtimeSinceStartup;
		
		MissionManager.instance.UpdateInfo();
		nextRankTimer = -1;
		// A rank-up on death hides the buttons and starts the 2.5 s countdown to the popup. A
		// rank-up during a pause stays pending until ExitButton applies it.
		nextRank = MissionManager.instance.CheckMissions();
		if(nextRank && Stats.instance.isDead)
		{
			ResumeButtonObj.SetActive(false);
			ExitButtonObj.SetActive(false);
			ShareButtonObj.SetActive(false);
			nextRankTimer = 2.5f;
			
			audio.PlayDelayed(1.0f);
		}
		else
		{
			ShareButtonObj.SetActive(Stats.instance.isDead);
		}
		
		coinsCounter = 0;
		coinsTotal = PlayerPrefs.GetInt("coinsTotal", 0);
		coinsCurrent = (int)Stats.instance.currCoins;
		
		UpdateButtons();
	}

	/// <summary>
	/// Popups are hidden so the next opening starts without them.
	/// </summary>
	private void OnDisable()
	{
		NextRankPopup.SetActive(false);
		UnlockPopup.SetActive(false);
		RateUsPopup.SetActive(false);
	}
	
	private void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			if(Stats.instance.isDead && ExitButtonObj.activeSelf)
				ExitButton();
			else if(ResumeButtonObj.activeSelf)
				ResumeButton();
		
		// This is checked before the timer advances, so NextRank runs on the frame after the timer
		// lands on 0, and only once, because NextRank clears nextRank.
		if(nextRank && nextRankTimer == 0)
			NextRank();
		
		// deltaTime held last frame's timestamp, so subtracting it gives the real seconds since
		// then; the end of Update stores a fresh timestamp.
		deltaTime = Time.realtimeSinceStartup - deltaTime;
		
		if(nextRankTimer > 0)
		{
			nextRankTimer = Mathf.MoveTowards(nextRankTimer, 0, deltaTime);
			
			// Panels leave one after another. With three panels, panel 0 moves once under 1.5 s
			// remain, panel 1 under 1.25 s and panel 2 under 1.0 s. They head for x -2500, -2000
			// and -1500 at 3000 units per real second.
			for(int i = 0; i < missionPanels.Count; i++)
				if(nextRankTimer < 1.5f - 0.25f * i)
					missionPanels[i].localPosition = Vector3.MoveTowards(missionPanels[i].localPosition, 
						                                                 new Vector3(-1000 - 500 * (missionPanels.Count - i), 
						                                                        missionPanels[i].localPosition.y,
						                                                        missionPanels[i].localPosition.z), 
						                                                 3000 * deltaTime);
			               
		}
		else
		{
			// Otherwise the panels glide back to x 0; after NextRank shifts them 4000 to the
			// right, they slide in from that side.
			for(int i = 0; i < missionPanels.Count; i++)
				missionPanels[i].localPosition = Vector3.MoveTowards(missionPanels[i].localPosition, 
						                                             new Vector3(0, 
						                                                         missionPanels[i].localPosition.y,
						                                                         missionPanels[i].localPosition.z), 
						                                             3000 * deltaTime);
		}
		
		
		if(Stats.instance.isDead && ExitButtonObj.activeSelf && !NextRankPopup.activeSelf)
		{
			coinsCounter += deltaTime;
			
			// The first step waits one real second, and resetting the counter to 0.95 then gives a
			// step every 0.05 s. Each step moves the largest chunk that fits: 1234 coins become
			// 234, 134, 34, 24, 14, 4, 3, 2, 1, 0, and the total grows by the same amounts.
			if(coinsCounter > 1 && coinsCurrent > 0)
			{
				if(coinsCurrent > 1000)
				{
					coinsCurrent -= 1000;
					coinsTotal += 1000;
				}
				else if(coinsCurrent > 100)
				{
					coinsCurrent -= 100;
					coinsTotal += 100;
				}
				else if(coinsCurrent > 10)
				{
					coinsCurrent -= 10;
					coinsTotal += 10;
				}
				else
				{
					coinsCurrent -= 1;
					coinsTotal += 1;
				}
				
				coinsText.text = coinsCurrent.ToString();
				coinsTotalText.text = coinsTotal.ToString();
				
				coinsCounter = 0.95f;
			}
			else if(coinsCurrent == 0)
				coinsText.gameObject.SetActive(false);
		}
		
		if(NextRankPopup.activeSelf)
		{
			// The rank reward counts up in the popup the same way, raising rewardTotal.
			rewardCounter += deltaTime;
			
			if(rewardCounter > 1 && rewardCurrent > 0)
			{
				if(rewardCurrent > 1000)
				{
					rewardCurrent -= 1000;
					rewardTotal += 1000;
				}
				else if(rewardCurrent > 100)
				{
					rewardCurrent -= 100;
					rewardTotal += 100;
				}
				else if(rewardCurrent > 10)
				{
					rewardCurrent -= 10;
					rewardTotal += 10;
				}
				else
				{
					rewardCurrent -= 1;
					rewardTotal += 1;
				}
				
				rewardPopupText.text = rewardTotal.ToString();
				
				rewardCounter = 0.95f;
			}
		}
		
		mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1f, 3f * deltaTime);
		
		deltaTime = Time.realtimeSinceStartup;
		
		// Blinks with a period of about 2 real seconds; the formula swings between -0.4 and 1.6.
		newHighScoreLabel.alpha = 0.6f + Mathf.Cos(3.141f * Time.realtimeSinceStartup);
		for(int i = 0; i < 3; i++)
			newLabels[i].alpha = 0.6f + Mathf.Cos(3.141f * Time.realtimeSinceStartup);
    }
	
	/// <summary>
	/// Refreshes the score, coin, rank and reward labels and the three mission rows from Stats,
	/// PlayerPrefs and MissionManager. Mission lists are read only at indexes 0 to 2.
	/// </summary>
	private void UpdateButtons()
	{
		scoreText.text = ((int)Stats.instance.currScore).ToString();
		coinsText.text = ((int)Stats.instance.currCoins).ToString();
		// During a pause the total label shows this run's coins; after death it shows the banked
		// total that is being tallied.
		if(!Stats.instance.isDead)
			coinsTotalText.text = ((int)Stats.instance.currCoins).ToString();
		else
			coinsTotalText.text = coinsTotal.ToString();
		coinsText.gameObject.SetActive(Stats.instance.isDead);
		// The new high score label shows only when this run strictly beats the saved scoreTotal.
		newHighScoreLabel.gameObject.SetActive((int)Stats.instance.currScore > PlayerPrefs.GetInt("scoreTotal", 0));
		
		rankLabel.text = PlayerPrefs.GetInt("rankTotal", 1).ToString();
		reward = MissionManager.instance.GetReward();
		rewardLabel.text = reward.ToString();
		
		for(int i = 0; i < 3; i++)
		{
			progressLabels[i].text = MissionManager.instance.CheckProgress(i) + "/" + MissionManager.instance.requirements[i];
			progressLabels[i].gameObject.SetActive(!MissionManager.instance.isCompleted[i] && !Stats.instance.isDead);
			completedButtons[i].SetActive(MissionManager.instance.isCompleted[i]);
			descLabels[i].text = MissionManager.instance.descriptions[i];
			
			newLabels[i].text = string.Empty;
			missionIcons[i].spriteName = MissionManager.instance.iconNames[i];
		}

		if(PlatformSettings.social == PlatformSettings.SocialSystem.None)
		{
			ShareButtonObj.SetActive(false);
			ShareButtonObj2.SetActive(false);
		}
    }
	
	/// <summary>
	/// After death this acts as a retry: it banks the run's coins, saves and reports a new high
	/// score, and reloads the current scene at normal time. The leaderboard depends on whether the
	/// saved currCar is 4 or more. While alive it resumes the music, raises the resume event and
	/// hands control back to the HUD.
	/// </summary>
	private void ResumeButton()
	{
		if(Stats.instance.isDead)
		{
			int tempCoins = PlayerPrefs.GetInt("coinsTotal", 0);
			PlayerPrefs.SetInt("coinsTotal", tempCoins + (int)Stats.instance.currCoins);
			
			if((int)Stats.instance.currScore > PlayerPrefs.GetInt("scoreTotal", 0))
			{
				PlayerPrefs.SetInt("scoreTotal", (int)Stats.instance.currScore);
				
				if(PlayerPrefs.GetInt("currCar", 0) >= 4)
				{
					SocialInterface.ReportScore((long)Stats.instance.currScore, AdrenalineRushSocialScript.__ID_LEADERBOARD_6__);
				}
				else
				{
					SocialInterface.ReportScore((long)Stats.instance.currScore, AdrenalineRushSocialScript.__ID_LEADERBOARD_1__);
				}
				
				Dictionary<string, string> dic = new Dictionary<string, string>();
				dic.Add("Score", PlayerPrefs.GetInt("scoreTotal", 0).ToString());
				dic.Add("Rank", PlayerPrefs.GetInt("rankTotal", 1).ToString());
				FlurryAndroid.logEvent("NewHighScore", dic);
			}
			
			currTimeScale = 1f;
		
			NGUITools.SetActive(gameObject, false);
			NGUITools.SetActive(LoadingPanel, true);
			
			TimeManager.instance.SetTimeScale(1f);
			
			PlayerPrefs.SetInt("revivesTotal", (int)Stats.instance.currRevives);
			
			Application.LoadLevel(Application.loadedLevel);
		}
		else
		{
			Music.instance.Resume();
			GameEvents.OnResume();
			
			NGUITools.SetActive(HUDPanel, true);
			NGUITools.SetActive(gameObject, false);
		}
	}
	
	/// <summary>
	/// Declining stores rateUs as 1; RateUsLater only closes the popup and leaves rateUs unchanged.
	/// </summary>
	private void RateUsNo()
	{
		PlayerPrefs.SetInt("rateUs", 1);
	
		RateUsPopup.SetActive(false);
	}
	
	private void RateUsLater()
	{
		RateUsPopup.SetActive(false);
	}
	
	/// <summary>
	/// Stores rateUs as 1 and opens the store page before closing the popup.
	/// </summary>
	private void RateUsYes()
	{
		PlayerPrefs.SetInt("rateUs", 1);
		
		string URL = string.Empty;
		
		URL = "https://play.google.com/store/apps/details?id=com.example.adrenalinerush";
		
		if(URL != string.Empty)
			Application.OpenURL(URL);
		
		RateUsPopup.SetActive(false);
	}
	
	/// <summary>
	/// Leaves for the menu scene. A rank-up still pending from a pause while alive is applied here,
	/// and its reward joins currCoins before they are banked. It also saves the high score and
	/// revives and requests an ad.
	/// </summary>
	private void ExitButton()
	{
		if((int)Stats.instance.currScore > PlayerPrefs.GetInt("scoreTotal", 0))
		{
			PlayerPrefs.SetInt("scoreTotal", (int)Stats.instance.currScore);
			
			if(PlayerPrefs.GetInt("currCar", 0) >= 4)
			{
				SocialInterface.ReportScore((long)Stats.instance.currScore, AdrenalineRushSocialScript.__ID_LEADERBOARD_6__);
			}
			else
			{
				SocialInterface.ReportScore((long)Stats.instance.currScore, AdrenalineRushSocialScript.__ID_LEADERBOARD_1__);
			}
			
			Dictionary<string, string> dic = new Dictionary<string, string>();
				dic.Add("Score", PlayerPrefs.GetInt("scoreTotal", 0).ToString());
				dic.Add("Rank", PlayerPrefs.GetInt("rankTotal", 1).ToString());
				FlurryAndroid.logEvent("NewHighScore", dic);
		}
		
		currTimeScale = 1f;
		
		
		if(nextRank)
		{
			Stats.instance.currCoins += reward;
			MissionManager.instance.NextRank();
		}
		

		int tempCoins = PlayerPrefs.GetInt("coinsTotal", 0);
		PlayerPrefs.SetInt("coinsTotal", tempCoins + (int)Stats.instance.currCoins);
		
		NGUITools.SetActive(gameObject, false);
		NGUITools.SetActive(LoadingPanel, true);
		
		AdsManager.instance.showAd();
		
		TimeManager.instance.SetTimeScale(1f);
		
		PlayerPrefs.SetInt("revivesTotal", (int)Stats.instance.currRevives);
		
		Application.LoadLevel("Menu");
	}
	
	/// <summary>
	/// Applies the rank-up. The reward goes to the on-screen tally, the popup tally and currCoins,
	/// which Exit or Resume later banks. Panels jump 4000 to the right so they slide back in, and
	/// MissionManager advances so that UpdateButtons shows the new missions, each marked as new.
	/// </summary>
	private void NextRank()
	{
		nextRank = false;
		for(int i = 0; i < missionPanels.Count; i++)
			missionPanels[i].localPosition += Vector3.right * 4000;
		
		rewardCurrent = reward;
		coinsCurrent += reward;
		Stats.instance.currCoins += reward;
		MissionManager.instance.NextRank();
		
		ResumeButtonObj.SetActive(true);
		ExitButtonObj.SetActive(true);
		ShareButtonObj.SetActive(true);
		
		UpdateButtons();
		rewardPopupRank.text = PlayerPrefs.GetInt("rankTotal", 1).ToString();
		
		for(int i = 0; i < 3; i++)
		{
			progressLabels[i].gameObject.SetActive(false);
			newLabels[i].text = LanguagePack.GetTranslatedString("TID_NEW");
		}
		
		mainPanel.Refresh();
		
		NextRankPopup.SetActive(true);
		audio.PlayDelayed(0.3f);
	}

	/// <summary>
	/// Builds the share payload from the score text on screen and opens the share dialog;
	/// ShareRankButton does the same with the popup's rank.
	/// </summary>
	private void ShareScoreButton()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("name", "Adrenaline Rush Score: " + scoreText.text);
		dic.Add("caption", "http://www.studio.example");
		dic.Add("description", "I just scored " + scoreText.text + " in Adrenaline Rush - Miami Drive!");
		dic.Add("link", "http://www.studio.example");
		dic.Add("picture", "http://www.studio.example/ARMD_NEWS/fb_image.png");
		
		FacebookAndroid.showFacebookShareDialog(dic);
	}
	
	private void ShareRankButton()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("name", "Adrenaline Rush Rank: " + rewardPopupRank.text);
		dic.Add("caption", "http://www.studio.example");
		dic.Add("description", "I just achieved Rank " + rewardPopupRank.text + " in Adrenaline Rush - Miami Drive!");
		dic.Add("link", "http://www.studio.example");
		dic.Add("picture", "http://www.studio.example/ARMD_NEWS/fb_image.png");

		FacebookAndroid.showFacebookShareDialog(dic);
	}
}
