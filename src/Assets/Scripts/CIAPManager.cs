/*
 * Static bridge to the store plugins. Init and Purchase call the iOS or Android manager for the
 * running platform, and PurchaseDone credits gems for a completed SKU and then saves. Each known
 * SKU grants three times the number in its name, so gem30 gives 90 and gem225dc gives 675. An
 * unknown SKU adds nothing, but CCommon.Save still runs.
 */
using UnityEngine;

public class CIAPManager
{
    static AndroidIAPManager iapManager = new AndroidIAPManager();
    static IOSIAPManager iOS_iapManager = new IOSIAPManager();

    static string[] iapCode = new string[]
    {
        "gem30",
        "gem60",
        "gem140",
        "gem480",
        "gem900",
        "gem2000",
        "gem225dc",
        "gem900dc",
        "gem2000dc"
    };

    public static void Init()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            iOS_iapManager.Init();
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            iapManager.Init();
        }
    }

    public static void Purchase(enumIAP iap)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The enum's integer value indexes iapCode, so enumIAP must list products in the same
            // order as the array.
            AndroidInAppPurchaseManager.instance.purchase(iapCode[(int)iap]);
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSInAppPurchaseManager.instance.buyProduct(iapCode[(int)iap]);
        }
    }
    
    public static void PurchaseDone(string sku)
    {
        // A null sku throws here, before anything is saved.
        if (sku.Equals("gem30"))
        {
            CCommon.curGem += 90;
        }
        if (sku.Equals("gem60"))
        {
            CCommon.curGem += 180;
        }
        if (sku.Equals("gem140"))
        {
            CCommon.curGem += 420;
        }
        if (sku.Equals("gem480"))
        {
            CCommon.curGem += 1440;
        }
        if (sku.Equals("gem900"))
        {
            CCommon.curGem += 2700;
        }
        if (sku.Equals("gem2000"))
        {
            CCommon.curGem += 6000;
        }
        if(sku.Equals("gem225dc"))
        {
            CCommon.curGem += 675;
        }
        if (sku.Equals("gem900dc"))
        {
            CCommon.curGem += 2700;
        }
        if (sku.Equals("gem2000dc"))
        {
            CCommon.curGem += 6000;
        }

        CCommon.Save();
    }
}
