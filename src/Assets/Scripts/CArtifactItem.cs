/*
 * Drives one artifact row: it shows the icon, name, description, value, grade and gem price, and
 * upgrades the artifact when tapped. The upgrade price is 5 gems per current grade, with a minimum
 * of 5, so grade 3 costs 15. An upgrade spends gems, raises the artifact's level in CCommon,
 * recalculates and saves, then refreshes the row from CDataBase.
 */
using UnityEngine;

public class CArtifactItem : MonoBehaviour {
	public UILabel name;
	UI2DSprite icon;
	public UILabel detail;
	public UILabel value;
	
	public UILabel grade;
	public GameObject gem;
	public UILabel upPrice;

	int artifactIndex = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	string curvalue;
	int curGrade=0;
	int maxGrade=0;
	int upgradePrice=0;
	
	public int GetArtifactMaxLevel()
	{
		return maxGrade;
	}

	public void SetArtifactData(Sprite _icon,string _name,string _detail,string _value,int _curGrade,int _maxGrade, int _artifactIndex, int _price)
	{
		icon = transform.FindChild("Icon").GetComponent<UI2DSprite>();
		icon.sprite2D = _icon;

		artifactIndex = _artifactIndex;
		upgradePrice = 5;
		// Adds 5 for each grade above 1: grade 0 or 1 stays at 5, and grade 4 gives 20.
		for(int i=1; i<_curGrade; i++)
		{
			upgradePrice += 5;
		}

        if(_curGrade < _maxGrade
                && _curGrade != 0
                && CCommon.curGem >= upgradePrice)
		{
			// Raised whenever this row could be upgraded right now: not at max grade, not grade 0,
			// and enough gems. This class only ever sets it to true.
			CCommon.availableFlag[2] = true;
		}

		UpdateArtifactData(_name,_detail,_value,_curGrade,_maxGrade,upgradePrice);
	}

	public void UpdateArtifactData(string _name,string _detail,string _value,int _curGrade,int _maxGrade,int _price)
	{
		SetName(_name);
		SetDetail(_detail);
		SetValue(_value);
		SetGrade(_curGrade,_maxGrade); // order is import
		SetPrice(_price);
	}

	void SetName(string _name)
	{
		name.text = _name;
	}

	void SetDetail(string _txt)
	{
		detail.text = _txt;
	}

	void SetValue(string _value)
	{
		curvalue = _value;
		value.text = curvalue;
	}

	void SetGrade(int _curGrade ,int _maxGrade)
	{
		curGrade = _curGrade;
		maxGrade = _maxGrade;
		grade.text = curGrade + "/" + maxGrade;

		// Grade 0 is treated like max grade: the button is disabled and the price is hidden.
		if(_curGrade>=maxGrade || curGrade == 0)
		{
			SetEnableUpBtn(false);
			SetActivePrice(false);
		}
		else
		{
			SetEnableUpBtn(true);
			SetActivePrice(true);
		}
	}

	void SetActivePrice(bool _flag)
	{
		gem.SetActive(_flag);
		upPrice.gameObject.SetActive(_flag);
	}

	void SetPrice(int _price)
	{
		upgradePrice = _price;
		upPrice.text = upgradePrice.ToString("#,##0");
		if(CCommon.curGem >= upgradePrice)
			upPrice.color = new Color(1,1,1,1);
		else
			upPrice.color = new Color(1,0,0,1);
	}

	public void SetEnableUpBtn(bool _flag)
	{
		gameObject.GetComponent<UIButton>().isEnabled = _flag;
	}

	public void OnBtnMe()
	{
		Debug.Log("On Upgrade Artifact Btn");

		if(CCommon.curGem >= upgradePrice)
		{
			CCommon.curGem -= upgradePrice;

			CArtifact artifact = CCommon.GetArtifactByID(CDataBase.artifact[artifactIndex].id);
			
			artifact.level ++;

			CCommon.Calc();

			CCommon.Save();

			// With level 4 and a per-level value of 0.5, the label reads "+ 2.00" followed by the
			// unit.
			SetValue("+ "+ (artifact.level * CDataBase.artifact[artifactIndex].value).ToString("N2") + " " +CDataBase.artifact[artifactIndex].unit);
			SetGrade(artifact.level,CDataBase.artifact[artifactIndex].maxLevel);	
			upgradePrice = 5;
			for(int i=1; i<artifact.level; i++)
			{
				upgradePrice += 5;
			}
			SetPrice(upgradePrice);
			
		}
	}
}
