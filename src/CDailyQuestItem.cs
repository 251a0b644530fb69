/*
 * Drives one daily quest row, showing mission text, a progress gauge, a reward icon and amount,
 * and one of three button states. A caller sets the index, reward and text, then reports progress
 * through UpdateGauege, which turns the row claimable once the goal is met. Claiming credits the
 * shared gem or gold total, marks the quest slot and saves.
 */
using UnityEngine;

public class CDailyQuestItem : MonoBehaviour {
	public UILabel missionDetail;
	public UIButton getRewardBtn;
	public GameObject progressBar;
	public UILabel progressTxt;
	public GameObject getReward;
	public UILabel rewardValueTxt;
	public GameObject DoneTxt;
	public GameObject gemSpr;
	public GameObject goldSpr;

	private GetRewardBtnState rewardBtnState;
	public RewardType rewardType;
	public int rewardValue;

	private int idx;

	// Use this for initialization
	void Start () {
		// Start resets the row to Yet and reads rewardType and rewardValue, so those must be set
		// before the first frame for the icon and amount to match.
		ChangeGetRewardBtnState(GetRewardBtnState.Yet);
		gemSpr.SetActive (false);
		goldSpr.SetActive (false);
		if (rewardType == RewardType.gem) {
			gemSpr.SetActive(true);
		}
		if (rewardType == RewardType.gold) {
			goldSpr.SetActive(true);
		}
		SetRewardValueText ();
	}
	
	// Update is called once per frame
	void Update () {
	}
	void SetRewardValueText (){
		// Adds thousands separators, e.g. 12500 shows as "12,500".
		rewardValueTxt.text = rewardValue.ToString ("#,##0");
	}
	void SetEnableGetRewardBtn(bool _flag){
		getRewardBtn.isEnabled = _flag;
	}
	public void SetIdx(int _idx){idx = _idx;}
	/// <summary>
	/// Hides all three panels first so only the one for the new state is visible; the claim button
	/// is enabled only in Get.
	/// </summary>
	public void ChangeGetRewardBtnState(GetRewardBtnState _state){
		rewardBtnState = _state;
		progressBar.SetActive (false);
		getReward.SetActive (false);
		DoneTxt.SetActive (false);
		if (rewardBtnState == GetRewardBtnState.Yet) { 
			SetEnableGetRewardBtn(false);
			progressBar.SetActive(true);			
		}
		if (rewardBtnState == GetRewardBtnState.Get) {
			SetEnableGetRewardBtn(true);
			getReward.SetActive(true);
		}
		if (rewardBtnState == GetRewardBtnState.Done) {
			SetEnableGetRewardBtn(false);
			DoneTxt.SetActive(true);
		}
	}
	public void SetRewardType(RewardType _type){
		rewardType = _type;
	}
	public void SetRewardValue(int _value){
		rewardValue = _value;
	}
	public void SetMissionDetail(string _txt){
		missionDetail.text = _txt;
	}
	public void UpdateGauege (int _cur, int _max){
		// Fill is the current-to-goal ratio, e.g. 3 of 5 gives 0.6 and the text "3/5".
		progressBar.GetComponent<UISlider>().value = ((float)_cur/(float)_max);
		progressTxt.text = _cur+"/"+_max;
		// Only a Yet row is promoted, so a Done row stays done if progress is reported again.
		if (rewardBtnState == GetRewardBtnState.Yet && _cur >= _max){
			ChangeGetRewardBtnState(GetRewardBtnState.Get);
		}
	}
	public void OnGetRewardBtn(){
		if (rewardType == RewardType.gem) {
			CCommon.curGem += rewardValue;
		}
		if (rewardType == RewardType.gold) {
			CCommon.curGold += (decimal)rewardValue;
		}
		// -1 marks this quest index as claimed in the shared array; this row's own state is not
		// changed here.
		CCommon.dailyQuestCur [idx] = -1;
		CCommon.Save ();
	}
}
