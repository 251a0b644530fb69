/*
 * Converts Tapjoy virtual currency into gems and shows the "offwall" placement on demand. After
 * the first successful connect, it creates the placement, subscribes to the placement and currency
 * events, and asks for the balance. Any positive balance is remembered and spent in full, and the
 * spend response credits the remembered amount to CCommon.curGem. Earning currency or returning
 * from pause triggers another balance query. ShowContent requests placement content, which the
 * request-success handler shows when it is available.
 */
using UnityEngine;

using TapjoyUnity;

public class TapjoyAds : MonoBehaviour
{
    TJPlacement placement;

    /// <summary>
    /// Holds the amount from the last positive balance query until the matching spend response
    /// arrives. It is reset to 0 after crediting, so a repeated spend response adds nothing.
    /// </summary>
    int savedBalance = 0;
    
    /// <summary>
    /// Guards the one-time setup in HandleConnectSuccess, so a second connect event neither creates
    /// another placement nor subscribes every handler a second time.
    /// </summary>
    bool isConnectSuccess = false;

    void Start()
    {
        if(Tapjoy.IsConnected == false)
        {
            Tapjoy.Connect();
        }

        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleConnectFailure;
    }

    public void HandleConnectSuccess()
    {
        Debug.Log("Tapjoy Connect Success");

        if(isConnectSuccess == true)
        {
            return;
        }

        placement = TJPlacement.CreatePlacement("offwall");
        TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest += HandleOnRewardRequest;
       
        
        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
       
        TJPlacement.OnContentReady += HandlePlacementContentReady;
        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
        
        Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
        Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;
        Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
        Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
        Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
        
        // Collects any balance already on the account as soon as setup finishes.
        Tapjoy.GetCurrencyBalance();
        
        isConnectSuccess = true;
    }
    
    public void HandleConnectFailure()
    {
        Debug.Log("Tapjoy Connect Failure");
    }

    public void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        Debug.Log("Tapjoy : HandlePlacementRequestSuccess");
            
        if (placement.IsContentAvailable () == true)
        {
            Debug.Log("Tapjoy : IsContentAvailable");
                
            // Content is shown as soon as the request succeeds; HandlePlacementContentReady only
            // logs.
            placement.ShowContent();
        } 
        else 
        {
            Debug.Log("Tapjoy : Not IsContentAvailable");
        }
    }
    
    public void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
        Debug.Log("Tapjoy : HandlePlacementRequestFailure");
    }

    public void HandlePlacementContentReady(TJPlacement placement)
    {
        Debug.Log("Tapjoy : HandlePlacementContentReady");
    }
    
    public void HandlePlacementContentShow(TJPlacement placement)
    {
        Debug.Log("Tapjoy : HandlePlacementContentShow");
    }
    
    public void HandlePlacementContentDismiss(TJPlacement placement)
    {
        Debug.Log("Tapjoy : HandlePlacementContentDismiss");
    }
    
    private void HandleOnPurchaseRequest (TJPlacement placement, TJActionRequest request, string productId)
    {
        Debug.Log ("Tapjoy : HandleOnPurchaseRequest");
        // Only acknowledges the request. No purchase or reward is granted here; gems arrive only
        // through the currency balance flow.
        request.Completed();
    }
    
    private void HandleOnRewardRequest (TJPlacement placement, TJActionRequest request, string itemId, int quantity)
    {
        Debug.Log ("Tapjoy : HandleOnRewardRequest");
        request.Completed();
    }
    
    public void ShowContent()
    {
        if(placement == null) return;   // not connected yet: no placement to request
        placement.RequestContent(); //게임씬에서 사용할 플레이스먼트를 request 한다
    }
      
    public void HandleAwardCurrencyResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleAwardCurrencySucceeded: currencyName: " + currencyName + ", balance: " + balance);
    }
    
    public void HandleAwardCurrencyResponseFailure(string error)
    {
        Debug.Log("C#: HandleAwardCurrencyResponseFailure: " + error);
    }
    
    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);

        // For example, a balance of 40 stores 40 and spends 40, and the spend response then raises
        // curGem by 40 and resets savedBalance to 0. A zero balance spends nothing.
        if(balance > 0)
        {
            savedBalance = balance;
            Tapjoy.SpendCurrency(balance);  
        }
    }
    
    public void HandleGetCurrencyBalanceResponseFailure(string error)
    {
        Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
    }
    
    public void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);

        // The balance argument is ignored here; the credit comes from savedBalance.
        if(savedBalance > 0)
        {
            CCommon.curGem += savedBalance;
            CCommon.Save();
            savedBalance = 0;
        }
    }
    
    public void HandleSpendCurrencyResponseFailure(string error)
    {
        Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
    }
    
    public void HandleEarnedCurrency(string currencyName, int amount)
    {
        Debug.Log("C#: HandleEarnedCurrency: currencyName: " + currencyName + ", amount: " + amount);

        // Re-queries so that newly earned currency goes through the spend-and-credit path.
        Tapjoy.GetCurrencyBalance();
    }
    
    void OnApplicationPause(bool pauseStatus)
    {
        // Pause events before connection are ignored; on resume (pauseStatus false) the balance is
        // queried again.
        if(Tapjoy.IsConnected == false)
        {
            return;
        }

        if(pauseStatus == false)
        {   
            Tapjoy.GetCurrencyBalance();
        }
    }

    public void HandleVideoStart()
    {
        Debug.Log("Tapjoy : HandleVideoStarted");
    }

    public void HandleVideoError(string status)
    {
        Debug.Log("Tapjoy : HandleVideoError, status: " + status);
    }

    public void HandleVideoComplete()
    {
        Debug.Log("HandleRewardBasedVideoClosed event received");
    }
}
