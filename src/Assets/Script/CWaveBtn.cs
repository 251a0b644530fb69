/*
 * Stage-select button. ChangeLockWave locks or unlocks it and picks its normal sprite from the
 * current difficulty. SetStar shows earned stars, and OnWaveBtn starts the stage outside dungeon
 * mode.
 */
using UnityEngine;

public class CWaveBtn : MonoBehaviour {

	public GameObject waveNum;
	
	public UISprite[] star = new UISprite[ 3 ];

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ChangeLockWave(bool flag)
	{
		string name = string.Empty;
		waveNum.SetActive(!flag);
		gameObject.GetComponent< UIButton >().isEnabled = !flag;

		if(CCommon.difficulty == enumDifficulty.easy)
        {
			gameObject.GetComponent< UIButton >().normalSprite = "stageBtn_normal";
		}
        
		if(CCommon.difficulty == enumDifficulty.normal)
        {
			gameObject.GetComponent< UIButton >().normalSprite = "stageBtn_hero";
		}
        
		if(CCommon.difficulty == enumDifficulty.hard)
        {
			gameObject.GetComponent< UIButton >().normalSprite = "stageBtn_myth";
		}
		
        if(CCommon.difficulty == enumDifficulty.challenge)
        {
			gameObject.GetComponent< UIButton >().normalSprite = "stageBtn_time";
		}
	}
	
	public void SetStageNum(int num)
	{
		waveNum.GetComponent< UILabel >().text = num.ToString();
	}
	
	public void SetStar(int _num)
	{

		// All three stars are cleared first so a lower count replaces a higher one. For example, 2
		// lights stars 0 and 1 and leaves star 2 as "star_bg", and any count above 3 lights all
		// three.
		for(int i = 0; i < 3; i++)
		{
			star[i].spriteName = "star_bg";
		}
			
		if(_num >= 1)
		{
			star[0].spriteName = "star";
		}
		
		if(_num >= 2)
		{	
			star[1].spriteName = "star";
		}
		
			
		if(_num >= 3)
		{
			star[2].spriteName = "star";
		}

		
	}
	
	public void OnWaveBtn()
	{

		int result = 1;

		// The stage number comes from the object's name "stageBtn_N" for N from 1 to 120; any
		// other name falls back to stage 1.
		for(int i=0; i<120; i++){

			if( this.gameObject.name == "stageBtn_" + (i + 1) ){
				result = i + 1;
			}
		}

		CCommon.curStage = result;

		CCommon.isDungeonMode = false;

		Debug.Log ("On wave Btn : " + CCommon.curStage);
		CADManager.mode = enumBannerMode.none;

		GameObject go = GameObject.Find("ModeControl");
		if( go != null ) 
		{
			go.SendMessage("Set", "GameMode");
		}
	}
}
