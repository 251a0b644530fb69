/*
 * Drives one skill button. Start picks the localized name from skillType. UpdateData takes the
 * skill's level, damage, remaining and full cooldown and upgrade price, then enables or disables
 * the skill and its upgrade button and refreshes the labels and cooldown gauge. Skill state is
 * shared through CCommon.skill, indexed by the enum value minus one, so skill enum values must
 * start at 1. OnBtnMe casts the skill through CGameMode, and OnUpgradeBtn spends gold and saves.
 */
using UnityEngine;

public class CSkillBtn : MonoBehaviour
{
	
	public enumSkillType skillType;
	public UILabel name;
	public UILabel dmg;
	public UILabel coolTime;
	

	//툴팁
	public UIButton upBtn;
	public UILabel btnName;
	public UILabel price;
	public UILabel level;
	decimal upgradePrice;

	public UISlider coolTimeGauge;
	
	decimal value;

	
	// Use this for initialization
	void Start ()
	{
		if(skillType == enumSkillType.ST_METEOR)//메테오
		{
			name.text = CDataBase.getText( 85 );
		}
		
		if(skillType == enumSkillType.ST_ICEFIELD)//얼음장판
		{
			name.text = CDataBase.getText( 86 );
		}
		
		if(skillType == enumSkillType.ST_TORNADO)//토네이도
		{
			name.text = CDataBase.getText( 87 );
		}
	}
	
	public void SetData( int lv, decimal dmg, float cool, decimal price)
	{
		
	}

	public void UpdateData (int lv, decimal dmg, float cool, float coolMax, decimal price) 
	{

		// availableFlag[3] goes false when gold is short, but goes true only when the price is
		// affordable and the skill is still below its max level.
		if(CCommon.curGold < price)
		{
			SetEnableUpBtn( false );
			CCommon.availableFlag[3] = false;
		}
		else
		{
			if(CCommon.skill[(int)skillType-1].level < CCommon.skill[(int)skillType-1].maxLevel)
			{
				CCommon.availableFlag[3] = true;
			}
			SetEnableUpBtn( true );
		}

		// A level-0 skill is locked; an owned skill stays disabled until its remaining cooldown
		// reaches zero.
		if(lv == 0)
		{
			SetEnableSkill( false );
			btnName.text = CDataBase.getText( 34 );
		}
		else
		{
			if(cool > 0)
			{
				SetEnableSkill( false );
			}
			else
			{
				SetEnableSkill( true );
			}
			btnName.text = CDataBase.getText( 33 );
		}


		if(CCommon.skill[(int)skillType-1].level >= CCommon.skill[(int)skillType-1].maxLevel)
		{
			upBtn.gameObject.SetActive (false);
		}
	

		// The gauge fills as the cooldown drains: cool 3 of coolMax 12 gives 0.75. coolMax must be
		// nonzero.
		UpdateCoolTimeGauge(1- cool / coolMax);

		upgradePrice = price;
		
		value = dmg;

		SetLevelTxt( lv );

		SetDmgTxt( dmg );
		
		SetCoolTxt( cool );

		SetPrice( price );

	}


	void SetLevelTxt (int _lv)
	{		
		if(_lv==0)
		{
			level.text = string.Empty;
		}else
		{
			level.text = "LV." + _lv;
		}
	}
	
	void SetDmgTxt (decimal _dmg)
	{
		dmg.text = _dmg.ToString("#,##0") ;
	}

	void SetCoolTxt (float _cool)
	{
		int tmp;
		// The cast binds before the division, so 125.7 seconds becomes 125, which gives minutes 2
		// and seconds 5, shown as "02:05".
		tmp = (int)_cool/60;
		coolTime.text = tmp.ToString("D2") + ":";
		tmp = (int)_cool%60;
		coolTime.text += tmp.ToString("D2");
	}
	
	void SetPrice( decimal _price)
	{
		price.text = _price.ToString("#,##0");
	}

	public void SetEnableSkill ( bool _flag )
	{
		gameObject.GetComponent< UIButton >().isEnabled = _flag;

		if(_flag)
		{
			dmg.color = new Color(1f, 1f, 1f); //하얀색 
			coolTime.color = new Color(1f, 1f, 1f); //하얀색 

		}
		else
		{
			dmg.color =new Color(0.7f, 0.7f, 0.7f);
			coolTime.color = new Color(0.7f, 0.7f, 0.7f);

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
		CGameMode.instance.UseSkill( skillType );
	}



	
	public void OnUpgradeBtn()
	{
		// The cost comes from CCommon.skill levelCost, not from the price last passed to
		// UpdateData. CCommon.Calc runs after the level rises, so derived values follow the new
		// level before saving.
		if( CCommon.curGold  >= CCommon.skill[(int)skillType-1].levelCost )
		{
			CCommon.curGold  -= CCommon.skill[(int)skillType-1].levelCost;
			CCommon.skill[(int)skillType-1].level++;
			CCommon.Calc();
			
			
			if(skillType == enumSkillType.ST_METEOR)
			{
				Debug.Log ("UP METEOR");
			}
			
			if(skillType == enumSkillType.ST_ICEFIELD)
			{
				Debug.Log ("UP ICEFIELD");
			}
			
			if(skillType == enumSkillType.ST_TORNADO)
			{
				Debug.Log ("UP TORNADO");
			}

			CCommon.Save();
			
		}
		
		
	}

}
