/*
 * Shows one randomly chosen deal panel each time it is enabled. Bonus store items are bought
 * through BillingManager, while Buy1 to Buy3 trade coins for power-up counts in PlayerPrefs. Every
 * purchase method then sends Back upwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotDeals : MonoBehaviour 
{
	public List<GameObject> panels;
	public UILabel revivePrice;
	public UILabel coinsSmallPrice;
	public UILabel coinsBigPrice;
	public UILabel coinsMegaPrice;
	private int panelID;
	private int[] levels = new int[3];
	
	void OnEnable () 
	{	
		// The power-up counts are cached when the screen is enabled. The Buy methods add 1 to
		// these cached values rather than reading the prefs again.
		levels[0] = PlayerPrefs.GetInt("power1Amount", 0);
		levels[1] = PlayerPrefs.GetInt("power2Amount", 0);
		levels[2] = PlayerPrefs.GetInt("power3Amount", 0);
		revivePrice.text = BillingManager.instance.price["revive_bonus"];
		coinsSmallPrice.text = BillingManager.instance.price["coins_small_bonus"];
		coinsBigPrice.text = BillingManager.instance.price["coins_big_bonus"];
		coinsMegaPrice.text = BillingManager.instance.price["coins_mega_bonus"];
		
		// Random.Range with ints excludes the maximum and starts at 3, so panels 0 to 2 are never
		// picked here. With 6 panels, it picks 3, 4 or 5.
		panelID = Random.Range(3, panels.Count);
		panels[panelID].SetActive(true);
	}
	
	private void BuyRevive()
	{
		BillingManager.instance.purchaseProduct("revive_bonus");
		SendMessageUpwards("Back");
	}
	
	private void BuyCoins1()
	{
		BillingManager.instance.purchaseProduct("coins_small_bonus");
		SendMessageUpwards("Back");
	}
	
	private void BuyCoins2()
	{
		BillingManager.instance.purchaseProduct("coins_big_bonus");
		SendMessageUpwards("Back");
	}
	
	private void BuyCoins3()
	{
		BillingManager.instance.purchaseProduct("coins_mega_bonus");
		SendMessageUpwards("Back");
	}
	
	private void Buy1()
	{
		FlurryAndroid.logEvent("BuyBoost1Bonus");
		int coins = PlayerPrefs.GetInt("coinsTotal", 0);
		// The three power-ups cost 200, 50 and 100 coins. No balance check happens in this class.
		PlayerPrefs.SetInt("coinsTotal", coins - 200);
		PlayerPrefs.SetInt("power1Amount", levels[0] + 1);
		SendMessageUpwards("Back");
	}
	
	private void Buy2()
	{
		FlurryAndroid.logEvent("BuyBoost2Bonus");
		int coins = PlayerPrefs.GetInt("coinsTotal", 0);
		PlayerPrefs.SetInt("coinsTotal", coins - 50);
		PlayerPrefs.SetInt("power2Amount", levels[1] + 1);
		SendMessageUpwards("Back");
	}
	
	private void Buy3()
	{
		FlurryAndroid.logEvent("BuyBoost3Bonus");
		int coins = PlayerPrefs.GetInt("coinsTotal", 0);
		PlayerPrefs.SetInt("coinsTotal", coins - 100);
		PlayerPrefs.SetInt("power3Amount", levels[2] + 1);
		SendMessageUpwards("Back");
	}
}
