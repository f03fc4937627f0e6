/*
 * Runs the shop screen, which shows prices and buy buttons for boosts, revives, ad removal and
 * coin packs. When PlatformSettings.billing is AmazonPPD, the boosts and revive packs are paid in
 * in-game coins kept in PlayerPrefs rather than through BillingManager, and Awake changes the
 * layout for that mode. OnEnable fills in store prices and resets the panel alpha to 0. Update
 * then fades the panel in and calls RefreshInfo every frame, so button visibility follows the
 * PlayerPrefs changes made by the Buy methods. The navigation methods ask a parent, through
 * SendMessageUpwards, to swap to another menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bank : MonoBehaviour 
{
	public List<GameObject> buyButtons;
	public List<UILabel> priceLabels;
	public List<GameObject> panels;
	public Transform frame;

	public List<UILabel> priceLabelsPPD;
	/// <summary>
	/// Coin prices used in AmazonPPD mode: index 0 is the coin boost, 1 the coin rush, 2 the
	/// 5-revive pack and 3 the 15-revive pack, matching the Buy methods below.
	/// </summary>
	private int[] pricesPPD = new int[4] {5000, 3000, 5000, 10000};
	public List<GameObject> buyButtonsPPD;
	public List<GameObject> grayPPD;

	private UIPanel mainPanel;
	private UIDraggablePanel dragPanel;
	/// <summary>
	/// Scratch flag that RefreshInfo reuses for each item in turn. It is not kept between calls.
	/// </summary>
	private bool active;

	private void Awake()
	{
		mainPanel = GetComponentInChildren<UIPanel>();
		dragPanel = GetComponentInChildren<UIDraggablePanel>();

		if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD)
		{
			// In PPD mode the first four panels are hidden and the coin-priced labels, buttons and
			// gray overlays are shown instead. The four PPD lists need at least 4 entries, and
			// panels needs at least 6.
			for (int i=0; i<4; i++)
			{
				panels[i].SetActive(false);
				priceLabelsPPD[i].text = pricesPPD[i].ToString();
				buyButtonsPPD[i].SetActive(true);
				grayPPD[i].SetActive(true);
			}
			
			panels[4].SetActive(false);
			panels[5].SetActive(false);
			
			// Cuts 750 from the frame's y scale and raises it by half that amount. If the frame is
			// centred on its position, this keeps its top edge where it was.
			frame.localScale = new Vector3(frame.localScale.x, frame.localScale.y - 750, frame.localScale.z);
			frame.localPosition = new Vector3(frame.localPosition.x, frame.localPosition.y + 375, frame.localPosition.z);
		}
		else
		{
			for (int i=0; i<4; i++)
			{
				priceLabelsPPD[i].text = string.Empty;
				buyButtonsPPD[i].SetActive(false);
			}	
		}
	}
	
	void OnEnable () 
  	{
  		mainPanel.alpha = 0;
		dragPanel.currentMomentum = -Vector3.up;
		
  		// priceLabels needs at least eight entries, in this order of product ids. The texts are
  		// taken from BillingManager each time the screen is enabled.
  		priceLabels[0].text = BillingManager.instance.price["double_coins"];
  		priceLabels[1].text = BillingManager.instance.price["coin_rush"];
  		priceLabels[2].text = BillingManager.instance.price["revive"];
  		priceLabels[3].text = BillingManager.instance.price["remove_ads"];
  		priceLabels[4].text = BillingManager.instance.price["coins_small"];
  		priceLabels[5].text = BillingManager.instance.price["coins_big"];
  		priceLabels[6].text = BillingManager.instance.price["coins_mega"]; 
  		priceLabels[7].text = BillingManager.instance.price["revive_big"]; 

  		mainPanel.Refresh();
		RefreshInfo();
	}

	private void RefreshInfo()
	{
		// A coinBoost value above 0 counts as an active boost, and its buy button is hidden while
		// it lasts.
		active = PlayerPrefs.GetFloat("coinBoost", 0) > 0;
		buyButtons[0].SetActive(!active);
		
		if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD)
		{
			grayPPD[0].SetActive(!active);
			
			if(!active)
			{
				// When the boost is not active, the button is shown only if the coins cover the
				// price. For example, 4000 coins against a price of 5000 hides it.
				buyButtons[0].SetActive(PlayerPrefs.GetInt("coinsTotal", 0) >= pricesPPD[0]);
			}
			else
			{
				priceLabelsPPD[0].text = string.Empty;
			}
			
			// buyButtons[4] and [5] follow the revive pack prices at pricesPPD[2] and [3]. They
			// appear at 5000 and 10000 coins.
			buyButtons[4].SetActive(PlayerPrefs.GetInt("coinsTotal", 0) >= pricesPPD[2]);
			buyButtons[5].SetActive(PlayerPrefs.GetInt("coinsTotal", 0) >= pricesPPD[3]);
		}	
	
		active = PlayerPrefs.GetFloat("coinRushBoost", 0) > 0;
		buyButtons[1].SetActive(!active);
		
		if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD)
		{
			grayPPD[1].SetActive(!active);
			
			if(!active)
			{
				buyButtons[1].SetActive(PlayerPrefs.GetInt("coinsTotal", 0) >= pricesPPD[1]);
			}
			else
			{
				priceLabelsPPD[1].text = string.Empty;
			}
		}
		
		active = PlayerPrefs.GetInt("removeAds", 0) > 0;
		buyButtons[2].SetActive(!active);
// Runs in every billing mode and every frame, so this button follows whatever VungleAndroid
// currently reports.
buyButtons[3].SetActive(VungleAndroid.isVideoAvailable());
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Alpha rises by 3 per second, so the fade from 0 to 1 set in OnEnable takes about a third
		// of a second.
		mainPanel.alpha = Mathf.MoveTowards(mainPanel.alpha, 1, 3 * Time.deltaTime);
		RefreshInfo();
	}
	
	private void Boosts()
	{
		SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.Boosts);
	}
	
	private void Upgrades()
	{
		SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.Shop);
	}
	
	private void Unlocks()
	{
		SendMessageUpwards("SwapActive", (int)SettingsManager.MenuType.Unlockables);
	}

	private void BuyRevive()
	{
		if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD)
		{
			// Spends 5000 coins for 5 revives. A player with no saved revivesTotal starts from 3,
			// giving 8. The coin balance is checked only through RefreshInfo's button visibility.
			int coins = PlayerPrefs.GetInt("coinsTotal", 0);
			PlayerPrefs.SetInt("coinsTotal", coins - pricesPPD[2]);
			
			int revives = PlayerPrefs.GetInt("revivesTotal", 3);
			PlayerPrefs.SetInt("revivesTotal", revives + 5);
		}
		else
		{
			// Outside PPD mode the product id goes to BillingManager, which handles the result of
			// the purchase.
			BillingManager.instance.purchaseProduct("revive");
		}
	}
	
	private void BuyReviveBig()
	{
		if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD)
		{
			// Spends 10000 coins for 15 revives, again starting from 3 when no revivesTotal is
			// saved.
			int coins = PlayerPrefs.GetInt("coinsTotal", 0);
			PlayerPrefs.SetInt("coinsTotal", coins - pricesPPD[3]);
			
			int revives = PlayerPrefs.GetInt("revivesTotal", 3);
			PlayerPrefs.SetInt("revivesTotal", revives + 15);
		}
		else
		{
			BillingManager.instance.purchaseProduct("revive_big");
		}
	}

	private void BuyCoinBoost()
	{
		if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD)
		{
			int coins = PlayerPrefs.GetInt("coinsTotal", 0);
			PlayerPrefs.SetInt("coinsTotal", coins - pricesPPD[0]);
			
			// Setting coinBoost to 1 makes RefreshInfo treat the boost as active on the next frame
			// and hide its button.
			PlayerPrefs.SetFloat("coinBoost", 1);
		}
		else
		{
		BillingManager.instance.purchaseProduct("double_coins");
		}
	}
	
	/// <summary>
	/// Ad removal is always a store purchase, even in PPD mode. Once the removeAds pref is above 0,
	/// RefreshInfo hides buyButtons[2].
	/// </summary>
	private void BuyRemoveAds()
	{
		BillingManager.instance.purchaseProduct("remove_ads");
	}
	
	private void BuyCoinRushBoost()
	{
		if (PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD)
		{
			int coins = PlayerPrefs.GetInt("coinsTotal", 0);
			PlayerPrefs.SetInt("coinsTotal", coins - pricesPPD[1]);
							
			// 0.5 is above 0, so RefreshInfo counts the coin rush as active.
			PlayerPrefs.SetFloat("coinRushBoost", 0.5f);
		}
		else
		{
		BillingManager.instance.purchaseProduct("coin_rush");
		}
	}
	
	/// <summary>
	/// The coin packs go through BillingManager in every billing mode.
	/// </summary>
	private void BuyCoins1()
	{
		BillingManager.instance.purchaseProduct("coins_small");
	}
	
	private void BuyCoins2()
	{
		BillingManager.instance.purchaseProduct("coins_big");
	}
	
	private void BuyCoins3()
	{
		BillingManager.instance.purchaseProduct("coins_mega");
	}

	private void AdForCoins()
	{
		BillingManager.instance.adForCoins();
	}
}
