/*
 * Lists the rank-gated unlocks from UnlocksManager, showing each one's required rank and either a
 * tick when unlocked or a buy button that starts a store purchase. RefreshInfo runs every frame,
 * so an unlock that completes after a purchase shows without reopening the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class Unlocks : MonoBehaviour {
	
	public List<GameObject> buyButtons;
	public List<GameObject> ticks;
	public List<UILabel> reqLabels;
	
	private UIPanel mainPanel;
	private UIDraggablePanel dragPanel;
	
	void Awake() {
		mainPanel = GetComponentInChildren<UIPanel>();
		dragPanel = GetComponentInChildren<UIDraggablePanel>();
	}
	
	void OnEnable() {
		mainPanel.alpha = 0f;
		// Gives the draggable list a downward push each time the panel opens.
		dragPanel.currentMomentum = -Vector3.up;
		mainPanel.Refresh();
		
		RefreshInfo();
	}
	
	void RefreshInfo() {
		// buyButtons and ticks are indexed by the same i as reqLabels, so they need at least as
		// many entries.
		for(int i = 0; i < reqLabels.Count; i++) {
			reqLabels[i].text = UnlocksManager.reqRank[i].ToString();
			
			// Buy buttons stay hidden for locked items under this one billing setting.
			buyButtons[i].SetActive(!UnlocksManager.isUnlocked(i) && PlatformSettings.billing != PlatformSettings.BillingSystem.AmazonPPD);
			ticks[i].SetActive(UnlocksManager.isUnlocked(i));
		}
	}
	
	void Update() {
		mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1f, 3f*Time.deltaTime);
		
		RefreshInfo();
	}
	
	void Boosts() {
		// SwapActive replaces this panel in the menu's history, so Back from the next panel skips
		// it.
		SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.Boosts);
	}
	
	void Upgrades() {
		SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.Shop);
	}
	
	void Bank() {
		SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.Bank);
	}
	
	void Buy1() {
		BillingManager.instance.purchaseProduct("unlock1");
	}
	
	void Buy2() {
		BillingManager.instance.purchaseProduct("unlock2");
	}
	
	void Buy3() {
		BillingManager.instance.purchaseProduct("unlock3");
	}
	
	void Buy4() {
		BillingManager.instance.purchaseProduct("unlock4");
	}
	
	void Buy5() {
		BillingManager.instance.purchaseProduct("unlock5");
	}
}
