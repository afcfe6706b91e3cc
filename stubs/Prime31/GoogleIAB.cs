// Stand-in for Prime31's Google billing plug-in: answers on the next frame as the phone's billing service would, and always unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		Engine.NextFrame(GoogleIABManager.billingSupported);
	}

	/// <summary>No purchases and no product details are found here.</summary>
	public static void queryInventory(string[] skus)
	{
		Engine.NextFrame(() => GoogleIABManager.queryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>()));
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("[Billing] purchase of " + sku + ": nothing was paid");
	}
}

/// <summary>Where the billing service's answers arrive.</summary>
public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	public static void billingSupported()
	{
		billingSupportedEvent?.Invoke();
	}

	public static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		queryInventorySucceededEvent?.Invoke(purchases, skus);
	}

	public static void purchaseSucceeded(GooglePurchase purchase)
	{
		purchaseSucceededEvent?.Invoke(purchase);
	}
}
