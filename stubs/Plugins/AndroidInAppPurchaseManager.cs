// Stand-in for Stan's Assets' AndroidInAppPurchaseManager (Google Play billing): every purchase answers not paid; only CompletePurchase (a test) pays.
using System;
using UnityEngine;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	// sku, paid
	public event Action<string, bool> ActionPurchaseResult;

	public void Connect()
	{
		Debug.Log("Google Play billing: connected");
	}

	public void purchase(string sku)
	{
		Debug.Log("Google Play billing: " + sku + " not paid");
		if (ActionPurchaseResult != null)
			ActionPurchaseResult(sku, false);
	}

	// test only: the store reports that sku paid
	public void CompletePurchase(string sku)
	{
		Debug.Log("Google Play billing: " + sku + " paid");
		if (ActionPurchaseResult != null)
			ActionPurchaseResult(sku, true);
	}
}
