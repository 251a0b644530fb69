/*
 * Drives one unit-spawn button. SetData binds the icon and unit index once. UpdateData applies the
 * artifact price discount, enables the upgrade button by gold and the spawn button by level, meat
 * and cooldown, then refreshes the labels. Update redraws the cooldown gauge each frame from
 * CCommon.unitList. OnBtnMe starts the cooldown and spawns the unit through CGameMode, and
 * OnUpgradeBtn buys a level at the last discounted price. Both handlers clear a one-shot help flag
 * and tell the game UI to hide its hint.
 */
using UnityEngine;

public class CUnitBtn : MonoBehaviour {

	public UILabel level;
	public UILabel needMeat;
    UI2DSprite heroImg;

    public GameObject dmgIcon;
    public GameObject healIcon;

	public UILabel dmg;
	public UILabel def;
	
	public UIButton upBtn;
	public UILabel btnName;
	public UILabel price;

	int unitIndex;

	decimal upgradePrice;

	public UISlider coolTimeGauge;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{

		// unitIndex stays 0 until SetData runs, and coolTimeMax must be nonzero while a cooldown
		// is running.
		if(CCommon.unitList[unitIndex].coolTime > 0 )
		{
			UpdateCoolTimeGauge( 1- CCommon.unitList[unitIndex].coolTime / CCommon.unitList[unitIndex].coolTimeMax );
		}
		else{
			UpdateCoolTimeGauge( 1 );
		}

	}
	
	public void SetData( Sprite icon, int lv, int food, decimal dmg, decimal def, decimal price, int _unitIndex ) 
	{
        heroImg = transform.FindChild("unitInfo/Icon").GetComponent< UI2DSprite >();
        heroImg.sprite2D = icon;
		unitIndex = _unitIndex;
		UpdateData( lv, food, dmg, def, price );


        // Unit index 4 shows the heal icon instead of the damage icon.
        if(unitIndex == 4)
        {
            healIcon.SetActive(true);
            dmgIcon.SetActive(false);
        }
        else
        {
            healIcon.SetActive(false);
            dmgIcon.SetActive(true);
        }
	}
	
	
	public void UpdateData ( int lv, int food, decimal dmg, decimal def, decimal price ) 
	{
		decimal discount;
		
		// An artifact "price" value of 20 gives a discount of 0.8, so a price of 1000 becomes 800;
		// that discounted figure is both shown and charged.
		discount = 1m - (decimal)CCommon.GetArtifactValue("price") / 100m;
		price *= discount;
        
        
        if( CCommon.curGold < price)
        {
            SetEnableUpBtn (false);
		}
        else
		{
			// availableFlag[0] is only set here, never cleared.
			CCommon.availableFlag[0] = true;
            SetEnableUpBtn (true);
        }
        
		if(lv == 0)
		{ 
			SetEnableUnit( false );
			needMeat.color = new Color(0.7f, 0.7f, 0.7f);
			btnName.text = CDataBase.getText( 34 );
		}
		else
		{ 
			if(CCommon.curMeat < food)
			{ 
				SetEnableUnit( false );
			}
			else
			{
				if(CCommon.unitList[unitIndex].coolTime > 0 )
				{
					SetEnableUnit( false );
				}
				else
				{
					SetEnableUnit( true );
				}
			}
			btnName.text = CDataBase.getText( 33 );
		}

		upgradePrice = price;
		
		SetLevelTxt( lv );
		SetNeedMeatTxt( food );
		SetDmgTxt( dmg );
		SetDefTxt( def );
		SetPrice( price );

	}
	
	
	void SetLevelTxt (int _lv)
	{
		level.text = "LV." + _lv;
	}
	
	void SetNeedMeatTxt (int _num)
	{	
		needMeat.text = "X " + _num;
	}
	
	void SetDmgTxt (decimal _dmg)
	{
		dmg.text = _dmg.ToString("#,##0") ;
	}
	
	void SetDefTxt (decimal _def)
	{
		def.text = _def.ToString("#,##0") ;
	}
	
	void SetPrice( decimal _price)
	{
		price.text = _price.ToString("#,##0");
	}
	
	public void SetEnableUnit ( bool _flag )
	{
		gameObject.GetComponent< UIButton >().isEnabled = _flag;

		if(_flag)
		{
			needMeat.color = new Color(1f, 1f, 1f); //하얀색 
			level.color = new Color(1f, 1f, 1f); //하얀색 
			dmg.color = new Color(1f, 1f, 1f); //하얀색 
			def.color = new Color(1f, 1f, 1f); //하얀색 
		}
		else
		{
			needMeat.color = new Color(1f, 0.4f, 0.4f);
			level.color = new Color(0.7f, 0.7f, 0.7f);
			dmg.color = new Color(0.7f, 0.7f, 0.7f);
			def.color = new Color(0.7f, 0.7f, 0.7f);
		}
		
	}
	
	public void SetEnableUpBtn( bool _flag )
	{
		upBtn.isEnabled = _flag;

		if(_flag)
		{
			price.color = new Color(0f, 0f, 0f, 1f);
		}
		else
		{
			price.color = new Color(1f, 0f, 0f, 1f);
		}
	}

	public void UpdateCoolTimeGauge( float _value )
	{
		coolTimeGauge.value = _value;
	}
	public void OnBtnMe() 
	{
		if(CCommon.unitList[unitIndex].coolTime > 0 )
		{
			return;
		}
		// Each spawn resets the cooldown to 1.5 seconds minus the artifact "cooltime" value (0.3
		// gives 1.2) before the unit is created.
		CCommon.unitList[unitIndex].coolTimeMax = 1.5f;
		CCommon.unitList[unitIndex].coolTimeMax  -= CCommon.GetArtifactValue("cooltime");
		CCommon.unitList[unitIndex].coolTime = CCommon.unitList[unitIndex].coolTimeMax;
		CGameMode.instance.CreatePlayer( unitIndex );
				
		if(CCommon.helpFlag[0] == 1)
        {
            CCommon.helpFlag[0] = 0;
            CCommon.Save();

            GameObject go = GameObject.Find("GameUI(Clone)");
            if( go ) 
		    {
			    go.SendMessage("ShowHideHelpCreateUnit");
		    }
        }

	}
	
	public void OnUpgradeBtn()
	{
		// Charges upgradePrice from the latest UpdateData call, so UpdateData must have run for
		// the amount to match what is shown.
		if( CCommon.curGold  >= upgradePrice)
		{
			CCommon.curGold -= upgradePrice;
			
			CCommon.unitList[unitIndex].level++;
			
			CCommon.unitList[unitIndex].Setting();
			
			CCommon.Save();

			CCommon.IncDailyQuest(5);
		}

        
        // This runs whether or not the purchase succeeded.
        if(CCommon.helpFlag[1] == 1)
        {
            CCommon.helpFlag[1] = 0;
            CCommon.Save();

            GameObject go = GameObject.Find("GameUI(Clone)");
            if( go ) 
		    {
			    go.SendMessage("ShowHideUpgCreateUnit");
		    }
        }

	}
}
