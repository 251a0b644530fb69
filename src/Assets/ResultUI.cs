/*
 * Builds the end-of-run screen once in Start. It picks the dungeon or stage result panels, fills
 * the labels from CDataBase text ids, counts the play, submits dungeon scores and shows a random
 * tip. A one-second resultTime lock, counted down in Update, makes the share, home and retry
 * buttons ignore presses right after the screen opens. Sharing grants one gem at most once per 180
 * minutes, tracked by a tick timestamp kept in CCommon and in PlayerPrefs under sharetime. Home
 * and retry switch modes by messaging the ModeControl object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultUI : MonoBehaviour {
	public GameObject mainPanel;
	public UILabel clearWaveTxt;
	public UILabel clearWave;
	public UILabel maxWave;
	public UILabel maxWaveTxt;
	public UILabel tipTxt;
	
	public GameObject defeat;
	public GameObject congratulation;
	
	public GameObject result;
	
	float resultTime;
	
	bool shareTicket;
	public GameObject shareTipObj;
	public UILabel shareTip;
	
	public UILabel homeBtnTxt;
	public UILabel retryBtnTxt;
	
	// Use this for initialization
	void Start () {
		if( CCommon.isFree == true ){
            // When CCommon.isFree is set, the main panel is shifted 320 units along x.
            mainPanel.transform.localPosition = new Vector2( 320, 0 );
        }
        else{
            mainPanel.transform.localPosition = new Vector2( 0, 0 );
        }
		
		homeBtnTxt.text = CDataBase.getText( 120 );
		retryBtnTxt.text = CDataBase.getText( 45 );
		
        CCommon.playCnt++;
		resultTime = 1;
        
        if( CCommon.isDungeonMode == true ){
            result.SetActive( true );
            congratulation.SetActive( false );
            defeat.SetActive( false );
            
            // The best dungeon score is raised before the labels are filled, so a new record shows
            // the same number in both.
            if( CCommon.dungeonScore > CCommon.maxDungeonScore ) {
                CCommon.maxDungeonScore = CCommon.dungeonScore;
            }
            
            clearWaveTxt.text = CDataBase.getText( 8 );
            maxWaveTxt.text = CDataBase.getText( 121 );
            
            clearWave.text = CCommon.dungeonScore.ToString();
            maxWave.text = CCommon.maxDungeonScore.ToString();
            
            CGameCenter.SummitScore( CCommon.dungeonScore );
        }
        else{
    		result.SetActive( false );
            
            maxWaveTxt.text = CDataBase.getText( 52 );
            // Stage 120 counts as a full clear: both labels are fixed to 120 and the
            // congratulation art replaces the defeat art.
            if( CCommon.curStage == 120 ){
        		congratulation.SetActive( true );
        		defeat.SetActive( false );
                
                clearWaveTxt.text = CDataBase.getText( 122 );
                clearWave.text = "120";
    	        maxWave.text = "120";
            }
            else{
        		congratulation.SetActive( false );
				defeat.SetActive( true );
        		
                clearWaveTxt.text = CDataBase.getText( 51 );
    	        clearWave.text = "" + CCommon.curStage;
    	        // The best stage is kept per difficulty, indexed by the enum's integer value.
    	        maxWave.text = "" + CCommon.maxStage[(int)CCommon.difficulty];				
            }
        }
		
		tipTxt.text = GetTipsText();
        if( CCommon.language == enumLanguage.korean ){
            SetStringShareTip( "지금 공유하면 티켓을 \n하나 얻을 수 있습니다." );
        }
        else{
            SetStringShareTip( "Share now! you can get 1 ticket." );
        }
		
		CheckShareTicket();
	}
	
	void CheckShareTicket(){
		// DateTime ticks are 100 nanoseconds each, so dividing by 10000, then 1000, then 60 gives
		// whole minutes; 180 minutes is three hours.
		long timeGap = (System.DateTime.Now.Ticks - CCommon.lastShareTicketTime) / 10000 / 1000 / 60;
		if( timeGap < 180 ){
			SetActiveShareTip( false );
			shareTicket = false;
		}
		else {
			SetActiveShareTip( true );
			shareTicket = true;
		}
	}
	
	public void SetActiveShareTip( bool _flag ){
		shareTipObj.SetActive( _flag );
	}
	public void SetStringShareTip( string _txt ){
		shareTip.text = _txt;
	}
	
	// Update is called once per frame
	void Update () {
		if( resultTime > 0 ){
			resultTime -= Time.smoothDeltaTime;
		}
		
		// Escape, which also reports the Android back button, acts as the home button and is held
		// by the same lock.
		if( Input.GetKeyUp(KeyCode.Escape) ){
			OnHomBtn();
		}
	}
	
	public void OnShareBtn(){
		if( resultTime > 0 ){
			return;
		}
		
		Debug.Log( "Result Share" );

        if( Application.systemLanguage == SystemLanguage.Korean ){
            UM_ShareUtility.ShareMedia("잡아라! 몬스터를 즐겨보세요.", Mathf.Floor(CCommon.curStage) + "웨이브까지 도달하였습니다! 더 높은 웨이브에 도전해 보세요. #잡아라몬스터 http://share.example/applink/getmonster.html");
        }
        else{
            UM_ShareUtility.ShareMedia("Fun with Get! Monster", "Your wave is " + Mathf.Floor(CCommon.curStage) + ". Try higher waves. #GetMonster http://share.example/applink/getmonster.html");
        }
		
		// The share always goes out; only the gem depends on the cooldown, and the timestamp is
		// reset even when no gem was given, which restarts the 180 minutes.
		if( shareTicket == true ){
			CCommon.curGem += 1;
			CCommon.Save();
		}
		
		CCommon.lastShareTicketTime = System.DateTime.Now.Ticks;
		
		PlayerPrefs.SetString( "sharetime", CCommon.lastShareTicketTime.ToString() );
		PlayerPrefs.Save();
		
		// Checking again right after the timestamp is saved hides the share tip, since the gap is
		// now zero.
		CheckShareTicket();
	}
	
	public void OnHomBtn(){
		if( resultTime > 0 ){
			return;
		}
        
        GameObject modeControl = GameObject.Find( "ModeControl" );
        if( modeControl != null ){
            if( CCommon.isDungeonMode == true ){
                modeControl.SendMessage( "Set", "DungeonLobbyMode" );
            }
            else {
                modeControl.SendMessage("Set", "MiniMapMode");
            }			
		}
		
        CADManager.instance.ShowCount(3);
	}
	
	public void OnTryAgainBtn(){
		if( resultTime > 0 ){
			return;
		}
		
		GameObject modeControl = GameObject.Find( "ModeControl" );
		if( modeControl != null ){
			modeControl.SendMessage( "Set", "GameMode" );
		}
		
		CADManager.instance.ShowCount(3);
	}
	
	string GetTipsText(){
		List<string> textList = new List<string>();
        
        textList.Add(CDataBase.getText(56));
        textList.Add(CDataBase.getText(57));
        textList.Add(CDataBase.getText(58));
        textList.Add(CDataBase.getText(59));
        textList.Add(CDataBase.getText(60));
        textList.Add(CDataBase.getText(61));
        
		// Integer Random.Range excludes the count, so each of the six tips has equal odds.
		return textList[ UnityEngine.Random.Range(0, textList.Count) ];
	}
}
