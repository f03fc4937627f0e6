// Stand-in for the Google Play in-app billing plug-in: billing is supported, the inventory holds no purchases, and a purchase never succeeds by itself.
using System;
using System.Collections.Generic;

public class GooglePurchase {
	public string productId;
}

public class GoogleSkuInfo {
	public string productId;
	public string price;
	public string priceCurrencyCode;
}

public static class GoogleIAB {
	public static void init(string publicKey) {
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void queryInventory(string[] skus) {
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
	}

	/// <summary>The store answers unpaid: no event follows.</summary>
	public static void purchaseProduct(string sku) {
		UnityEngine.Debug.Log("Google billing: purchase of " + sku + " requested, left unpaid");
	}

	public static void consumeProduct(string sku) {
	}
}

public static class GoogleIABManager {
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	internal static void RaiseBillingSupported() {
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	/// <summary>For tests only: nothing in the stand-in calls it.</summary>
	public static void RaisePurchaseSucceeded(GooglePurchase purchase) {
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}
}
