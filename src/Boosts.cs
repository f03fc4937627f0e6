/*
 * Runs a shop panel for three boosts whose owned counts and the player's coins live in
 * PlayerPrefs. Each time the panel is enabled it starts fully transparent, RefreshInfo reads the
 * stored counts into levels, and Update fades the panel in. Each Buy method subtracts the fixed
 * cost from the coin total, stores that boost's cached count plus one, and calls RefreshInfo again
 * so labels and buttons show the new state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boosts : MonoBehaviour {

	public List<UILabel> nameLabels;
	public List<UILabel> costLabels;
	public List<GameObject> buyButtons;
	public List<GameObject> maxSprites;
	public List<UILabel> amountLabels;
	
	private UIPanel mainPanel;
	private UIDraggablePanel dragPanel;
	/// <summary>
	/// Cached boost counts, index 0 to 2 matching keys power1Amount to power3Amount; the Buy
	/// methods add one to these cached values, not to a fresh read.
	/// </summary>
	private int[] levels = new int[3];
	private int cost = 200;
	
	void Awake () {
	
		mainPanel = GetComponentInChildren<UIPanel>();
		dragPanel = GetComponentInChildren<UIDraggablePanel>();
	
	}
	
	void OnEnable () {
		
		mainPanel.alpha = 0;
		dragPanel.currentMomentum = -Vector3.up;
		mainPanel.Refresh();
		
		RefreshInfo();
		
	}
	
	void RefreshInfo () {
		
		levels[0] = PlayerPrefs.GetInt("power1Amount", 0);
		levels[1] = PlayerPrefs.GetInt("power2Amount", 0);
		levels[2] = PlayerPrefs.GetInt("power3Amount", 0);
		
		for (int i = 0; i <= 2; i ++) {
					
			costLabels[i].text = cost.ToString();
			// The Buy button appears only when the stored coins cover the cost and the boost is
			// below 50, e.g. 150 coins against a cost of 200 hides it.
			buyButtons[i].SetActive(PlayerPrefs.GetInt("coinsTotal", 0) >= cost && levels[i] < 50);
			costLabels[i].gameObject.SetActive(levels[i] < 50);
			maxSprites[i].SetActive(levels[i] == 50);
			amountLabels[i].text = levels[i] + " / 50";
			
			nameLabels[i].text = LanguagePack.GetTranslatedString("TID_BOOST_NAME_" + i);
			
		}
		
	}
	
	void Update () {
	
		// Alpha rises by 3 per second, so from 0 the panel is fully visible after about a third of
		// a second.
		mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1, 3 * Time.deltaTime);
	
	}
	
	void Upgrades () {
	
		SendMessageUpwards("SwapActive", 9);
	
	}
	
	void Bank () {
	
		SendMessageUpwards("SwapActive", 4);
	
	}
	
	void Buy1 () {
	
		FlurryAndroid.logEvent("BuyBoost1");
		int coins = PlayerPrefs.GetInt("coinsTotal", 0);
		PlayerPrefs.SetInt("coinsTotal", coins - cost);
		PlayerPrefs.SetInt("power1Amount", levels[0] + 1);
		RefreshInfo();
	
	}
	
	void Buy2 () {
	
		FlurryAndroid.logEvent("BuyBoost2");
		int coins = PlayerPrefs.GetInt("coinsTotal", 0);
		PlayerPrefs.SetInt("coinsTotal", coins - cost);
		PlayerPrefs.SetInt("power2Amount", levels[1] + 1);
		RefreshInfo();
	
	}
	
	void Buy3 () {
	
		FlurryAndroid.logEvent("BuyBoost3");
		int coins = PlayerPrefs.GetInt("coinsTotal", 0);
		PlayerPrefs.SetInt("coinsTotal", coins - cost);
		PlayerPrefs.SetInt("power3Amount", levels[2] + 1);
		RefreshInfo();
	
	}

}
