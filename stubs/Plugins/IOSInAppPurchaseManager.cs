// Stand-in for Stan's Assets' IOSInAppPurchaseManager (App Store purchases): every purchase answers not paid; only CompletePurchase (a test) pays.
public class IOSInAppPurchaseManager : InAppStore<IOSInAppPurchaseManager>
{
	public IOSInAppPurchaseManager() : base("App Store")
	{
	}

	public void buyProduct(string sku)
	{
		Answer(sku, false);
	}
}
