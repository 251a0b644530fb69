/*
 * Turns Nas offerwall points into gems. A positive point balance is spent on item "631" for that
 * many points. When that purchase succeeds, the remembered amount is added to CCommon.curGem and
 * saved, and the balance is queried again. Returning from pause re-queries only after AppangAds
 * has initialized the plugin.
 */
using UnityEngine;

public class HandlerAppangeAds : Nas.EventHandler
{
    int savedBalance = 0;

    override public void OnNASWallClose()
    {
    }
    
    override public void OnUserPointSuccess(int point, string unit)
    {
        if(point > 0)
        {
            string itemId = "631";
            savedBalance = point;
            Nas.Plugin.Instance.purchaseItem(itemId, point);
        }
    }

    override public void OnUserPointError(int code)
    {

    }
    
    override public void OnPurchaseItemSuccess(string itemId, int purchaseCount, int point, string unit)
    {
        if(savedBalance > 0)
        {
            // The credit uses savedBalance, not the point value reported by this callback.
            CCommon.curGem += savedBalance;
            CCommon.Save();
            savedBalance = 0;
            Nas.Plugin.Instance.getUserPoint();
        }
    }
    
    override public void OnPurchaseItemNotEnoughPoint(string itemId, int purchaseCount)
    {

    }
    
    override public void OnPurchaseItemError(string itemId, int purchaseCount, int errorCode)
    {

    }

 	void OnApplicationPause(bool pauseStatus)
    {
        if( AdsManager.Instance.appangAds.init == false)
        {
            return;
        }

		if (pauseStatus == false)
		{
			Nas.Plugin.Instance.getUserPoint();
		}
	}
}
