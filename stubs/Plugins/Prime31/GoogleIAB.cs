// Stand-in for Prime31 GoogleIAB and GoogleIABManager: no store here, so every purchase and consume fails (unpaid).
using System;
using UnityEngine;

public static class GoogleIAB
{
	public static void purchaseProduct(string sku)
	{
		Debug.Log("[GoogleIAB] purchase " + sku + ": no store, unpaid");
		GoogleIABManager.purchaseFailedEvent?.Invoke("unpaid: no store");
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("[GoogleIAB] consume " + sku + ": nothing was bought");
		GoogleIABManager.consumePurchaseFailedEvent?.Invoke("nothing to consume: " + sku);
	}
}

public static class GoogleIABManager
{
	public static Action<string> purchaseFailedEvent, consumePurchaseFailedEvent;
}
