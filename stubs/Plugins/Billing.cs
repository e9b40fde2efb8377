// Stand-ins for the billing plugins (Google Play in-app billing, Amazon IAP, OUYA). A billing
// service is not rebuilt: each purchase answers unpaid, restore restores nothing. Answers arrive
// on the next frame, as native messages do. Only a test's own call raises a paid answer.
// Not the plugins; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IABAndroid
{
	/// <summary>
	/// Billing always reports supported here, on any device, unlike the real plugin, which reports
	/// whether the device's store supports billing.
	/// </summary>
	public static void init(string publicKey) { Engine.RunLater(delegate { IABAndroidManager.Raise(IABAndroidManager.billingSupportedEvent, true); }); }
	public static void removePendingPurchases() { }
	public static void purchaseProduct(string productId)
	{
		Debug.Log("IABAndroid: purchase " + productId + " - not paid");
		Engine.RunLater(delegate { if (IABAndroidManager.purchaseFailedEvent != null) IABAndroidManager.purchaseFailedEvent(productId, "not paid"); });
	}
	public static void restoreTransactions() { Engine.RunLater(delegate { if (IABAndroidManager.transactionsRestoredEvent != null) IABAndroidManager.transactionsRestoredEvent(); }); }
}

public class IABAndroidManager : MonoBehaviour
{
	public static Action<bool> billingSupportedEvent;
	public static Action<Hashtable> purchaseSignatureVerifiedEvent;
	public static Action<string, string> purchaseSucceededEvent;
	public static Action<string, string> purchaseCancelledEvent;
	public static Action<string, string> confirmationFailedEvent;
	public static Action<string, string> purchaseRefundedEvent;
	public static Action<string, string> purchaseFailedEvent;
	public static Action transactionsRestoredEvent;
	public static Action<string> transactionRestoreFailedEvent;
	internal static void Raise<T>(Action<T> e, T v) { if (e != null) e(v); }
}

public class AmazonReceipt
{
	public string sku;
	public string token;
	public override string ToString() { return "AmazonReceipt " + sku; }
}

public class AmazonItem
{
	/// <summary>
	/// Only the sku is kept; the real item also carries a title, price and description.
	/// </summary>
	public string sku;
}

public class AmazonIAP
{
	public static void initiateItemDataRequest(string[] items)
	{
		Engine.RunLater(delegate
		{
			if (AmazonIAPManager.onSdkAvailableEvent != null) AmazonIAPManager.onSdkAvailableEvent(false);
			List<AmazonItem> available = new List<AmazonItem>();
			// Every non-null requested sku comes back as available, with none unavailable, where
			// the real service answers from the store's catalog.
			foreach (string sku in items) if (sku != null) available.Add(new AmazonItem { sku = sku });
			if (AmazonIAPManager.itemDataRequestFinishedEvent != null) AmazonIAPManager.itemDataRequestFinishedEvent(new List<string>(), available);
		});
	}
	public static void initiatePurchaseRequest(string sku)
	{
		Debug.Log("AmazonIAP: purchase " + sku + " - not paid");
		Engine.RunLater(delegate { if (AmazonIAPManager.purchaseFailedEvent != null) AmazonIAPManager.purchaseFailedEvent("not paid"); });
	}
}

public class AmazonIAPManager : MonoBehaviour
{
	public static Action itemDataRequestFailedEvent;
	public static Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static Action purchaseUpdatesRequestFailedEvent;
	public static Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static Action<bool> onSdkAvailableEvent;
	public static Action<string> onGetUserIdResponseEvent;
}

public class OuyaSDK
{
	public class Purchasable
	{
		public string productId;
		public static explicit operator Purchasable(string inProductId) { return new Purchasable { productId = inProductId }; }
	}

	/// <summary>Never paid; the game has no listener for the answer.</summary>
	public static void requestPurchase(Purchasable purchasable) { Debug.Log("OuyaSDK: purchase " + purchasable.productId + " - not paid"); }
}
