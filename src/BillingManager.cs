/*
 * Sets up one in-app billing backend, chosen by PlatformSettings.billing, and turns store events
 * into game rewards kept in PlayerPrefs. Awake fills the shared price table with a translated
 * placeholder and wires the chosen store's callbacks. It also restores owned non-consumables into
 * PlayerPrefs flags and asks the store for real prices, which later overwrite the placeholders. UI
 * code starts a purchase through purchaseProduct on the static instance. Every store's success
 * path, whether an event handler or Fortumo's per-frame polling in Update, ends in BuyItem, the
 * one place that grants coins, revives, cars, unlocks and boosts. The rewarded video ad flow also
 * reaches BuyItem, gated by the adVideo flag.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayPhone;
using MiniJSON;

public class BillingManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; other scripts reach purchaseProduct, BuyItem, adForCoins and price
	/// through it, so it is null until this object has awoken.
	/// </summary>
	public static BillingManager instance;
	/// <summary>
	/// Maps every name in skus to the text the shop shows. It starts as the translated "TID_BUY"
	/// label and is replaced by store prices when they arrive. It is empty for the AmazonPPD build.
	/// </summary>
	public	Dictionary<string,string> price;
	public GameObject amazonManager;
	
	/// <summary>
	/// Store product IDs keyed by game item name; built only for the Fortumo and PlayPhone backends
	/// and null for the others. It holds 17 of the names in skus, so lookups must be guarded with
	/// ContainsKey or they throw KeyNotFoundException.
	/// </summary>
	Dictionary<string,string> serviceID;
	/// <summary>
	/// Fortumo-only secrets, with exactly the same 17 keys as serviceID; code indexes both with one
	/// key, so the two maps must stay in step.
	/// </summary>
	Dictionary<string,string> inAppSecret;
	
	/// <summary>
	/// PlayPhone-only inverse of serviceID, turning an ID from a purchase callback back into the
	/// game item name that BuyItem switches on.
	/// </summary>
	Dictionary<string,string> nameFromID;
	
	/// <summary>
	/// Holds the last broadcast message ID pulled in Update; zero or below means no pending Fortumo
	/// payment message.
	/// </summary>
	private long tmpLong;
	/// <summary>
	/// Every product name the game knows; used as dictionary keys for price, and passed whole to
	/// the Google and Amazon inventory and item data requests.
	/// </summary>
	private string[] skus;
	
	/// <summary>
	/// Set only by adForCoins and cleared when the reward is given, so a video that finishes
	/// without being started from adForCoins pays nothing.
	/// </summary>
	private bool adVideo=false;
	
	private float volume;
	
	private string vungleAppId;

	void Awake()
	{
		// Made persistent across scene loads so the store callbacks registered below keep a live
		// target after the menu scene changes.
		instance=this;
		DontDestroyOnLoad(gameObject);	
		
		price = new Dictionary<string, string>();
		
		// The price table is seeded with a placeholder for every name here, so UI lookups by any
		// of these keys succeed before any store answers.
		skus = new string[]{"coins_small", "coins_big", "coins_mega", "revive", "double_coins", "coin_rush", "instant_revive", "instant_revive_2", "instant_revive_3", "remove_ads", "coins_small_bonus", "coins_big_bonus", "coins_mega_bonus", "revive_bonus", "revive_big", "car1", "car2", "car3", "car4", "car5", "car6", "unlock1", "unlock2", "unlock3", "unlock4", "unlock5", "boost_shield", "boost_slowmo", "boost_removeoil", "boost_scoremulti", "boost_magnet", "boost_headstart"};
		for(int i = 0; i < skus.Length; i++)
		{
			price.Add(skus[i], LanguagePack.GetTranslatedString("TID_BUY"));
		}

		// Handlers are attached before GoogleIAB.init, so the billingSupported event that init
		// raises reaches QueryInventory. That query's result then flows into CheckPurchasesGoogle,
		// which restores flags and fills prices.
		if(PlatformSettings.billing == PlatformSettings.BillingSystem.Google)
		{
			vungleAppId = "VUNGLE_APP_ID_GOOGLE";
			
			GoogleIABManager.purchaseSucceededEvent += BuyItemGoogle;
			GoogleIABManager.queryInventorySucceededEvent += CheckPurchasesGoogle;
			GoogleIABManager.billingSupportedEvent += QueryInventory;
	
			GoogleIAB.init("GOOGLE_PLAY_PUBLIC_KEY");
		}
		else if(PlatformSettings.billing == PlatformSettings.BillingSystem.Fortumo)
		{
			vungleAppId = "VUNGLE_APP_ID_FORTUMO";
			
			mp.MpUtils.EnablePaymentBroadcast("com.galleno.adrenalinerush.permissions.PAYMENT_BROADCAST");
			
			serviceID = new Dictionary<string, string>();
			serviceID.Add("coins_small", "FORTUMO_SERVICE_ID_COINS_SMALL");
			serviceID.Add("coins_big", "FORTUMO_SERVICE_ID_COINS_BIG");
			serviceID.Add("coins_mega", "FORTUMO_SERVICE_ID_COINS_MEGA");
			serviceID.Add("revive", "FORTUMO_SERVICE_ID_REVIVE");
			serviceID.Add("double_coins", "FORTUMO_SERVICE_ID_DOUBLE_COINS");
			serviceID.Add("coin_rush", "FORTUMO_SERVICE_ID_COIN_RUSH");
			serviceID.Add("instant_revive", "FORTUMO_SERVICE_ID_INSTANT_REVIVE");
			serviceID.Add("remove_ads", "FORTUMO_SERVICE_ID_REMOVE_ADS");
			serviceID.Add("coins_small_bonus", "FORTUMO_SERVICE_ID_COINS_SMALL_BONUS");
			serviceID.Add("coins_big_bonus", "FORTUMO_SERVICE_ID_COINS_BIG_BONUS");
			serviceID.Add("coins_mega_bonus", "FORTUMO_SERVICE_ID_COINS_MEGA_BONUS");
			serviceID.Add("revive_bonus", "FORTUMO_SERVICE_ID_REVIVE_BONUS");
			serviceID.Add("revive_big", "FORTUMO_SERVICE_ID_REVIVE_BIG");
			serviceID.Add("car1", "FORTUMO_SERVICE_ID_CAR1");
			serviceID.Add("car2", "FORTUMO_SERVICE_ID_CAR2");
			serviceID.Add("car3", "FORTUMO_SERVICE_ID_CAR3");
			serviceID.Add("car4", "FORTUMO_SERVICE_ID_CAR4");
			
			inAppSecret = new Dictionary<string, string>();
			inAppSecret.Add("coins_small", "FORTUMO_APP_SECRET_COINS_SMALL");
			inAppSecret.Add("coins_big", "FORTUMO_APP_SECRET_COINS_BIG");
			inAppSecret.Add("coins_mega", "FORTUMO_APP_SECRET_COINS_MEGA");
			inAppSecret.Add("revive", "FORTUMO_APP_SECRET_REVIVE");
			inAppSecret.Add("double_coins", "FORTUMO_APP_SECRET_DOUBLE_COINS");
			inAppSecret.Add("coin_rush", "FORTUMO_APP_SECRET_COIN_RUSH");
			inAppSecret.Add("instant_revive", "FORTUMO_APP_SECRET_INSTANT_REVIVE");
			inAppSecret.Add("remove_ads", "FORTUMO_APP_SECRET_REMOVE_ADS");
			inAppSecret.Add("coins_small_bonus", "FORTUMO_APP_SECRET_COINS_SMALL_BONUS");
			inAppSecret.Add("coins_big_bonus", "FORTUMO_APP_SECRET_COINS_BIG_BONUS");
			inAppSecret.Add("coins_mega_bonus", "FORTUMO_APP_SECRET_COINS_MEGA_BONUS");
			inAppSecret.Add("revive_bonus", "FORTUMO_APP_SECRET_REVIVE_BONUS");
			inAppSecret.Add("revive_big", "FORTUMO_APP_SECRET_REVIVE_BIG");
			inAppSecret.Add("car1", "FORTUMO_APP_SECRET_CAR1");
			inAppSecret.Add("car2", "FORTUMO_APP_SECRET_CAR2");
			inAppSecret.Add("car3", "FORTUMO_APP_SECRET_CAR3");
			inAppSecret.Add("car4", "FORTUMO_APP_SECRET_CAR4");
			
			// Re-applies owned non-consumables at every start by asking Fortumo's status per item.
			// Only double_coins, coin_rush, remove_ads and car1 to car4 are checked; the same
			// seven names are flagged non-consumable in purchaseProduct.
			if(mp.MpUtils.GetNonConsumablePaymentStatus(serviceID["double_coins"], inAppSecret["double_coins"], "double_coins") == mp.MessageStatus.Billed)
				PlayerPrefs.SetFloat("coinBoost", 1.0f);

			if(mp.MpUtils.GetNonConsumablePaymentStatus(serviceID["coin_rush"], inAppSecret["coin_rush"], "coin_rush") == mp.MessageStatus.Billed)
				PlayerPrefs.SetFloat("coinRushBoost", 0.5f);

			if(mp.MpUtils.GetNonConsumablePaymentStatus(serviceID["remove_ads"], inAppSecret["remove_ads"], "remove_ads") == mp.MessageStatus.Billed)
				PlayerPrefs.SetInt("removeAds", 1);
			
			if(mp.MpUtils.GetNonConsumablePaymentStatus(serviceID["car1"], inAppSecret["car1"], "car1") == mp.MessageStatus.Billed)
			{
				PlayerPrefs.SetInt("isCarUnlocked1", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma1", 1);
			}
			if(mp.MpUtils.GetNonConsumablePaymentStatus(serviceID["car2"], inAppSecret["car2"], "car2") == mp.MessageStatus.Billed)
			{
				PlayerPrefs.SetInt("isCarUnlocked2", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma2", 1);
			}
			if(mp.MpUtils.GetNonConsumablePaymentStatus(serviceID["car3"], inAppSecret["car3"], "car3") == mp.MessageStatus.Billed)
			{
				PlayerPrefs.SetInt("isCarUnlocked3", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma3", 1);
			}
			if(mp.MpUtils.GetNonConsumablePaymentStatus(serviceID["car4"], inAppSecret["car4"], "car4") == mp.MessageStatus.Billed)
			{
				PlayerPrefs.SetInt("isCarUnlocked4", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma4", 1);
			}
			
			// Names without a Fortumo service ID are skipped, and the secret map is indexed with
			// the same key. Fetched prices are read back one second later by CheckPricesFortumo.
			for(int i = 0; i < skus.Length; i++)
			{
				if(serviceID.ContainsKey(skus[i]))
					mp.MpUtils.FetchPaymentData(serviceID[skus[i]], inAppSecret[skus[i]]);
			}
			
			Invoke("CheckPricesFortumo", 1.0f);
		}
		else if(PlatformSettings.billing == PlatformSettings.BillingSystem.PlayPhone)
		{
			vungleAppId = "VUNGLE_APP_ID_PLAYPHONE";
			
			serviceID = new Dictionary<string, string>();
			serviceID.Add("coins_small", "10836");
			serviceID.Add("coins_big", "10840");
			serviceID.Add("coins_mega", "10850");
			serviceID.Add("revive", "10860");
			serviceID.Add("double_coins", "10838");
			serviceID.Add("coin_rush", "10846");
			serviceID.Add("instant_revive", "10848");
			serviceID.Add("remove_ads", "10854");
			serviceID.Add("coins_small_bonus", "10858");
			serviceID.Add("coins_big_bonus", "10842");
			serviceID.Add("coins_mega_bonus", "10852");
			serviceID.Add("revive_bonus", "10856");
			serviceID.Add("revive_big", "10844");
			serviceID.Add("car1", "10862");
			serviceID.Add("car2", "10864");
			serviceID.Add("car3", "10866");
			serviceID.Add("car4", "10868");

			nameFromID = new Dictionary<string, string>();
			nameFromID.Add("10836", "coins_small");
			nameFromID.Add("10840", "coins_big");
			nameFromID.Add("10850", "coins_mega");
			nameFromID.Add("10860", "revive");
			nameFromID.Add("10838", "double_coins");
			nameFromID.Add("10846", "coin_rush");
			nameFromID.Add("10848", "instant_revive");
			nameFromID.Add("10854", "remove_ads");
			nameFromID.Add("10858", "coins_small_bonus");
			nameFromID.Add("10842", "coins_big_bonus");
			nameFromID.Add("10852", "coins_mega_bonus");
			nameFromID.Add("10856", "revive_bonus");
			nameFromID.Add("10844", "revive_big");
			nameFromID.Add("10862", "car1");
			nameFromID.Add("10864", "car2");
			nameFromID.Add("10866", "car3");
			nameFromID.Add("10868", "car4");
			
			// Both init outcomes increment tracking, matched by the decrement in OnDestroy. Only a
			// successful init goes on to request product data and restore purchases, whose results
			// arrive through the OnInAppProducts and OnRestore handlers below.
			Plugin.OnInit += delegate() {
				Plugin.IncrementTracking();
				
				Plugin.GetInAppProductsData(); 
				Billing.RestorePurchases();
			};
			Plugin.OnInitError+= delegate( string error ) {
				Plugin.IncrementTracking();
			};
			
			// The JSON is read as an object keyed by PlayPhone service ID, each value an object
			// with a "price" string. Names with no service ID, or an ID missing from the reply,
			// keep their placeholder.
			Plugin.OnInAppProducts += delegate(string json) {
				Dictionary<string, object> dictionary = Json.Deserialize(json) as Dictionary<string, object>;
				
				for(int i = 0; i < skus.Length; i++)
				{
					if(serviceID.ContainsKey(skus[i]) && dictionary.ContainsKey(serviceID[skus[i]]))
					{
						Dictionary<string, object> dData = dictionary[serviceID[skus[i]]] as Dictionary<string, object>;
						price[skus[i]] = dData["price"] as string;
					}
				}
			};
			
			Billing.OnSuccess += delegate( PlayPhone.Billing.PurchaseDetails purchaseDetails ) {
				// The reverse map turns the store ID into an item name; an ID absent from
				// nameFromID throws KeyNotFoundException here instead of granting anything.
				BuyItem(nameFromID[purchaseDetails.Id]);
			};
			
			// Restores only non-consumable ownership flags; consumables like coins are never
			// re-granted on restore.
			Billing.OnRestore += delegate( PlayPhone.Billing.PurchaseDetails purchaseDetails ) {
				if(nameFromID[purchaseDetails.Id] == "double_coins")
					PlayerPrefs.SetFloat("coinBoost", 1.0f);
				else if(nameFromID[purchaseDetails.Id] == "coin_rush")
					PlayerPrefs.SetFloat("coinRushBoost", 0.5f);
				else if(nameFromID[purchaseDetails.Id] == "remove_ads")
					PlayerPrefs.SetInt("removeAds", 1);
				else if(nameFromID[purchaseDetails.Id] == "car1")
				{
					PlayerPrefs.SetInt("isCarUnlocked1", 1);
					PlayerPrefs.SetInt("isCarUnlockedPerma1", 1);
				}
				else if(nameFromID[purchaseDetails.Id] == "car2")
				{
					PlayerPrefs.SetInt("isCarUnlocked2", 1);
					PlayerPrefs.SetInt("isCarUnlockedPerma2", 1);
				}
				else if(nameFromID[purchaseDetails.Id] == "car3")
				{
					PlayerPrefs.SetInt("isCarUnlocked3", 1);
					PlayerPrefs.SetInt("isCarUnlockedPerma3", 1);
				}
				else if(nameFromID[purchaseDetails.Id] == "car4")
				{
					PlayerPrefs.SetInt("isCarUnlocked4", 1);
					PlayerPrefs.SetInt("isCarUnlockedPerma4", 1);
				}
			};
					
			Plugin.Init();
		}
		else if(PlatformSettings.billing == PlatformSettings.BillingSystem.Amazon)
		{
			// With the blockade enabled, a device whose model string lacks "Amazon" is told to
			// quit. The call returns, so the rest of this branch still runs in the same frame.
			if(PlatformSettings.AmazonBlockade && SystemInfo.deviceModel.Contains("Amazon") == false)
			{
				Application.Quit();
			}
			
			vungleAppId = "VUNGLE_APP_ID_AMAZON";
			
			// The amazonManager prefab is spawned before the handlers are added and the request is
			// sent, which the Amazon events rely on.
			Instantiate(amazonManager);
			
			AmazonIAPManager.itemDataRequestFinishedEvent += CheckPurchasesAmazon;
			
			AmazonIAPManager.purchaseSuccessfulEvent += BuyItemAmazon;
			
			AmazonIAP.initiateItemDataRequest(skus);
		}
		else if(PlatformSettings.billing == PlatformSettings.BillingSystem.AmazonPPD)
		{
			if(PlatformSettings.AmazonBlockade && SystemInfo.deviceModel.Contains("Amazon") == false)
			{
				Application.Quit();
			}
			
			vungleAppId = "VUNGLE_APP_ID_AMAZON";
			
			// This build sells nothing through a store. Ads are switched off and every price label
			// is blanked.
			SetPricesPPD();
		}
		// Registered for every backend, so the rewarded-ad path works on all builds. vungleAppId
		// stays null if billing matches none of the branches above.
		VungleAndroidManager.onVideoViewEvent += CloseVideoAd;
		VungleAndroid.init(vungleAppId);
	}
	
	/// <summary>
	/// Sets the removeAds flag and replaces every placeholder with an empty string, so shop labels
	/// show no price.
	/// </summary>
	void SetPricesPPD()
	{
		PlayerPrefs.SetInt("removeAds", 1);
		for(int i = 0; i < skus.Length; i++)
		{
			price[skus[i]] = string.Empty;
		}
	}
	
	/// <summary>
	/// Balances the IncrementTracking done in the PlayPhone init callbacks; the other backends need
	/// no teardown here.
	/// </summary>
	void OnDestroy()
	{
		if(PlatformSettings.billing == PlatformSettings.BillingSystem.PlayPhone)
		{
			Plugin.DecrementTracking();
		}
	}
	
	/// <summary>
	/// Copies the first fetched price string per item into the price table. A null result leaves
	/// the placeholder and is not retried. Any exception cancels the pass and schedules another
	/// attempt one second later, repeating until a pass completes.
	/// </summary>
	void CheckPricesFortumo()
	{
		try {
			for(int i = 0; i < skus.Length; i++)
			{
				if(!serviceID.ContainsKey(skus[i]))
					continue;
				string[]products = mp.MpUtils.GetFetchedPriceData(serviceID[skus[i]], inAppSecret[skus[i]]);
				if(products != null)
				{
					price[skus[i]] = products[0];
				}
			}
		} 
		catch (System.Exception) {
			Invoke("CheckPricesFortumo", 1.0f);
		}
	}
	
	/// <summary>
	/// For each name in the first list that is a non-consumable, sets its ownership flags; other
	/// names are ignored. The second list then overwrites displayed prices by each item's sku.
	/// </summary>
	void CheckPurchasesAmazon(List<string> sku, List<AmazonItem> items)
	{
		for(int i = 0; i < sku.Count; i++)
		{
			if(sku[i] == "double_coins")
				PlayerPrefs.SetFloat("coinBoost", 1.0f);
			else if(sku[i] == "coin_rush")
				PlayerPrefs.SetFloat("coinRushBoost", 0.5f);
			else if(sku[i] == "remove_ads")
				PlayerPrefs.SetInt("removeAds", 1);
			else if(sku[i] == "car1")
			{
				PlayerPrefs.SetInt("isCarUnlocked1", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma1", 1);
			}
			else if(sku[i] == "car2")
			{
				PlayerPrefs.SetInt("isCarUnlocked2", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma2", 1);
			}
			else if(sku[i] == "car3")
			{
				PlayerPrefs.SetInt("isCarUnlocked3", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma3", 1);
			}
			else if(sku[i] == "car4")
			{
				PlayerPrefs.SetInt("isCarUnlocked4", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma4", 1);
			}
		}
		for(int i = 0; i < items.Count; i++)
		{
			price[items[i].sku] = items[i].price;
		}
	}
	
	void BuyItemAmazon (AmazonReceipt response)
	{
		BuyItem(response.sku);
	}
                       
	/// <summary>
	/// Called on the Google billingSupported event so the inventory is requested only once billing
	/// is usable. The result lands in CheckPurchasesGoogle.
	/// </summary>
	void QueryInventory ()
	{
		GoogleIAB.queryInventory(skus);
	}
                     
	
	/// <summary>
	/// Owned non-consumables (boosts, cars 1-6, unlocks 1-5) have their flags restored. Any other
	/// owned product is consumed without granting its reward. The second loop formats each store
	/// price, so "$1.99" with currency USD becomes "1.99 USD".
	/// </summary>
	void CheckPurchasesGoogle (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		for(int i = 0; i < purchases.Count; i++)
		{
			if(purchases[i].productId == "double_coins")
				PlayerPrefs.SetFloat("coinBoost", 1.0f);
			else if(purchases[i].productId == "coin_rush")
				PlayerPrefs.SetFloat("coinRushBoost", 0.5f);
			else if(purchases[i].productId == "remove_ads")
				PlayerPrefs.SetInt("removeAds", 1);
			else if(purchases[i].productId == "car1")
			{
				PlayerPrefs.SetInt("isCarUnlocked1", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma1", 1);
			}
			else if(purchases[i].productId == "car2")
			{
				PlayerPrefs.SetInt("isCarUnlocked2", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma2", 1);
			}
			else if(purchases[i].productId == "car3")
			{
				PlayerPrefs.SetInt("isCarUnlocked3", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma3", 1);
			}
			else if(purchases[i].productId == "car4")
			{
				PlayerPrefs.SetInt("isCarUnlocked4", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma4", 1);
			}
			else if(purchases[i].productId == "car5")
			{
				PlayerPrefs.SetInt("isCarUnlocked5", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma5", 1);
			}
			else if(purchases[i].productId == "car6")
			{
				PlayerPrefs.SetInt("isCarUnlocked6", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma6", 1);
			}
			else if(purchases[i].productId == "unlock1")
			{
				UnlocksManager.unlockPerma(1);
			}
			else if(purchases[i].productId == "unlock2")
			{
				UnlocksManager.unlockPerma(2);
			}
			else if(purchases[i].productId == "unlock3")
			{
				UnlocksManager.unlockPerma(3);
			}
			else if(purchases[i].productId == "unlock4")
			{
				UnlocksManager.unlockPerma(4);
			}
			else if(purchases[i].productId == "unlock5")
			{
				UnlocksManager.unlockPerma(5);
			}
			else
			{
				GoogleIAB.consumeProduct(purchases[i].productId);
			}
		}
		// This skus is the parameter list of store details, not the skus field of names, which it
		// hides inside this method.
		for(int i = 0; i < skus.Count; i++)
		{
			price[skus[i].productId] = GetPrice(skus[i].price) + " " + skus[i].priceCurrencyCode;
		}
	}
	/// <summary>
	/// Keeps only digits, '.' and ',' in their original order and drops every other character. For
	/// example "1 234,56 zł" becomes "1234,56". An empty string gives an empty result.
	/// </summary>
	string GetPrice(string s)
	{
		string tmp = string.Empty;
		for(int i = 0; i < s.Length; i++)
		{
			if(s[i] == '.' || s[i] == ',' || s[i] == '0' || s[i] == '1' || s[i] == '2' || s[i] == '3' || s[i] == '4' || s[i] == '5' || s[i] == '6' || s[i] == '7' || s[i] == '8' || s[i] == '9')
			{
				tmp += s[i];
			}
		}
		return tmp;
	}
	
	/// <summary>
	/// Every purchase is granted through BuyItem. Only names outside the non-consumable list are
	/// also consumed, so consumables such as coins or revives can be bought again.
	/// </summary>
	void BuyItemGoogle (GooglePurchase item)
	{
		switch(item.productId)
		{
			case "double_coins":
			case "coin_rush":
			case "remove_ads":
			case "car1":
			case "car2":
			case "car3":
			case "car4":
			case "car5":
			case "car6":
			case "unlock1":
			case "unlock2":
			case "unlock3":
			case "unlock4":
			case "unlock5":
				BuyItem(item.productId);
				break;
			default:
				BuyItem(item.productId);
				GoogleIAB.consumeProduct(item.productId);
			break;
		}
	}
	
	/// <summary>
	/// A reward needs at least 80% of the video watched: with total 30 and watched 24, 24 &gt;= 24
	/// passes, while 23 does not. adVideo is cleared before granting so one ad pays once.
	/// </summary>
	void CloseVideoAd(double watched, double total)
	{
		if(watched >= 0.8f*total)
		{
			if(adVideo)
			{
				adVideo = false;
				BuyItem("coins_ad");
			}
		}
	}
	
	/// <summary>
	/// The one reward path for all stores and the video ad; an id matching no case grants nothing
	/// but still runs the removeAds step.
	/// </summary>
	public void BuyItem(string id)
	{
		// Any purchase except the ad reward, including an unrecognised id, turns ads off
		// permanently.
		if(id != "coins_ad")
			PlayerPrefs.SetInt("removeAds", 1);
		
		switch(id)
		{
			case "coins_ad":
				FlurryAndroid.logEvent("WatchAdVungle"); 
				int temp = PlayerPrefs.GetInt("coinsTotal", 0);
				PlayerPrefs.SetInt("coinsTotal", temp+200);
				break;
			case "coins_small":
				FlurryAndroid.logEvent("BuyCoins1"); 
				temp = PlayerPrefs.GetInt("coinsTotal", 0);
				PlayerPrefs.SetInt("coinsTotal", temp+20000);
				break;
			case "coins_small_bonus":
				FlurryAndroid.logEvent("BuyCoins1Bonus"); 
				temp = PlayerPrefs.GetInt("coinsTotal", 0);
				PlayerPrefs.SetInt("coinsTotal", temp+35000);
				break;
			case "coins_big":
				FlurryAndroid.logEvent("BuyCoins2"); 
				temp = PlayerPrefs.GetInt("coinsTotal", 0);
				PlayerPrefs.SetInt("coinsTotal", temp+100000);
				break;
			case "coins_big_bonus":
				FlurryAndroid.logEvent("BuyCoins2Bonus"); 
				temp = PlayerPrefs.GetInt("coinsTotal", 0);
				PlayerPrefs.SetInt("coinsTotal", temp+170000);
				break;
			case "coins_mega":
				FlurryAndroid.logEvent("BuyCoins3"); 
				temp = PlayerPrefs.GetInt("coinsTotal", 0);
				PlayerPrefs.SetInt("coinsTotal", temp+500000);
				break;
			case "coins_mega_bonus":
				FlurryAndroid.logEvent("BuyCoins3Bonus"); 
				temp = PlayerPrefs.GetInt("coinsTotal", 0);
				PlayerPrefs.SetInt("coinsTotal", temp+800000);
				break;
			case "revive":
				FlurryAndroid.logEvent("BuyReviveInMenu"); 
				// revivesTotal defaults to 3 when never saved, so a first "revive" purchase stores
				// 3 + 5 = 8.
				temp = PlayerPrefs.GetInt("revivesTotal", 3);
				PlayerPrefs.SetInt("revivesTotal", temp+5);
				break;
			case "revive_big":
				FlurryAndroid.logEvent("BuyReviveBigInMenu"); 
				temp = PlayerPrefs.GetInt("revivesTotal", 3);
				PlayerPrefs.SetInt("revivesTotal", temp+15);
				break;
			case "revive_bonus":
				FlurryAndroid.logEvent("BuyReviveInMenuBonus"); 
				temp = PlayerPrefs.GetInt("revivesTotal", 3);
				PlayerPrefs.SetInt("revivesTotal", temp+10);
				break;
			case "instant_revive":
				FlurryAndroid.logEvent("BuyReviveInGame"); 
				// Inside a run, when Stats exists, revives go to the current run and the revive
				// popup is triggered. Otherwise they are banked in revivesTotal, like the menu
				// revive packs.
				if(Stats.instance != null)
				{
					Stats.instance.currRevives += 2.0f;
					RevivePopup.instance.doRevive = true;
				}
				else
				{
					temp = PlayerPrefs.GetInt("revivesTotal", 3);
					PlayerPrefs.SetInt("revivesTotal", temp+2);
				}
				break;
			case "instant_revive_2":
				FlurryAndroid.logEvent("BuyRevive2InGame"); 
				if(Stats.instance != null)
				{
					Stats.instance.currRevives += 3.0f;
					RevivePopup.instance.doRevive = true;
				}
				else
				{
					temp = PlayerPrefs.GetInt("revivesTotal", 3);
					PlayerPrefs.SetInt("revivesTotal", temp+3);
				}
				break;
			case "instant_revive_3":
				FlurryAndroid.logEvent("BuyRevive3InGame"); 
				if(Stats.instance != null)
				{
					Stats.instance.currRevives += 4.0f;
					RevivePopup.instance.doRevive = true;
				}
				else
				{
					temp = PlayerPrefs.GetInt("revivesTotal", 3);
					PlayerPrefs.SetInt("revivesTotal", temp+4);
				}
				break;
			case "double_coins":
				FlurryAndroid.logEvent("BuyCoinBoost"); 
				PlayerPrefs.SetFloat("coinBoost", 1.0f);
				break;
			case "coin_rush":
				FlurryAndroid.logEvent("BuyCoinRushBoost"); 
				PlayerPrefs.SetFloat("coinRushBoost", 0.5f);
				break;
			case "remove_ads":
				FlurryAndroid.logEvent("BuyRemoveAds");
				PlayerPrefs.SetInt("removeAds", 1);
				break;
			case "car1":
				FlurryAndroid.logEvent("BuyCar1Now");  
				PlayerPrefs.SetInt("isCarUnlocked1", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma1", 1);
				// The car number doubles as the index into covers, so covers must have at least
				// seven entries for car6. The garage buttons are refreshed only if those scene
				// objects exist.
				if(CarContainer.instance != null)
					CarContainer.instance.covers[1].SetActive(false);
				if(Garage.instance != null)
					Garage.instance.UpdateButtons();
				break;
			case "car2":
				FlurryAndroid.logEvent("BuyCar2Now");
				PlayerPrefs.SetInt("isCarUnlocked2", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma2", 1);
				if(CarContainer.instance != null)
					CarContainer.instance.covers[2].SetActive(false);
				if(Garage.instance != null)
					Garage.instance.UpdateButtons();
				break;
			case "car3":
				FlurryAndroid.logEvent("BuyCar3Now");
				PlayerPrefs.SetInt("isCarUnlocked3", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma3", 1);
				if(CarContainer.instance != null)
					CarContainer.instance.covers[3].SetActive(false);
				if(Garage.instance != null)
					Garage.instance.UpdateButtons();
				break;
			case "car4":
				FlurryAndroid.logEvent("BuyCar4Now");
				PlayerPrefs.SetInt("isCarUnlocked4", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma4", 1);
				if(CarContainer.instance != null)
					CarContainer.instance.covers[4].SetActive(false);
				if(Garage.instance != null)
					Garage.instance.UpdateButtons();
				break;
			case "car5":
				FlurryAndroid.logEvent("BuyCar5Now");
				PlayerPrefs.SetInt("isCarUnlocked5", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma5", 1);
				if(CarContainer.instance != null)
					CarContainer.instance.covers[5].SetActive(false);
				if(Garage.instance != null)
					Garage.instance.UpdateButtons();
				break;
			case "car6":
				FlurryAndroid.logEvent("BuyCar6Now");
				PlayerPrefs.SetInt("isCarUnlocked6", 1);
				PlayerPrefs.SetInt("isCarUnlockedPerma6", 1);
				if(CarContainer.instance != null)
					CarContainer.instance.covers[6].SetActive(false);
				if(Garage.instance != null)
					Garage.instance.UpdateButtons();
				break;
			case "unlock1":
				FlurryAndroid.logEvent("BuyUnlock1");
				UnlocksManager.unlockPerma(1);
				break;
			case "unlock2":
				FlurryAndroid.logEvent("BuyUnlock2");
				UnlocksManager.unlockPerma(2);
				break;
			case "unlock3":
				FlurryAndroid.logEvent("BuyUnlock3");
				UnlocksManager.unlockPerma(3);
				break;
			case "unlock4":
				FlurryAndroid.logEvent("BuyUnlock4");
				UnlocksManager.unlockPerma(4);
				break;
			case "unlock5":
				FlurryAndroid.logEvent("BuyUnlock5");
				UnlocksManager.unlockPerma(5);
				break;
			// Boost cases call PowerSelectInGame.instance without a null check, so they expect to
			// be bought only while that in-game object exists.
			case "boost_shield":
				FlurryAndroid.logEvent("BuyShieldBoostInApp");
				PowerSelectInGame.instance.BuyShield();
				break;
			case "boost_slowmo":
				FlurryAndroid.logEvent("BuySlowmoBoostInApp");
				PowerSelectInGame.instance.BuySlowmo();
				break;
			case "boost_removeoil":
				FlurryAndroid.logEvent("BuyRemoveOilBoostInApp");
				PowerSelectInGame.instance.BuyRemoveOil();
				break;
			case "boost_scoremulti":
				FlurryAndroid.logEvent("BuyScoreMultiBoostInApp");
				PowerSelectInGame.instance.BuyScoreMulti();
				break;
			case "boost_magnet":
				FlurryAndroid.logEvent("BuyMagnetBoostInApp");
				PowerSelectInGame.instance.BuyMagnet();
				break;
			case "boost_headstart":
				FlurryAndroid.logEvent("BuyHeadstartBoostInApp");
				PowerSelectInGame.instance.BuyHeadstart();
				break;
		}
	}
	
	/// <summary>
	/// Starts a store purchase for a game item name; the result arrives asynchronously through the
	/// handlers set up in Awake. On AmazonPPD no branch matches, so nothing happens.
	/// </summary>
	public void purchaseProduct(string id)
	{
		if(PlatformSettings.billing == PlatformSettings.BillingSystem.Google)
		{
			GoogleIAB.purchaseProduct(id);
		}
		else if(PlatformSettings.billing == PlatformSettings.BillingSystem.Fortumo)
		{
			// Fortumo and PlayPhone need the name in serviceID (and inAppSecret), otherwise
			// indexing throws. consumable is false only for the same seven non-consumables
			// restored in Awake.
			mp.MpUtils.MakePayment(new mp.PaymentRequest
			{
		        serviceId = serviceID[id],
		        appSecret = inAppSecret[id],
		        productName = id,
		        consumable = (id != "double_coins" && id != "coin_rush" && id != "remove_ads" && id != "car1" && id != "car2" && id != "car3" && id != "car4")
			});
		}
		else if(PlatformSettings.billing == PlatformSettings.BillingSystem.PlayPhone)
		{
			PlayPhone.Billing.Purchase(serviceID[id]);
		}
		else if(PlatformSettings.billing == PlatformSettings.BillingSystem.Amazon)
		{
			AmazonIAP.initiatePurchaseRequest(id);
		}
	}
	

	void Update()
	{
		if(PlatformSettings.billing == PlatformSettings.BillingSystem.Fortumo)
		{
			// Polled every frame because Fortumo reports payments through broadcast messages
			// rather than an event handler.
			tmpLong = mp.MpUtils.PullBroadcastMessageId();

			      // query MPReceiptValidator.aar library for details about successful or failed payment 
			if(tmpLong > 0)
			{
        		// The callback grants only billed responses, using the product name sent in
        		// MakePayment, so it must be a name BuyItem recognises.
        		mp.MpUtils.QueryPaymentResponse(tmpLong, delegate(mp.PaymentResponse response) {
            		if (response != null && response.billingStatus == mp.MessageStatus.Billed) {
						BuyItem(response.productName);
            		}
				});
			}
		}
	}
	
	  /// <summary>
	  /// Plays a video only when one is ready and arms adVideo, so that CloseVideoAd grants the
	  /// 200-coin reward only for videos started here.
	  /// </summary>
	  public void adForCoins()
	  {
		bool isReady = VungleAndroid.isVideoAvailable();
		if(isReady == true)
		{
			adVideo = true;
	        VungleAndroid.playAd(false, string.Empty);
		}
	  }
	
	/// <summary>
	/// Forwards Unity's pause and resume to the ad SDK so its playback state follows the app's.
	/// </summary>
	void OnApplicationPause(bool paused) {
	    if(paused) {
	        VungleAndroid.onPause();
	    }
	    else {
	        VungleAndroid.onResume();
	    }
	}
}
