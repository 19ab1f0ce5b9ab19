// Stand-in for the game's in-app purchase service (Unity IAP and the stores, which aren't here): nothing is ever paid.
using UnityEngine;

public class IAP
{
	static IAP instance;
	public static IAP Instance { get { return instance ?? (instance = new IAP()); } }

	public bool removeAds;  // false: no purchase happens here (only a test's own code may set it)
	public bool isIphoneX;

	public void BuyConsumable(string productid) { Debug.Log("IAP.BuyConsumable(" + productid + "): no store here, nothing bought"); }
	public void BuyNonConsumable(string productid) { Debug.Log("IAP.BuyNonConsumable(" + productid + "): no store here, nothing bought"); }
	public void RestorePurchases() { Debug.Log("IAP.RestorePurchases: no store here, nothing restored"); }
}
