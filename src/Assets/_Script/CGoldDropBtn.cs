/*
 * Button that trades a fixed 30 gems for gold, checking twice a second whether the player can
 * afford it and refreshing the gold amount it would give.
 */
using UnityEngine;

public class CGoldDropBtn : MonoBehaviour {
	public UILabel priceTxt;
	int price;
	public UILabel goldTxt;
	decimal gold = 10000000;
	void Start () {
		price = 30;
		SetPrice(price);
		InvokeRepeating("UpdateUI",0,0.5f);
	}
	
	void Update () {
		
	}
	
	
	void UpdateUI()
	{
		SetPrice(price);
		
		SetGoldValue();
		goldTxt.text = gold.ToString("#,##0");
		
		
		
	}
	
	public void SetGoldValue()
	{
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
		// Gold grows by 10,000,000 for every full ten starred stage entries, counted over three
		// difficulties of 200 stages each; for example, 25 entries give 10,000,000 + 2 ×
		// 10,000,000 = 30,000,000.
		gold = 10000000 + (cnt/10)*10000000;
		
	}

	public void SetPrice(int _price)
	{
		priceTxt.text = "X"+_price;
		
		if(CCommon.curGem < _price)
		{
			priceTxt.color = new Color(0.8f,0,0);
			gameObject.GetComponent<UIButton>().isEnabled = false;
			
		}
		else
		{
			gameObject.GetComponent<UIButton>().isEnabled = true;
			priceTxt.color = new Color(1,1,1);	
		}
	}

	public void OnBtnMe()
	{
		Debug.Log("On Gold Bless Btn");
		
		if(CCommon.curGem < price)
		{
			return;
		}
		
		CCommon.curGem -= price;
		CItemManager.instance.BuyGold();
		CCommon.Save();
		SetPrice(price);
	}
}
