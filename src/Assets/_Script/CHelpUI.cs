/*
 * Help popup that fills its title, how-to-play, hero, skill and upgrade sections with localized
 * strings on Start, and destroys itself when closed by its button or by Escape.
 */
using UnityEngine;

public class CHelpUI : MonoBehaviour {
	public UILabel popTitleTxt;
	
	public UILabel howToPlayTitleTxt;
	public UILabel howToPlayTxt;
	
	public UILabel heroTitleTxt;
	public UILabel[] heroNameTxt = new UILabel[8];
	public UILabel[] heroInfoTxt = new UILabel[8];
	
	public UILabel skillTitleTxt;
	public UILabel[] skillNameTxt = new UILabel[3];
	public UILabel[] skillInfoTxt = new UILabel[3];

	public UILabel upgradeTitleTxt;
	public UILabel upgradeTxt;



	void Start () {
		
		
		popTitleTxt.text = CDataBase.getText(70);
		
		howToPlayTitleTxt.text = CDataBase.getText(71);
		howToPlayTxt.text = CDataBase.getText(75);
		
		heroTitleTxt.text = CDataBase.getText(72);
		for(int i=0; i<heroNameTxt.Length; i++)
		{
			// Hero i uses name text 62+i and description 76+i, so the eight heroes take indices
			// 62–69 and 76–83.
			heroNameTxt[i].text = CDataBase.getText(62+i);
			heroInfoTxt[i].text = CDataBase.getText(76+i);
		}
		
		skillTitleTxt.text = CDataBase.getText(74);
		
		for( int i=0; i<skillNameTxt.Length; i++)
		{
			skillNameTxt[i].text = CDataBase.getText(85+i);
			skillInfoTxt[i].text = CDataBase.getText(88+i);
		}
		
		upgradeTitleTxt.text = CDataBase.getText(73);
		upgradeTxt.text = CDataBase.getText(84);

	}
	

	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)&&CCommon.isActiveHelpPop)
		{
			OnCloseBtn();
		}
		
		
	}
	
	public void OnCloseBtn()
	{
		// Clears the shared open flag, which gates the Escape check in Update, before the popup is
		// destroyed.
		CCommon.isActiveHelpPop = false;
		Destroy(gameObject);
	}



}
