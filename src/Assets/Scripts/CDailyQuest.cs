/*
 * Runs the six-mission daily quest popup. Every frame, Update refreshes the mission texts and
 * reward-button states from CCommon.dailyQuestCur and dailyQuestMax, closes the popup on Escape,
 * and resets progress when the local date changes. The popup slides in with its TweenPosition and
 * is hidden 0.3 s after sliding back, while CCommon.isActiveDailyQuestPop tracks whether it is
 * open. The opening button is disabled once six rewards have been collected.
 */
using UnityEngine;

public class CDailyQuest : MonoBehaviour {
    public UIButton dailyQuestBtn;
    public GameObject popPanel;
    public GameObject BackBtnPanel;   // 팝업창 외부에서 닫히지 않게 막아놓을 버튼

    public GameObject popWnd;
    /// <summary>
    /// Counts reward collections only inside this component; it is not stored in CCommon and goes
    /// back to 0 on a new day.
    /// </summary>
    int completeMissionCnt = 0;
    
    /// <summary>
    /// Indexed 0–5 in the same order as CCommon.dailyQuestCur/Max and text ids 91–96.
    /// </summary>
    public CDailyQuestItem[] MissionItem = new CDailyQuestItem[6];
    string[] detailTxt = new string[6];
	// Use this for initialization
	void Start () {
        InActivePopPanel();
        
        TweenPosition rootTween = popWnd.GetComponent<TweenPosition>();
        rootTween.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        ActiveDailyQuestBtn();

        for(int i=0;i<6;++i)
        {
            SetMissionTxt();    // multiLanguage 수정시 수시로 변경을 하기 위함

            MissionItem[i].SetIdx(i);

            // A value of -1 shows Done, progress equal to the max shows Get, and anything else
            // shows Yet with a gauge, such as 4 of 10.
            if(CCommon.dailyQuestCur[i] == -1)
            {   // btn Done
                MissionItem[i].ChangeGetRewardBtnState(GetRewardBtnState.Done);
            }
            else if(CCommon.dailyQuestCur[i] == CCommon.dailyQuestMax[i])
            {   // btn Get
                MissionItem[i].ChangeGetRewardBtnState(GetRewardBtnState.Get);
            }
            else
            {   // btn yet
                MissionItem[i].ChangeGetRewardBtnState(GetRewardBtnState.Yet);
                MissionItem[i].UpdateGauege(CCommon.dailyQuestCur[i], CCommon.dailyQuestMax[i]);
            }
        }

        // back 버튼 조절
        if (Input.GetKeyUp (KeyCode.Escape) == true && CCommon.isActiveDailyQuestPop == true)
        {
            OnClosePopBtn();
        }

        // The local date as an eight-digit year-month-day number, so any change of calendar day
        // compares unequal.
        int today = System.Convert.ToInt32(System.DateTime.Now.ToString("yyyyMMdd"));

        // 일일미션 날짜 비교
        if(CCommon.dailyQuestDate != today)
        {
            CCommon.dailyQuestDate = today;
            completeMissionCnt = 0;

            for(int i = 0; i < CCommon.dailyQuestCur.Length; i++)
            {
                // This also clears the -1 Done markers, so every mission starts again from zero.
                CCommon.dailyQuestCur[i] = 0;
            }
        }
	}

    void SetMissionTxt()
    {
        detailTxt[0] = CDataBase.getText(91);      // 몬스터를 10마리 처치하세요
        detailTxt[1] = CDataBase.getText(92);   // 보스를 1마리 처치하세요
        detailTxt[2] = CDataBase.getText(93);      // 새로운 영토를 1곳 탐색해 보세요
        detailTxt[3] = CDataBase.getText(94);  // 영토로 이동하는 스킬을 3번 사용하세요
        detailTxt[4] = CDataBase.getText(95);    // 보물상자를 3개 획득하세요.
        detailTxt[5] = CDataBase.getText(96);      // 결정을 10개 획득하세요.

        for(int i=0; i<6; i++)
        {
            MissionItem[i].SetMissionDetail(detailTxt[i]);
        }
    }

    void InActivePopPanel()
    {
        popPanel.SetActive(false);
        BackBtnPanel.SetActive(false);
    }

    void ActiveDailyQuestBtn()
    {
        bool btnFlag = true;
        if(completeMissionCnt >= 6)
        {
            btnFlag = false;
        }

        dailyQuestBtn.isEnabled = btnFlag;
    }

    public void OnDailyQuestBtn()
    {
        Debug.Log("On DailyQuest Btn");
        popPanel.SetActive(true);
        BackBtnPanel.SetActive(true);

        TweenPosition popWndTween = popWnd.GetComponent<TweenPosition>();
        popWndTween.enabled = true;
        popWndTween.PlayForward();

        CCommon.isActiveDailyQuestPop = true;
    }

    public void OnClosePopBtn()
    {
        TweenPosition popWndTween = popWnd.GetComponent<TweenPosition>();
        popWndTween.PlayReverse();
        BackBtnPanel.SetActive(false);
        // The delay lets the reverse slide play before the panel turns off; the back-button panel
        // is hidden immediately.
        Invoke("InActivePopPanel", 0.3f);

        CCommon.isActiveDailyQuestPop = false;
    }

    public void GetRewardBtn()
    {
        completeMissionCnt++;
    }
}
