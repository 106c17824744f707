// Stand-in for Prime31 GoogleIAB: no store here, so every purchase and consume fails (unpaid).
using UnityEngine;

public static class GoogleIAB
{
	public static void purchaseProduct(string sku)
	{
		Debug.Log("[GoogleIAB] purchase " + sku + ": no store, unpaid");
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("[GoogleIAB] consume " + sku + ": nothing was bought");
	}
}
