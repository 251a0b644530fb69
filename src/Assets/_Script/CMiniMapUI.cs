/*
 * Stage-select screen. It maps 120 stage buttons found by path under the scroll view and refreshes
 * their lock state and stars every second for the current difficulty. It also hosts the difficulty
 * popup, the reward chest, a shop popup, and leaderboard, achievement and offer buttons.
 * Difficulty buttons write CCommon.difficulty and redraw at once, while the infinity and back
 * buttons hand control to the ModeControl object by message. Escape closes the difficulty popup
 * first, then the shop popup, and otherwise goes back; it is ignored while the daily quest or
 * event popup is open.
 */
using UnityEngine;

public class CMiniMapUI : MonoBehaviour
{
	public GameObject popBg;
	public UIToggle[] difficultModeBtn;
	
	public UILabel[] difficultModeBtnTxt = new UILabel[5];
	
	public GameObject[] chest = new GameObject[1];
	public GameObject chestAni;
	
	public GameObject rewardPopGem;
	public GameObject rewardPopCoin;
	public UILabel rewardPopTxt;

	public GameObject shopPopPrefab;
	GameObject shopPop;
	
	public UIButton achieveBtn;
	bool isActiveStagePop;
	
	CWaveBtn[] stageBtn = new CWaveBtn[120];
	void Start ()
	{
		
		difficultModeBtnTxt[0].text = CDataBase.getText(12);
		difficultModeBtnTxt[1].text = CDataBase.getText(13);
		difficultModeBtnTxt[2].text = CDataBase.getText(14);
		difficultModeBtnTxt[3].text = CDataBase.getText(123);
		difficultModeBtnTxt[4].text = CDataBase.getText(4);

		
		for(int i=0; i<stageBtn.Length; i++)
		{
			// Buttons must be named stageBtn_1 to stageBtn_120 at this path; a missing one returns
			// null here and Start throws.
			stageBtn[i] = transform.FindChild("Anchor/Panel/ScrollArea/Scroll View/stageBtnSet/stageBtn_"+(i+1)).GetComponent<CWaveBtn>() ;
			Debug.Log("Anchor/Panel/ScrollAreaScroll View/stageBtnSet/stageBtn_"+(i+1));
		}
	
		TweenPosition twPos = popBg.GetComponent<TweenPosition>();
		twPos.enabled = false;
		SetInActivePop();
		
		chestAni.SetActive(false);
		for(int i=0; i<chest.Length;i++)
		{
			chest[i].SetActive(false);
		}
		// The chest appears only after three or more plays; OnChestBtn resets the counter to zero.
		if(CCommon.playCnt>=3)
		{
			SetActiveChest(0);
		}
		
		
		// The shop popup is created once, parented here at unit scale, and kept hidden until
		// OnShopPopBtn activates it.
		shopPop = (GameObject) Instantiate(shopPopPrefab);
		shopPop.transform.parent = gameObject.transform;
		shopPop.transform.localPosition = Vector3.zero;
		shopPop.transform.localScale = new Vector3(1,1,1);
		shopPop.SetActive(false);
		
		
		
		
		InvokeRepeating("UpdateStageBtn",0,1.0f);

	}
	
	void UpdateStageBtn()
	{
	
		for(int i=0; i<stageBtn.Length; i++)
		{
			
			stageBtn[i].SetStageNum(i+1);
			
			// Stage i+1 is locked when it is beyond the highest stage reached on this difficulty;
			// with a maxStage of 5, buttons 6 to 120 are locked and show no stars.
			if(CCommon.maxStage[(int)CCommon.difficulty] < (i+1))
			{
				stageBtn[i].ChangeLockWave(true);
				stageBtn[i].SetStar(0);
			}
			else
			{
				stageBtn[i].ChangeLockWave(false);
				stageBtn[i].SetStar(CCommon.starCollect[(int)CCommon.difficulty,i]);
				
			}
		}
	}
	
	void Update ()
	{
		if(CGameCenter.isOnline())
		{
			achieveBtn.isEnabled = true;
		}
		else
		{
			achieveBtn.isEnabled = false;
		}
		
		if(Input.GetKeyUp(KeyCode.Escape)&&!CCommon.isActiveDailyQuestPop&&!CCommon.isActiveDCEventPop)
		{
			if(isActiveStagePop)
			{
				OnModePopBtn();
			}
			else if(CCommon.isActiveShopPop)
			{
				shopPop.GetComponent<CShopPop>().OnCloseBtn();
			}
			else
			{
				OnBackBtn();
			}
			
		}
			
	}
	
	void SetActivePop()
	{
		int dif = (int)CCommon.difficulty;
		for(int i=0; i< difficultModeBtn.Length; i++)
		{
			// Works as a radio group: only the toggle whose index equals the difficulty enum value
			// ends up on.
			difficultModeBtn[i].value = false;
			if(dif == i)
			{
				difficultModeBtn[i].value = true;
			}
			
		}
		
		CADManager.mode = enumBannerMode.stage_select;
		
		
	}
	
	void SetInActivePop()
	{
		CADManager.mode = enumBannerMode.none;
	}
	
	void SetInActiveChestAni()
	{
		chestAni.SetActive(false);
	}
	
	void SetActiveChest(int _chestNum)
	{
		for(int i=0; i< chest.Length; i++)
		{
			chest[i].SetActive(false);
		}
		chest[_chestNum].SetActive(true);
	}
	
	public void SetReward(string _reward, decimal qnt)
	{
		Debug.Log("reward Setting");
		// A reward name other than gem or gold leaves both icons as they were and only updates the
		// amount.
		if(_reward == "gem")
		{
			rewardPopCoin.SetActive(false);
			rewardPopGem.SetActive(true);
			
		}
		if(_reward == "gold")
		{
			rewardPopCoin.SetActive(true);
			rewardPopGem.SetActive(false);
		}
		rewardPopTxt.text = qnt.ToString("#,##0");
	}
	
	
	/*********
	POP
	*********/
	public void OnBackBtn()
	{
		
		GameObject modeControl = GameObject.Find("ModeControl");
		
		if(modeControl != null)
		{
			modeControl.SendMessage("Set","TitleMode");
		}
	}
	
	public void OnModePopBtn()
	{		
		
		TweenPosition bg = popBg.GetComponent<TweenPosition>();
		
		// Closing plays the tween backwards and resets the banner mode after 0.2 s; opening sets
		// the toggles and banner mode before sliding the popup in.
		if(isActiveStagePop)
		{
			bg.enabled = true;
			bg.PlayReverse();
			Invoke("SetInActivePop",0.2f);
			isActiveStagePop = false;
		}
		
		else
		{
			SetActivePop();
			
			bg.enabled = true;
			bg.PlayForward();
			
			Debug.Log(this.gameObject.name);
			
			isActiveStagePop = true;
		}

	}
	
	
	/******
	SELECT STAGE
	*******/
	public void OnDifficultyEasyBtn()
	{
		CCommon.difficulty = enumDifficulty.easy;

		UpdateStageBtn();
	
	}
	
	public void OnDifficultyHardBtn()
	{
		CCommon.difficulty = enumDifficulty.normal;

		UpdateStageBtn();
	
	}
	
	
	public void OnDifficultyHellBtn()
	{
		CCommon.difficulty = enumDifficulty.hard;

		UpdateStageBtn();
	}
	
	public void OnDifficultyChallengeBtn()
	{
		CCommon.difficulty = enumDifficulty.challenge;

		UpdateStageBtn();
		
		Debug.Log("Challenge Mode");
	}
	
	public void OnDifficultyInfinityBtn()
	{
		

		GameObject modeControl = GameObject.Find("ModeControl");
		
		if(modeControl != null)
		{
			modeControl.SendMessage("Set","DungeonLobbyMode");
		}
		
	}


	public void OnRankBtn()
	{
		Debug.Log("On Rank Btn");
        CGameCenter.ShowLeaderboard();
	}
	
	public void OnAchieveBtn()
	{
		Debug.Log("On Achieve Btn");
        CGameCenter.ShowAchievement();
	}
	
	
	public void OnChestBtn()
	{
		Debug.Log("On Chest Btn");
		
		CCommon.playCnt = 0;
		
		// Random.Range with int bounds excludes the upper bound, so chestType is 0 to 9 and only 0
		// (one chance in ten) gives gems.
		int chestType = Random.Range(0,10);
		
		if(chestType<1) // 1/10
		{
			// Gems are maxStage/10 + 1; for example, a maxStage of 40 gives 5.
			SetReward("gem",CCommon.maxStage[(int)CCommon.difficulty]/10+1);
			CCommon.curGem += CCommon.maxStage[(int)CCommon.difficulty]/10+1;
		}
		else // 9/10
		{
			// Gold is (4 × curStage + 4) × (1 + 0.1 × gold upgrade level), then multiplied by 60;
			// for curStage 10 and level 3 that is 44 × 1.3 × 60 = 3,432.
			decimal gold = (4 * CCommon.curStage + 4) * (1.0m+CCommon.upgrade[(int)enumUpgrade.goldGet].level*0.1m);

			SetReward("gold",gold*60);
			CCommon.curGold += gold*60;
		}
		
		
		
		
		CCommon.Save();
		
		Vector2 chestPos = new Vector2(0,0);

		for(int i=0; i<chest.Length; i++)
		{
			// The animation is placed at whichever chest the pointer is over; if none matches, it
			// plays at the origin.
			if(UICamera.hoveredObject == chest[i])
			{
				chestPos = chest[i].transform.localPosition;
			}
			
			chest[i].SetActive(false);
		}
		

		
		
		chestAni.transform.localPosition = chestPos;
		chestAni.SetActive(true);
		
		Invoke("SetInActiveChestAni",4.2f);
		
		
	}
	
	public void OnShopPopBtn()
	{
		Debug.Log("On Shop Pop Btn");
		
		
		shopPop.SetActive(true);
		shopPop.GetComponent<CShopPop>().SetActivePop();
		CCommon.isActiveShopPop = true;
	}
	
	public void OnChargeBtn()
	{
		Debug.Log("OnChargeBtn");
	
		// A Korean system language uses appangAds; any other language uses tapjotAds.
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			Singleton<AdsManager>.Instance.appangAds.ShowContent();
		}
		else
		{
			Singleton<AdsManager>.Instance.tapjotAds.ShowContent();
		}
	}
	
}
