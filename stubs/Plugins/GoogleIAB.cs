// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// Billing is not rebuilt: it answers unpaid. Only a test's own call (MarkPaid, MarkOwned) makes a product paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }
	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo { }

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported() => billingSupportedEvent?.Invoke();
	internal static void InventoryQueried(List<GooglePurchase> purchases) => queryInventorySucceededEvent?.Invoke(purchases, new List<GoogleSkuInfo>());
	internal static void PurchaseSucceeded(GooglePurchase purchase) => purchaseSucceededEvent?.Invoke(purchase);
	internal static void PurchaseFailed(string error) => purchaseFailedEvent?.Invoke(error);
	internal static void ConsumeSucceeded(GooglePurchase purchase) => consumePurchaseSucceededEvent?.Invoke(purchase);
	internal static void ConsumeFailed(string error) => consumePurchaseFailedEvent?.Invoke(error);
}

public static class GoogleIAB
{
	static readonly HashSet<string> paid = new HashSet<string>();
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	// For tests only: the store takes the next payment for this product / the user already owns it.
	public static void MarkPaid(string productId) => paid.Add(productId);
	public static void MarkOwned(string productId) => owned.Add(new GooglePurchase { productId = productId, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });

	/// <summary>
	/// Does nothing here; Prime31's plug-in uses this call to switch automatic purchase signature
	/// verification on or off.
	/// </summary>
	public static void setAutoVerifySignatures(bool shouldVerify) { }

	/// <summary>
	/// Ignores the key and fires billingSupportedEvent at once, whereas the plug-in connects to
	/// Google Play billing and reports support, or its absence, through these events.
	/// </summary>
	public static void init(string publicKey) => GoogleIABManager.BillingSupported();

	public static void queryInventory(string[] skus) => GoogleIABManager.InventoryQueried(owned.Where(p => skus.Contains(p.productId)).ToList());

	public static void purchaseProduct(string sku)
	{
		if (!paid.Remove(sku)) {
			GoogleIABManager.PurchaseFailed("payment not made for " + sku);
			return;
		}
		var purchase = new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
		owned.Add(purchase);
		GoogleIABManager.PurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		var purchase = owned.FirstOrDefault(p => p.productId == sku);
		if (purchase == null) {
			GoogleIABManager.ConsumeFailed("not owned: " + sku);
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.ConsumeSucceeded(purchase);
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (var sku in skus)
			consumeProduct(sku);
	}
}
