/*
 * Hooks the Android store plugin's purchase results (removing any earlier hook first, so Init can
 * be called again), connects, and passes each paid sku to CIAPManager.PurchaseDone.
 */
using UnityEngine;

public class AndroidIAPManager
{
	public void Init()
	{
		AndroidInAppPurchaseManager.instance.ActionPurchaseResult -= OnPurchaseResult;
		AndroidInAppPurchaseManager.instance.ActionPurchaseResult += OnPurchaseResult;
		AndroidInAppPurchaseManager.instance.Connect();
	}

	void OnPurchaseResult(string sku, bool paid)
	{
		Debug.Log("Purchase " + sku + " : " + (paid ? "done" : "failed"));
		if (paid) CIAPManager.PurchaseDone(sku);
	}
}
