// Stand-in for the Amazon in-app purchasing plug-in: the item data request finishes with nothing purchased and no items, and a purchase never succeeds by itself.
using System;
using System.Collections.Generic;

public class AmazonItem {
	public string sku;
	public string price;
}

public class AmazonReceipt {
	public string sku;
}

public static class AmazonIAP {
	public static void initiateItemDataRequest(string[] skus) {
		AmazonIAPManager.RaiseItemDataRequestFinished(new List<string>(), new List<AmazonItem>());
	}

	/// <summary>The store answers unpaid: no event follows.</summary>
	public static void initiatePurchaseRequest(string sku) {
		UnityEngine.Debug.Log("Amazon IAP: purchase of " + sku + " requested, left unpaid");
	}
}

public static class AmazonIAPManager {
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;

	internal static void RaiseItemDataRequestFinished(List<string> skus, List<AmazonItem> items) {
		if (itemDataRequestFinishedEvent != null) itemDataRequestFinishedEvent(skus, items);
	}

	/// <summary>For tests only: nothing in the stand-in calls it.</summary>
	public static void RaisePurchaseSuccessful(AmazonReceipt receipt) {
		if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(receipt);
	}
}
