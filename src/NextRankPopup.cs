/*
 * When this popup closes, it opens at most one follow-up: the first of a car unlock, a boost
 * unlock at rank 10, or an item unlock whose required rank equals the current rank and that is not
 * yet recorded as unlocked; failing those, a rate-us prompt.
 */
using UnityEngine;

public class NextRankPopup : MonoBehaviour {
	public GameObject nextPopup;
	
	public UILabel label;
	public UISprite sprite;
	
	public GameObject RateUsPopup;
	
	void OnDisable() {
		int rankTotal = PlayerPrefs.GetInt("rankTotal", 1);
		
		for(int i = 0; i < 5; i++) {
			if(rankTotal == CarStats.carRank[i] && PlayerPrefs.GetInt("isCarUnlocked" + i, 0) == 0) {
				label.text = LanguagePack.GetTranslatedString("TID_CARUNLOCKED");
				sprite.spriteName = "unlockat" + rankTotal;
				
				nextPopup.SetActive(true);
				return;
			}
		}
		if(rankTotal == 10) {
			label.text = LanguagePack.GetTranslatedString("TID_BOOSTUNLOCKED");
			sprite.spriteName = "unlockat" + rankTotal;
			
			nextPopup.SetActive(true);
			return;
		}
		// Starts at index 1, so reqRank[0] is never checked here.
		for(int i = 1; i < UnlocksManager.reqRank.Length; i++) {
			if(rankTotal == UnlocksManager.reqRank[i] && PlayerPrefs.GetInt("unlocked" + i, 0) == 0) {
				label.text = LanguagePack.GetTranslatedString("TID_UNLOCKS" + i);
				sprite.spriteName = "unlockat" + rankTotal;
				
				nextPopup.SetActive(true);
				return;
			}
		}
		// The rate-us prompt needs a rank above 5, no earlier rating flag, an assigned popup and a
		// network connection.
		if(rankTotal > 5 && RateUsPopup != null && PlayerPrefs.GetInt("rateUs", 0) == 0 && Application.internetReachability != NetworkReachability.NotReachable) {
			RateUsPopup.SetActive(true);
		}
	}
}
