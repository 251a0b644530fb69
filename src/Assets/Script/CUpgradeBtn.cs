using UnityEngine;

/// <summary>
/// Upgrade button that shows a level and a price. It is enabled only when gold covers the price and
/// the max level has not been reached.
/// </summary>
public class CUpgradeBtn : MonoBehaviour {
	
	#region UI variable

	public UILabel level;	
	public UILabel price;

	decimal upgradePrice;
	
	bool isMaxLv;
	
	public UILabel upgradeValue;
	
	#endregion
	
	//버튼 내에 증감값 텍스트를 설정
	public void SetValueTxt( string _txt )
	{
		upgradeValue.text = _txt;
	}
	
	//최대레벨 인가?
	public void CheckMaxLv()
	{
		isMaxLv = true;
		
		if(isMaxLv) {
			DisplayMaxLv( ); }
	}
	
	//최대레벨 텍스트 표시 
	void DisplayMaxLv()
	{
		price.color = new Color(1, 0, 0, 1);
		price.text = "LV.MAX";
	}
	
	public void SetData (  int lv, decimal price ) 
	{
		UpdateData ( lv, price );
	}
	
	//버튼 갱신
	public void UpdateData ( int lv, decimal price ) 
	{
		upgradePrice = price;
		
		if (isMaxLv ) {
			SetEnableBtn (false); 
		} else {
			// Gold equal to the price counts as enough.
			if( CCommon.curGold < upgradePrice ) {
				SetEnableBtn (false);
			} else {
				SetEnableBtn (true);
			}
		}
		
		SetLevelTxt( lv );
		SetPrice( price );
		
	}
	
	//레벨 텍스트 설정
	void SetLevelTxt (int _lv)
	{
		level.text = "LV." + _lv;
	}
	
	void SetPrice( decimal _price)
	{	
		price.text = _price.ToString("#,##0") ;
	}
	
	//버튼 활성화 또는 비활성화
	public void SetEnableBtn( bool _flag )
	{
		gameObject.GetComponent< UIButton >().isEnabled = _flag;

		if(_flag)
		{
			level.color = new Color(1f, 1f, 1f);						//하얀색 
			price.color = new Color(1f, 1f, 1f); 
		}
		else
		{
			level.color = new Color(0.7f, 0.7f, 0.7f);				//어두운색
			// When disabled, the level is greyed and the price turns light red.
			price.color = new Color(1f, 0.4f, 0.4f);
			
		} /// End if else

	}
	

	void Start () {

	} /// End Start



	void Update () {

	} /// End Update



} /// End class
