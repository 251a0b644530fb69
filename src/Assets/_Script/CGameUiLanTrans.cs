/*
 * Fills the in-game labels with localized strings once at startup: five tab toggles, the reward
 * and pause popup texts with their resume, retry and exit buttons, and five upgrade buttons, each
 * read from CDataBase.getText by a fixed index. Nothing is refreshed after Start, so new text only
 * appears when the object is created again.
 */
using UnityEngine;

public class CGameUiLanTrans : MonoBehaviour {
	public UILabel upgradeSpeedBtnTxt;
	public UILabel upgradeMaxBtnTxt;
	public UILabel upgradeGainBtnTxt;
	public UILabel upgradeBaseBtnTxt;
	public UILabel upgradeBowTowerBtnTxt;

	public UILabel rewardTxt;
	public UILabel pausedTxt;
	public UILabel resusumBtnTxt;
	public UILabel retryBtnTxt;
	public UILabel exitBtnTxt;

	public UILabel[] toggleHeroBtnTxt = new UILabel[2]; 
	public UILabel[] toggleSkillBtnTxt = new UILabel[2]; 
 	public UILabel[] toggleUpgradeBtnTxt = new UILabel[2]; 
	public UILabel[] toggleArtifactBtnTxt = new UILabel[2]; 
 	public UILabel[] toggleShopBtnTxt = new UILabel[2]; 

	public Font jpFont;
	public Font defaultFont;

	void Start () {
		// Each tab label exists twice, so both slots of every two-element array must be assigned,
		// or this loop throws on the empty one.
		for(int i=0; i<2;i++)
		{
			toggleHeroBtnTxt[i].text = CDataBase.getText(28);
			
			toggleSkillBtnTxt[i].text = CDataBase.getText(29);
			
			toggleUpgradeBtnTxt[i].text = CDataBase.getText(30);
			
			toggleArtifactBtnTxt[i].text = CDataBase.getText(31);
			
			toggleShopBtnTxt[i].text = CDataBase.getText(32);
		}
		
		
		rewardTxt.text = CDataBase.getText(43);
		pausedTxt.text = CDataBase.getText(47);
		resusumBtnTxt.text = CDataBase.getText(46);
		retryBtnTxt.text = CDataBase.getText(45);
		exitBtnTxt.text = CDataBase.getText(44);
		
		upgradeSpeedBtnTxt.text = CDataBase.getText(35);
		upgradeMaxBtnTxt.text = CDataBase.getText(36);
		upgradeGainBtnTxt.text = CDataBase.getText(37);
		upgradeBaseBtnTxt.text = CDataBase.getText(38);
		upgradeBowTowerBtnTxt.text = CDataBase.getText(39);

		


	}

	void Update () {
	
	}
}
