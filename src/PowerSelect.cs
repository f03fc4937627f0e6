/*
 * Lets the player place up to two of three boosts into slots before a game and saves the choice
 * when Play is called. The selected array holds the boost numbers in the slots, and RefreshButtons
 * redraws the slot buttons and boost markers from it after every change. The second slot accepts a
 * boost only once rankTotal reaches 10. Tapping a boost or the lock shows a tip for five seconds,
 * and Update then restores the default hint text and hides the arrows.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerSelect : MonoBehaviour {

	public UIImageButton power1Button;
	public UIImageButton power2Button;
	public GameObject slotReq;
	
	public List<GameObject> powerList;
	public List<GameObject> selectedSprite;
	public List<UILabel> amountList;
	public UILabel infoText;
	public List<GameObject> textArrow;
	public List<GameObject> canSelectParticle;
	
	/// <summary>
	/// Boost numbers (1 to 3, matching the power keys) in slots one and two; -1 marks an empty
	/// slot.
	/// </summary>
	private int[] selected = new int[] {-1, -1};
	private bool slotUnlocked;
	/// <summary>
	/// Seconds left before the tip text reverts; zero means no countdown is running.
	/// </summary>
	private float textTimer;

	void OnEnable () {
	
		slotUnlocked = PlayerPrefs.GetInt("rankTotal", 1) >= 10;
		slotReq.SetActive(!slotUnlocked);
		
		for (int i = 0; i < amountList.Count; i ++) {
			
			amountList[i].text = PlayerPrefs.GetInt("power" + (i + 1) + "Amount", 0).ToString();
			amountList[i].color = (PlayerPrefs.GetInt("power" + (i + 1) + "Amount", 0) == 0) ? Color.red : Color.white;
			textArrow[i].SetActive(false);
			
		}
		
		
		RefreshButtons();
		
		// New text after returning
		if (PlayerPrefs.GetInt("power1Amount", 0) > 0 || PlayerPrefs.GetInt("power2Amount", 0) > 0 || PlayerPrefs.GetInt("power3Amount", 0) > 0)
			infoText.text = LanguagePack.GetTranslatedString("TID_SELECT_BOOSTS");
		else
			infoText.text = LanguagePack.GetTranslatedString("TID_BUY_MORE_BOOSTS");
		
		textTimer = 0;
		
	}
	
	void Update () {
			
		if (textTimer > 0)
			textTimer -= Time.deltaTime;
		
		// Runs once, on the frame the countdown drops below zero, because it sets the timer back
		// to zero.
		if (textTimer < 0) {
		
			textTimer = 0;
			
			// New text after returning
			if (PlayerPrefs.GetInt("power1Amount", 0) > 0 || PlayerPrefs.GetInt("power2Amount", 0) > 0 || PlayerPrefs.GetInt("power3Amount", 0) > 0)
				infoText.text = LanguagePack.GetTranslatedString("TID_SELECT_BOOSTS");
			else
				infoText.text = LanguagePack.GetTranslatedString("TID_BUY_MORE_BOOSTS");
			
			for (int i = 0; i < textArrow.Count; i ++) {
			
				textArrow[i].SetActive(false);
			
			}
			
		}
	
	}
	
	void Play () {
		
		// Empty slots are saved as -1.
		PlayerPrefs.SetInt("powerSelected1", selected[0]);
		PlayerPrefs.SetInt("powerSelected2", selected[1]);
		SendMessageUpwards("StartGame");
	
	}
	
	void RefreshButtons () {
	
		if (selected[0] != -1) {
			
			// Sprite names come from the boost number, e.g. boost 2 gives "power2" and pressed
			// "power2_b". An emptied slot keeps its old names but is hidden at the end of this
			// method.
			power1Button.normalSprite = power1Button.hoverSprite = "power" + selected[0];
			power1Button.pressedSprite = "power" + selected[0] + "_b";
			
		}
		
		if (selected[1] != -1) {
			
			power2Button.normalSprite = power2Button.hoverSprite = "power" + selected[1];
			power2Button.pressedSprite = "power" + selected[1] + "_b";
			
		}
		
		for (int i = 0; i < powerList.Count; i ++) {
		
			// List index i stands for boost i + 1, so boost 1 uses index 0.
			selectedSprite[i].SetActive(selected[0] == i + 1 || selected[1] == i + 1);
			canSelectParticle[i].SetActive(PlayerPrefs.GetInt("power" + (i + 1) + "Amount", 0) > 0);
		
		}
		
		power1Button.gameObject.SetActive(selected[0] != -1);
		power2Button.gameObject.SetActive(selected[1] != -1);
	
	}
	
	void PutInSlot (int power) {
	
		// Show tip info
		infoText.text = LanguagePack.GetTranslatedString("TID_BOOST_DESC_" + (power - 1));
		textTimer = 5f;
		for (int j = 0; j < textArrow.Count; j ++) {
			
			textArrow[j].SetActive(j == power - 1);
			
		}
		
		// Desselect item
		if (selected[0] == power)
			Slot1();
		else if (selected[1] == power)
			Slot2();
		
		// Try to put
		else if (PlayerPrefs.GetInt("power" + power + "Amount", 0) > 0) {
		
			// Fills the first free slot. When slot one is taken and slot two is locked or full,
			// nothing changes, e.g. boost 3 with slot one holding boost 2 and slot two unlocked
			// and empty goes into slot two.
			if (selected[0] == -1)
				selected[0] = power;
			else if (slotUnlocked && selected[1] == -1)
				selected[1] = power;
			
			RefreshButtons();
			
		}
	
	}
	
	void Select1 () {
	
		PutInSlot(1);
	
	}
	
	void Select2 () {
	
		PutInSlot(2);
	
	}
	
	void Select3 () {
	
		PutInSlot(3);
	
	}
	
	void Slot1 () {
	
		// Show tip info
		infoText.text = LanguagePack.GetTranslatedString("TID_BOOST_DESC_" + (selected[0] - 1));
		for (int j = 0; j < textArrow.Count; j ++) {
			
			textArrow[j].SetActive(j == selected[0] - 1);
			
		}
	
		selected[0] = -1;
		RefreshButtons();
	
	}
	
	void Slot2 () {
	
		// Show tip info
		infoText.text = LanguagePack.GetTranslatedString("TID_BOOST_DESC_" + (selected[1] - 1));
		for (int j = 0; j < textArrow.Count; j ++) {
			
			textArrow[j].SetActive(j == selected[1] - 1);
			
		}
	
		selected[1] = -1;
		RefreshButtons();
	
	}
	
	void Shop () {
	
		SendMessageUpwards("SetActive", (int)SettingsManager.MenuType.Boosts);
	
	}
	
	void LockedInfo () {
		
		// Show tip info
		infoText.text = LanguagePack.GetTranslatedString("TID_BOOST_LOCKED");
		// The lock tip refers to no boost, so every arrow is hidden.
		textTimer = 5f;
		for (int j = 0; j < textArrow.Count; j ++) {
			
			textArrow[j].SetActive(false);
			
		}
	
	}

}
