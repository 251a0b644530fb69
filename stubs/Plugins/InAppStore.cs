// Stand-in support for Stan's Assets' billing managers (Android, iOS): a purchase answers not paid; only CompletePurchase (a test) pays.
using System;
using UnityEngine;

public class InAppStore<T> : SA_Singleton<T> where T : new()
{
	readonly string store;

	// sku, paid
	public event Action<string, bool> ActionPurchaseResult;

	protected InAppStore(string store)
	{
		this.store = store;
	}

	public void Connect()
	{
		Debug.Log(store + ": connected");
	}

	// test only: the store reports that sku paid
	public void CompletePurchase(string sku)
	{
		Answer(sku, true);
	}

	protected void Answer(string sku, bool paid)
	{
		Debug.Log(store + ": " + sku + (paid ? " paid" : " not paid"));
		if (ActionPurchaseResult != null)
			ActionPurchaseResult(sku, paid);
	}
}
