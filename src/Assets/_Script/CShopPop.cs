/*
 * Shop popup offering a gem-for-gold trade and six gem purchases. While active, it refreshes every
 * 0.1 s the six store price labels, the gold and gem balances, and the colour of the trade price.
 * Opening and closing slide popBg with a TweenPosition; closing deactivates the object 0.2 s later
 * and clears CCommon.isActiveShopPop at once.
 */
using UnityEngine;

public class CShopPop : MonoBehaviour {
	public GameObject popBg;
	
	public UILabel priceTxt;
	int price;
	
	public UILabel goldTxt;
	public UILabel gemTxt;
	
	public UILabel[] iapPrice = new UILabel[6];
	
	void Start ()
	{
		SetPrice(30);
		// Start runs only when the object is first activated, so the refresh loop begins the first
		// time the popup is shown.
		InvokeRepeating("UpdateBuyGold",0,0.1f);
	}
	

	
	void Update () {
	
	}
	
	void UpdateBuyGold()
	{
		for (int i=0; i<6;i++)
		{
			iapPrice[i].text = CCommon.iapInfoPrice[i];
		}
		
		goldTxt.text = CCommon.curGold.ToString("#,##0");
		gemTxt.text = CCommon.curGem.ToString();
		SetPrice(price);
	}
	
	public void SetPrice(int _price)
	{
		// The price is stored here so that the periodic refresh and OnBuyGold reuse the value set
		// in Start.
		price = _price;
		priceTxt.text = "X"+_price;
		
		if(CCommon.curGem < _price)
		{
			priceTxt.color = new Color(0.8f,0,0);
		}
		else
		{
			priceTxt.color = new Color(1,1,1);	
		}
	}
	
	/********
	 SetActiove POP
	 *******/
	
	public void SetActivePop()
	{
		TweenPosition twPos = popBg.GetComponent<TweenPosition>();
		
		
		twPos.enabled = true;
		twPos.PlayForward();
		
		
	}
	
	void SetInActivePop()
	{
		gameObject.SetActive(false);
	}
	
	public void OnCloseBtn()
	{
		TweenPosition twPos = popBg.GetComponent<TweenPosition>();
		
		
		twPos.enabled = true;
		twPos.PlayReverse();
		
		Invoke("SetInActivePop",0.2f);
		
		CCommon.isActiveShopPop = false;
	}
	
	public void OnBuyGold()
	{
		Debug.Log("On Gold Bless Btn");
		
		if(CCommon.curGem < price)
		{
			return;
		}
		
		CCommon.curGem -= price;
		
		int cnt=0;
		for(int i=0; i<200;i++)
		{
			if(CCommon.starCollect[0,i]>0)
			{
				cnt++;
			}
		
			if(CCommon.starCollect[1,i]>0)
			{
				cnt++;
			}
		
			if(CCommon.starCollect[2,i]>0)
			{
				cnt++;
			}
		
		}
		// Same payout as the standalone gold button: 10,000,000 plus 10,000,000 for every full ten
		// starred stage entries, so 9 entries still give 10,000,000.
		decimal gold = 10000000 + (cnt/10)*10000000;
		
		CCommon.curGold += gold;
		
		CCommon.Save();
	}
	
	
	public void OnIap_1_btn()
	{
		Debug.Log("OnIap_1_btn");
		
		
		CIAPManager.Purchase(enumIAP.gem30);
		
		// In the Windows editor, the purchase call is followed by a direct grant of 1000 gems.
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			CCommon.curGem += 1000;
		}
        
		
	}
	public void OnIap_2_btn()
	{
		Debug.Log("OnIap_2_btn");
		
		CIAPManager.Purchase(enumIAP.gem60);
	}
	public void OnIap_3_btn()
	{
		Debug.Log("OnIap_3_btn");
		
		CIAPManager.Purchase(enumIAP.gem140);
	}
	public void OnIap_4_btn()
	{
		Debug.Log("OnIap_4_btn");
		
		CIAPManager.Purchase(enumIAP.gem480);
	}
	public void OnIap_5_btn()
	{
		Debug.Log("OnIap_5_btn");
		
		CIAPManager.Purchase(enumIAP.gem900);
        
	}
	
	public void OnIap_6_btn()
	{
		Debug.Log("OnIap_6_btn");
        
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			Singleton<AdsManager>.Instance.appangAds.ShowContent();
		}
		else
		{
			Singleton<AdsManager>.Instance.tapjotAds.ShowContent();
		}
	}
}
