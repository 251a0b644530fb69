// Stand-in for Stan's Assets' AndroidInAppPurchaseManager (Google Play billing): every purchase answers not paid; only CompletePurchase (a test) pays.
public class AndroidInAppPurchaseManager : InAppStore<AndroidInAppPurchaseManager>
{
	public AndroidInAppPurchaseManager() : base("Google Play billing")
	{
	}

	public void purchase(string sku)
	{
		Answer(sku, false);
	}
}
