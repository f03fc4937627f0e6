/*
 * Shows the three current missions from MissionManager and lets the player pay coins to skip one.
 * A Skip button stores the mission index and opens a confirm popup. Yes charges the cached skip
 * cost, logs the skip and completes the mission. When MissionManager reports the set finished, it
 * pays the reward, advances the rank and opens the rank popup, whose reward counts up in Update.
 * Coins and rank are read from and written to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Missions : MonoBehaviour {
	public UIPanel PopupPanel;
	public UILabel skipCostLabel;
	public UILabel rewardLabel;
	public List<UILabel> descLabels;
	public List<GameObject> skipButtons;
	public List<GameObject> completedButtons;
	public List<UISprite> missionIcons;
	public GameObject YesButton;
	public GameObject YesButtonGray;
	public GameObject NextRankPopup;
	public GameObject UnlockPopup;
	public UILabel rewardPopupText;
	public UILabel rewardPopupRank;
	public GameObject FBShareButton;
	
	/// <summary>
	/// Index of the mission picked by Skip1, Skip2 or Skip3; OnEnable resets it to -1, so Yes
	/// depends on one of those having run first.
	/// </summary>
	private int missionID;
	/// <summary>
	/// Cached by UpdateButtons, then shown by the Skip popups and charged by Yes.
	/// </summary>
	private int skipCost;
	private int reward;
	
	private int rewardTotal;
	private int rewardCurrent;
	/// <summary>
	/// Timer for the count-up: it waits past one second, then resets to 0.95, so later steps come
	/// about every 0.05 seconds.
	/// </summary>
	private float rewardCounter;
	
	void OnEnable() {
		missionID = -1;
		MissionManager.instance.UpdateInfo();
		UpdateButtons();
		if(PlatformSettings.social == PlatformSettings.SocialSystem.None) {
			FBShareButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Closing the missions panel also closes any popup left open, so none is showing when it is
	/// reopened.
	/// </summary>
	void OnDisable() {
		NGUITools.SetActive(PopupPanel.gameObject, false);
		NextRankPopup.SetActive(false);
		UnlockPopup.SetActive(false);
	}
	
	void Update() {
		PopupPanel.alpha = Mathf.MoveTowards(PopupPanel.alpha, 1f, 4f*Time.deltaTime);
		if(NextRankPopup.activeSelf) {
			rewardCounter = rewardCounter + Time.deltaTime;
			// Steps shrink as the remainder falls: a reward of 1250 adds 1000, then 100 twice,
			// then 10 four times and then 1 ten times, ending at 1250.
			if(rewardCounter > 1f && rewardCurrent > 0) {
				if(rewardCurrent > 1000) {
					rewardCurrent -= 1000;
					rewardTotal += 1000;
				}
				else if(rewardCurrent > 100) {
					rewardCurrent -= 100;
					rewardTotal += 100;
				}
				else if(rewardCurrent > 10) {
					rewardCurrent -= 10;
					rewardTotal += 10;
				}
				else {
					rewardCurrent--;
					rewardTotal++;
				}
				rewardPopupText.text = rewardTotal.ToString();
				rewardCounter = 0.95f;
			}
		}
	}
	
	void UpdateButtons() {
		reward = MissionManager.instance.GetReward();
		rewardLabel.text = reward.ToString();
		skipCost = MissionManager.instance.GetSkipCost();
		// Assumes all four lists and MissionManager's arrays hold at least three entries.
		for(int i = 0; i < 3; i++) {
			skipButtons[i].SetActive(!MissionManager.instance.isCompleted[i]);
			completedButtons[i].SetActive(MissionManager.instance.isCompleted[i]);
			descLabels[i].text = MissionManager.instance.descriptions[i];
			missionIcons[i].spriteName = MissionManager.instance.iconNames[i];
		}
	}
	
	void Yes() {
		int temp = PlayerPrefs.GetInt("coinsTotal", 0);
		PlayerPrefs.SetInt("coinsTotal", temp - skipCost);
		Dictionary<string, string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Mission", MissionManager.instance.currentMissions[missionID].ToString());
		flurryParams.Add("Rank", PlayerPrefs.GetInt("rankTotal", 1).ToString());
		FlurryAndroid.logEvent("SkipMission", flurryParams);
		// A true result is the case that pays the reward and advances the rank; either way the
		// buttons are rebuilt from MissionManager's new state.
		if(MissionManager.instance.CompleteMission(missionID)) {
			// Re-reads the total so the reward lands on the balance left after the skip charge.
			temp = PlayerPrefs.GetInt("coinsTotal", 0);
			PlayerPrefs.SetInt("coinsTotal", temp + reward);
			// Seeds the count-up in Update: the label starts from 0 and climbs to the reward.
			rewardCurrent = reward;
			rewardTotal = 0;
			MissionManager.instance.NextRank();
			rewardPopupRank.text = PlayerPrefs.GetInt("rankTotal", 1).ToString();
			NextRankPopup.SetActive(true);
			UpdateButtons();
			NGUITools.SetActive(PopupPanel.gameObject, false);
			return;
		}
		UpdateButtons();
		NGUITools.SetActive(PopupPanel.gameObject, false);
	}
	
	void No() {
		NGUITools.SetActive(PopupPanel.gameObject, false);
	}
	
	void Skip1() {
		missionID = 0;
		PopupPanel.alpha = 0f;
		NGUITools.SetActive(PopupPanel.gameObject, true);
		skipCostLabel.text = skipCost.ToString();
		// With too few coins the gray button is shown in place of Yes.
		if(PlayerPrefs.GetInt("coinsTotal", 0) >= skipCost) {
			YesButton.SetActive(true);
			YesButtonGray.SetActive(false);
		}
		else {
			YesButton.SetActive(false);
			YesButtonGray.SetActive(true);
		}
	}
	
	void Skip2() {
		missionID = 1;
		PopupPanel.alpha = 0f;
		NGUITools.SetActive(PopupPanel.gameObject, true);
		skipCostLabel.text = skipCost.ToString();
		if(PlayerPrefs.GetInt("coinsTotal", 0) >= skipCost) {
			YesButton.SetActive(true);
			YesButtonGray.SetActive(false);
		}
		else {
			YesButton.SetActive(false);
			YesButtonGray.SetActive(true);
		}
	}
	
	void Skip3() {
		missionID = 2;
		PopupPanel.alpha = 0f;
		NGUITools.SetActive(PopupPanel.gameObject, true);
		skipCostLabel.text = skipCost.ToString();
		if(PlayerPrefs.GetInt("coinsTotal", 0) >= skipCost) {
			YesButton.SetActive(true);
			YesButtonGray.SetActive(false);
		}
		else {
			YesButton.SetActive(false);
			YesButtonGray.SetActive(true);
		}
	}
	
	void ShareRankButton() {
		Dictionary<string, object> dialogParams = new Dictionary<string, object>();
		// The share text takes the rank from the popup label, which Yes set when the rank
		// advanced.
		dialogParams.Add("name", "Adrenaline Rush Rank: " + rewardPopupRank.text);
		dialogParams.Add("caption", "http://www.studio.example");
		dialogParams.Add("description", "I just achieved Rank " + rewardPopupRank.text + " in Adrenaline Rush - Miami Drive!");
		dialogParams.Add("link", "http://www.studio.example");
		dialogParams.Add("picture", "http://www.studio.example/ARMD_NEWS/fb_image.png");
		
		FacebookAndroid.showFacebookShareDialog(dialogParams);
	}
}
