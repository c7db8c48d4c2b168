// Stand-in for the Google Play in-app billing plug-in. It answers as the store would, a frame later
// (a purchase after its dialog, a second later), through its events, and it answers unpaid: billing is supported, the inventory holds no purchase
// and a purchase fails. Nothing here makes a purchase.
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
}

public static class GoogleIAB
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	// The products this account owns; empty.
	internal static List<string> owned = new List<string>();

	internal static void Reset()
	{
		billingSupportedEvent = null; queryInventorySucceededEvent = null; queryInventoryFailedEvent = null;
		purchaseSucceededEvent = null; purchaseFailedEvent = null;
		owned.Clear();
	}

	public static void init(string publicKey)
	{
		Engine.Post(() => { if (billingSupportedEvent != null) billingSupportedEvent(); });
	}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = owned.ConvertAll(id => new GooglePurchase { productId = id });
		List<GoogleSkuInfo> infos = new List<string>(skus).ConvertAll(id => new GoogleSkuInfo { productId = id });
		Engine.Say("store inventory: " + purchases.Count + " purchases");
		Engine.Post(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, infos); });
	}

	public static void purchaseProduct(string productId, string developerPayload)
	{
		Engine.Say("store purchase " + productId + ": failed");
		Engine.Post(() => { if (purchaseFailedEvent != null) purchaseFailedEvent("purchase of " + productId + " failed"); }, 1);
	}
}
