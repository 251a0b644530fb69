/*
 * Title screen controller. Start shows the logo and language button for the current language,
 * applies the saved sound setting, hides the credit tweens, prepares a hidden shop popup and may
 * spawn the free-gem gift. Update refreshes localized texts and login buttons every frame and
 * routes Escape through open popups before offering to quit on Android. Buttons switch ModeControl
 * to stage or dungeon mode, toggle sound and language with PlayerPrefs, open credits, help and
 * shop, and call Google Play for login, leaderboards and achievements. CCommon flags such as
 * isActiveHelpPop and isActiveShopPop are the state shared with the popups.
 */
using UnityEngine;
using UnionAssets.FLE;

public class CTitleUI : MonoBehaviour {

    public GameObject logoEn;
    public GameObject logoKo;
	public GameObject logoJp;
	public UILabel	touchToStartTxt;

    public GameObject creditObj;
    public GameObject creditBgObj;

    public GameObject OnStateBtn;
    public GameObject OffStateBtn;

    bool isCredit;

    public GameObject LogInBtn;
    public GameObject LogOutBtn;

    bool isLogIn;
	public GameObject shopPopPrefab;
	GameObject shopPop;


	public UIButton rankingBtn;
	public UIButton achieveBtn;

	public GameObject krBtn;
	public GameObject enBtn;
	public GameObject jpBtn;


	public UILabel	stageModeBtnTxt;
	public UILabel	dungeonModeBtnTxt;

    public GameObject dcEventPopPrefab;

    public GameObject startFreeGem60;

	// Use this for initialization
	void Start () 
	{


		CBGManager.instance.SetBG("Prefabs/Bg/bg_area_1");

		enBtn.SetActive(false);
		krBtn.SetActive(false);
		jpBtn.SetActive(false);

		logoEn.SetActive(false);
		logoKo.SetActive(false);
		logoJp.SetActive(false);

		if(CCommon.language == enumLanguage.korean)
		{
			logoKo.SetActive(true);
			krBtn.SetActive(true);
		}
		else if(CCommon.language == enumLanguage.japanese)
		{
			jpBtn.SetActive(true);
			logoJp.SetActive(true);
		}
		else
		{
			logoEn.SetActive(true);
			enBtn.SetActive(true);
		}





		if(CCommon.volume == 0)
        {
            OnStateBtn.SetActive(true);
            OffStateBtn.SetActive(false);
        }
        else
        {
            OnStateBtn.SetActive(false);
            OffStateBtn.SetActive(true);
        }

        TweenAlpha curTa = creditBgObj.GetComponent<TweenAlpha>();
        curTa.enabled = false;

        TweenPosition curTp = creditObj.GetComponent<TweenPosition>();
        curTp.enabled = false;


        //설정 저장사항
        int soundCheck = PlayerPrefs.GetInt("sound", 1);
        // The saved "sound" preference, defaulting to 1, is what finally sets CCommon.volume and
        // the toggle buttons.
        if(soundCheck == 1)
        {
            CCommon.volume = 1;
            OnStateBtn.SetActive(true);
            OffStateBtn.SetActive(false);

        }
        else
        {
            CCommon.volume = 0;
            OnStateBtn.SetActive(false);
            OffStateBtn.SetActive(true);
        }

        AudioListener.volume = CCommon.volume;

        
        //로근인 사항
        ChangeLogIn(true);


		// The shop popup is created once as a child of this screen and only toggled afterwards, so
		// Update's Escape handling can always reach its CShopPop.
		shopPop = Instantiate(shopPopPrefab) as GameObject;
		shopPop.transform.parent = this.gameObject.transform;
		shopPop.transform.localPosition = Vector3.zero;
		shopPop.transform.localScale = new Vector3( 1f, 1f, 1f );
		shopPop.SetActive(false);

        ActiveStartFreeGem60();
	}
	
	// Update is called once per frame
	void Update () 
	{

        UpdateLanguage();


        //로근인 사항
        if( CGameCenter.isOnline() )
        {
            // This is polled every frame, so the login buttons follow connection changes made by
            // OnLogInBtn and OnLogOutBtn.
            ChangeLogIn(true);
        }
        else
        {
            ChangeLogIn(false);
        }


		rankingBtn.isEnabled = true;
		achieveBtn.isEnabled = true;



		//도움말 떠있는 상태에서 뒤로가기키로는 밖으로 못나가게
		if(Input.GetKeyUp(KeyCode.Escape) && CCommon.isActiveHelpPop == false) {

			// Escape priority runs as follows: close the credits first, do nothing while the
			// daily-quest popup is open, then close the shop, and only with nothing open show the
			// Android quit dialog. An open help popup blocks all of it.
			if( isCredit )
			{
				OnCloseCredit();
			}
			else if(CCommon.isActiveDailyQuestPop == false)
			{
				if(CCommon.isActiveShopPop == true)
				{
					shopPop.GetComponent< CShopPop >().OnCloseBtn();
				}
				else
				{	
					if(Application.platform == RuntimePlatform.Android)
					{
						AndroidDialog d = AndroidDialog.Create("Quit?", CDataBase.getText (119) );
						d.addEventListener ("complete", OnDialogClose);
					}
				}

			}

		}
	}
	
	void UpdateLanguage()
	{
		logoEn.SetActive(false);
		logoKo.SetActive(false);
		logoJp.SetActive(false);

		if(CCommon.language == enumLanguage.korean)
		{
			logoKo.SetActive(true);
		}
		else if(CCommon.language == enumLanguage.japanese)
		{
			logoJp.SetActive(true);
		}
		else
		{
			logoEn.SetActive(true);
		}
		



		stageModeBtnTxt.text = CDataBase.getText(3);
		dungeonModeBtnTxt.text = CDataBase.getText(4);
		touchToStartTxt.text = CDataBase.getText(135);

	}

	void OnDialogClose (CEvent e){
		(e.dispatcher as AndroidDialog).removeEventListener ("complete", OnDialogClose);
		AndroidDialogResult result = (AndroidDialogResult) e.data;


		// The listener is removed first so each dialog's completion is handled once. YES saves
		// before quitting; NO just lets the dialog close.
		switch(result) {
		case AndroidDialogResult.YES:

			CCommon.Save();

			Application.Quit();

			
			break;
		case AndroidDialogResult.NO:
			break;
		}
	}





    void ChangeLogIn( bool _flag )
    {
        isLogIn = _flag;

        // On iPhone neither login button is shown; on other platforms exactly one of them is
        // shown, matching the flag.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LogInBtn.SetActive(false);
            LogOutBtn.SetActive(false);
        }else{
            LogInBtn.SetActive(!_flag);
            LogOutBtn.SetActive(_flag);
        }
    }
    
	void ActiveStartFreeGem60()
	{
        // kingsGift is set by the gift popup itself, so the gift appears only until it has been
        // granted once.
        if(CCommon.kingsGift) return;

        GameObject sf60 = Instantiate(startFreeGem60) as GameObject;
		GameObject go = GameObject.Find("UI Root/Camera");
	    sf60.transform.parent = go.transform;	
	    sf60.transform.localPosition = Vector3.zero;
	    sf60.transform.localScale = new Vector3( 1f, 1f, 1f );
	}

    void ActiveDcEventPopWnd(int type)
    {
        GameObject go = Instantiate(dcEventPopPrefab) as GameObject;
        // SetType is sent right after instantiation, before the object is parented under "UI
        // Root/Camera".
        go.SendMessage("SetType", type);
        GameObject tmp = GameObject.Find("UI Root/Camera");
        go.transform.parent = tmp.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = new Vector3( 1f, 1f, 1f );

        CCommon.isActiveDCEventPop = true;
    }

    public void PopupDCCheck()
    {
        // Today becomes an eight-digit year-month-day integer. One of three popup slots is picked
        // at random (Random.Range with ints never returns 3). Each slot shows at most once a day,
        // because its stored day is updated and saved before the popup opens.
        string todayText = System.DateTime.Now.ToString("yyyyMMdd");
        int today = System.Convert.ToInt32(todayText);
                
        int select = Random.Range(0,3);

        if(today != CCommon.popupDC[select])
        {
            CCommon.popupDC[select] = today;
            CCommon.Save();
            
            ActiveDcEventPopWnd(select);
        }
    }

	public void OnStageModeBtn() 
	{
		PopupDCCheck();

		GameObject go = GameObject.Find("ModeControl");
		if( go != null ) 
		{
			go.SendMessage("Set", "MiniMapMode");
		}
	}
	
	public void OnDungeonModeBtn()
	{
        PopupDCCheck();

		GameObject go = GameObject.Find("ModeControl");
		if( go != null ) 
		{
			go.SendMessage("Set", "DungeonLobbyMode");
		}
	}
	
	public void OnMoreGameBtn()
	{
        // Opens a page chosen by platform: Android, iPhone or any other.
        if(Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("http://www.gamehouse.example/applink/app_android.php?name=getmonster");
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("http://www.gamehouse.example/applink/app_ios.php?name=getmonster");
        }
        else
        {
            Application.OpenURL("http://www.gamehouse.example");
        }



	}
	
	public void OnHelpBtn()
	{
		Debug.Log("helpWnd");
						
		GameObject tmp = (GameObject)Instantiate(Resources.Load ("UI/Prefabs/HelpUI_Ko"));
	    tmp.transform.parent = this.gameObject.transform;
	    tmp.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	    tmp.transform.localScale = new Vector3( 1f, 1f, 1f );
	    // Setting isActiveHelpPop makes Update ignore Escape while help is open.
	    CCommon.isActiveHelpPop = true;
	}

	#region SoundSection

    public void setSndChangeState()
    {
        // Toggles volume between 0 and 1, applies it to AudioListener and saves it under "sound",
        // the key Start reads back.
        if(CCommon.volume == 0)
        {
            CCommon.volume = 1;
            OnStateBtn.SetActive(true);
            OffStateBtn.SetActive(false);
        }
        else
        {
            CCommon.volume = 0;
            OnStateBtn.SetActive(false);
            OffStateBtn.SetActive(true);
        }

        AudioListener.volume = CCommon.volume;

        PlayerPrefs.SetInt("sound", CCommon.volume);
        PlayerPrefs.Save();

    }


	public void SetLanguageState()
	{
		enBtn.SetActive(false);
		krBtn.SetActive(false);
		jpBtn.SetActive(false);





		// Cycles korean to english to japanese to korean, showing only the new language's button;
		// Update refreshes logos and texts on the next frame. Any other language value leaves all
		// three buttons hidden and the language unchanged.
		if(CCommon.language == enumLanguage.korean)
		{
			CCommon.language = enumLanguage.english;
			enBtn.SetActive(true);

		}
		else if(CCommon.language == enumLanguage.english)
		{
			CCommon.language = enumLanguage.japanese;
			jpBtn.SetActive(true);
		}
		else if(CCommon.language == enumLanguage.japanese)
		{
			CCommon.language = enumLanguage.korean;
			krBtn.SetActive(true);
		}





		// The language is saved under "language" as the enum's integer value.
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
	}
	
	#endregion

	#region CreditSection
    /// <summary>
    /// Start disables the credit tweens, so they are enabled here before playing forward.
    /// OnCloseCredit reverses them, and isCredit lets Escape close the credits.
    /// </summary>
    public void OnCreditBtn()
    {
        TweenAlpha curTa = creditBgObj.GetComponent<TweenAlpha>();
        curTa.enabled = true;
        curTa.PlayForward();

        TweenPosition curTp = creditObj.GetComponent<TweenPosition>();
        curTp.enabled = true;
        curTp.PlayForward();

        isCredit = true;
        Debug.Log ("OpenCredit :" + isCredit);
    }

    public void OnCloseCredit()
    {
        TweenAlpha curTa = creditBgObj.GetComponent<TweenAlpha>();
        curTa.PlayReverse();


        TweenPosition curTp = creditObj.GetComponent<TweenPosition>();
        curTp.PlayReverse();

        isCredit = false;
        Debug.Log ("CloseCredit :" + isCredit);
    }
	#endregion
	#region BackendSection
    public void OnLogOutBtn()
    {
        Debug.Log("On Log-Out Btn");			
		// Disconnects only when online, just as OnLogInBtn connects only when offline.
		if(CGameCenter.isOnline())
		{

			SA_Singleton< GooglePlayConnection >.instance.disconnect();
		}

    }

    public void OnLogInBtn()
    {
        Debug.Log("On Log-In Btn");
        if(!CGameCenter.isOnline())
        {
            SA_Singleton< GooglePlayConnection >.instance.connect();
        }
    }
	
	public void OnShopPopBtn()
	{
		Debug.Log("On Shop Pop Btn");
		shopPop.SetActive( true );
		// SetActivePop runs after the object is activated. isActiveShopPop lets Update route
		// Escape to the shop's close.
		shopPop.GetComponent<CShopPop>().SetActivePop();
		CCommon.isActiveShopPop = true;
	}
	
	public void OnRankBtn()
	{
		Debug.Log("On Rank Btn");
		// Requests a connection when offline, then immediately asks CGameCenter to show its view;
		// OnAchieveBtn does the same.
		if(!CGameCenter.isOnline())
		{
			SA_Singleton< GooglePlayConnection >.instance.connect();
		}
		CGameCenter.ShowLeaderboard();

	}
	
	public void OnAchieveBtn()
	{
        Debug.Log("On Achieve Btn");
        if(!CGameCenter.isOnline())
		{
			SA_Singleton< GooglePlayConnection >.instance.connect();
		}
        CGameCenter.ShowAchievement();
	}
	#endregion
}
