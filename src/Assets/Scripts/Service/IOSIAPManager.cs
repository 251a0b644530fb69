/*
 * Hooks the iOS store plugin's purchase results (removing any earlier hook first), connects, and
 * passes each paid sku to CIAPManager.PurchaseDone.
 */
using UnityEngine;

public class IOSIAPManager
{
	public void Init()
	{
		IOSInAppPurchaseManager.instance.ActionPurchaseResult -= OnPurchaseResult;
		IOSInAppPurchaseManager.instance.ActionPurchaseResult += OnPurchaseResult;
		IOSInAppPurchaseManager.instance.Connect();
	}

	void OnPurchaseResult(string sku, bool paid)
	{
		Debug.Log("Purchase " + sku + " : " + (paid ? "done" : "failed"));
		if (paid) CIAPManager.PurchaseDone(sku);
	}
}
