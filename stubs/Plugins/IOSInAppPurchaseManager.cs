// Stand-in for Stan's Assets' IOSInAppPurchaseManager (App Store purchases): every purchase answers not paid; only CompletePurchase (a test) pays.
using System;
using UnityEngine;

public class IOSInAppPurchaseManager : SA_Singleton<IOSInAppPurchaseManager>
{
	// sku, paid
	public event Action<string, bool> ActionPurchaseResult;

	public void Connect()
	{
		Debug.Log("App Store: connected");
	}

	public void buyProduct(string sku)
	{
		Debug.Log("App Store: " + sku + " not paid");
		if (ActionPurchaseResult != null)
			ActionPurchaseResult(sku, false);
	}

	// test only: the store reports that sku paid
	public void CompletePurchase(string sku)
	{
		Debug.Log("App Store: " + sku + " paid");
		if (ActionPurchaseResult != null)
			ActionPurchaseResult(sku, true);
	}
}
