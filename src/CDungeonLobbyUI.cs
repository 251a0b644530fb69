/*
 * Dungeon lobby screen that localizes its labels and fills one of two 25-row leaderboards,
 * all-time or weekly, from the game-center score service. It also shows the player's own rank and
 * routes buttons to the leaderboard, achievements, shop popup or mode changes. Loading is
 * asynchronous: GetScores subscribes a callback and sets a busy flag, and the callback
 * unsubscribes, clears the flag and either fills the current tab or reloads if the tab changed
 * meanwhile. The tab buttons only change lbTimeSpan and request a load.
 */
using UnityEngine;

public class CDungeonLobbyUI : MonoBehaviour {
	public GameObject gridAll;
	public GameObject gridWeek;
	public UILabel myRankTxt;
	public UILabel myWaveTxt;
	public UILabel myScoreTxt;
	bool getScoreFlag;
	public GameObject shopPopPrefab;
	GameObject shopPop;
	public UIButton rankingBtn;
	public UIButton achieveBtn;
	/// <summary>
	/// Fixed at 25 rows per board, matching the 25 scores requested and the children named
	/// rankingItem_1 to rankingItem_25.
	/// </summary>
	CRankingItem[] allRankItem = new CRankingItem[25];
	CRankingItem[] weekRankItem = new CRankingItem[25];
	GameObject[] allRankObj = new GameObject[25];
	GameObject[] weekRankObj = new GameObject[25];

	/// <summary>
	/// Weekly is the board Start loads first.
	/// </summary>
	enumGameCenterLeaderboardTimeSpan lbTimeSpan = enumGameCenterLeaderboardTimeSpan.week;
	enumGameCenterLeaderboardTimeSpan loadingTimeSpan;

	public UILabel leaderbordTitleTxt;
	public UILabel myRecordTitleTxt;
	public UILabel rankCategoryTxt;
	public UILabel scoreCategoryTxt;
	public UILabel gameStartBtnTxt;
	public UILabel[] alltimeBtnTxt = new UILabel[2];
	public UILabel[] weeklyBtnTxt = new UILabel[2];

	// Use this for initialization
	void Start () {
		leaderbordTitleTxt.text = CDataBase.getText (5);
		myRecordTitleTxt.text = CDataBase.getText (6);
		rankCategoryTxt.text = CDataBase.getText (7);
		scoreCategoryTxt.text = CDataBase.getText (8);
		gameStartBtnTxt.text = CDataBase.getText (11);
		for (int i = 0; i < 2; i++) {
			alltimeBtnTxt[i].text = CDataBase.getText (10);
			weeklyBtnTxt[i].text = CDataBase.getText (9);
		}
		for (int i = 0; i < 25; i++) {
			allRankObj [i] = gridAll.transform.FindChild("rankingItem_"+(i+1)).gameObject;
			weekRankObj [i] = gridWeek.transform.FindChild("rankingItem_"+(i+1)).gameObject;
			// Rows start hidden; only those that receive a score are shown later.
			allRankObj [i].SetActive (false);
			weekRankObj [i].SetActive (false);
		}
		GetScores ();
		// The shop popup is created once under this object and stays inactive until OnShopPopBtn
		// shows it.
		shopPop = Instantiate(shopPopPrefab) as GameObject;
		shopPop.transform.parent = this.gameObject.transform;
		shopPop.transform.localPosition = Vector3.zero;
		shopPop.transform.localScale = new Vector3(1, 1, 1);
		shopPop.SetActive (false);
		Debug.Log ("Dungeon Lobby Start");
	}

	void GetScores(){
		// Only one request is in flight at a time; a tab press during a load returns here, and the
		// callback notices the changed span.
		if (getScoreFlag == true) {return;}
		// Records which span this request is for, so a result arriving after a tab switch is not
		// drawn into the wrong board.
		loadingTimeSpan = lbTimeSpan;
		CGameCenter.UpdateScoresDisaplay += UpdateScoresDisaplay;
		CGameCenter.GetScores (25, lbTimeSpan, enumGameCenterLeaderboardCollectionType.global);
		getScoreFlag = true;
	}

	void UpdateScoresDisaplay(){
		CGameCenter.UpdateScoresDisaplay -= UpdateScoresDisaplay;
		getScoreFlag = false;
		if (loadingTimeSpan != lbTimeSpan) {GetScores (); return;}	// the tab changed while loading: load its own span
		for (int i = 0; i < 25; i++) {
			// Ranks are fetched 1-based, so row i shows rank i + 1.
			CGameCenterScore _score = CGameCenter.GetScore (i + 1);
			// A missing score hides that row on the current tab's board, e.g. 7 entries leave rows
			// 8 to 25 hidden.
			if (_score == null ){
				if (lbTimeSpan == enumGameCenterLeaderboardTimeSpan.allTime) {
					allRankObj [i].SetActive (false);
				} else {
					weekRankObj [i].SetActive (false);
				}
				continue;
			}
			string _playerName = CGameCenter.GetPlayerNameByID (_score.playerId);
			if (lbTimeSpan == enumGameCenterLeaderboardTimeSpan.allTime) {
				allRankObj [i].SetActive (true);
				allRankItem [i] = gridAll.transform.FindChild ("rankingItem_" + (i + 1)).GetComponent<CRankingItem> ();
				allRankItem [i].UpdateRankItem (i + 1, _playerName, _score.score);
			} else {
				weekRankObj [i].SetActive (true);
				weekRankItem [i] = gridWeek.transform.FindChild ("rankingItem_" + (i + 1)).GetComponent<CRankingItem> ();
				weekRankItem [i].UpdateRankItem (i + 1, _playerName, _score.score);
			}
		}

		CGameCenterScore _myScore = CGameCenter.GetMyScore ();
		if (_myScore != null) {
			// The same score value fills both the wave and the score labels.
			SetMyRank (_myScore.rank, (int)_myScore.score, (decimal)_myScore.score);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Ranking and achievement buttons work only while the service reports online.
		if (CGameCenter.isOnline () == true) {
			rankingBtn.isEnabled = true;
			achieveBtn.isEnabled = true;
		} else {
			rankingBtn.isEnabled = false;
			achieveBtn.isEnabled = false;
		}
		// Escape is left alone while the daily quest or discount popup is open; otherwise it
		// closes the shop popup if that is open, or leaves the lobby.
		if (Input.GetKeyUp(KeyCode.Escape) == true && CCommon.isActiveDailyQuestPop == false && CCommon.isActiveDCEventPop == false) {
			if (CCommon.isActiveShopPop == true){
					shopPop.GetComponent<CShopPop>().OnCloseBtn();
			}else{
				OnBackBtn();
			}
		}

	}

	void SetMyRank(int _rank, int _wave, decimal _score){
		myRankTxt.text = _rank.ToString();
		myWaveTxt.text = _wave.ToString();
		myScoreTxt.text = _score.ToString("#,##0");
	}

	public void OnAllTimeRankTabBtn(){
		lbTimeSpan = enumGameCenterLeaderboardTimeSpan.allTime;
		GetScores ();
		Debug.Log ("On All Time Btn");
	}
	public void OnWeeklyRankTabBtn(){
		lbTimeSpan = enumGameCenterLeaderboardTimeSpan.week;
		GetScores ();
		Debug.Log ("On Weekly Btn");
	}
	public void OnBackBtn(){
		GameObject _modeControl = GameObject.Find ("ModeControl");
		if(_modeControl != null){
			// The mode name reaches ModeControl through SendMessage; nothing happens if that
			// object is absent.
			_modeControl.SendMessage("Set", "MiniMapMode");
		}
	}
	public void OnGameStartBtn(){
		// Each dungeon run starts at stage 1 with the dungeon flag set before switching to game
		// mode.
		CCommon.curStage = 1;
		CCommon.isDungeonMode = true;
		GameObject _modeControl = GameObject.Find ("ModeControl");
		if(_modeControl != null){
			_modeControl.SendMessage("Set", "GameMode");
		}
	}
	public void OnRankBtn(){
		Debug.Log ("On Rank Btn");
		CGameCenter.ShowLeaderboard ();
	}
	public void OnAchieveBtn(){
		Debug.Log ("On Achieve Btn");
		CGameCenter.ShowAchievement ();
	}
	public void OnShopPopBtn(){
		Debug.Log ("On Shop Pop Btn");
		shopPop.SetActive (true);
		shopPop.GetComponent<CShopPop> ().SetActivePop ();
		// With this flag set, Escape closes the shop instead of leaving the lobby.
		CCommon.isActiveShopPop = true;
	}

}
