/*
 * Discount-offer popup that shows the rate, gem amount and store price for its offer index, starts
 * the matching purchase on buy, and closes with a reversed tween followed by a delayed destroy.
 */
using UnityEngine;

public class CDcEventPop : MonoBehaviour {
	public GameObject bg;
	public TweenPosition popWnd;
	public UILabel dcRateTxt;
	public UILabel gemQntyTxt;
	public UILabel dcPriceTxt;

	int dcType;
	/// <summary>
	/// Parallel arrays indexed by dcType 0 to 2; e.g. type 1 shows "40% D.C." and "X 2,700".
	/// </summary>
	int[] dcRate = new int[]{33, 40, 50};
	int[] gemQnty = new int[]{675, 2700, 6000};
	public UILabel title;

	// Use this for initialization
	void Start () {
		ActiveDCPop (dcType);
		title.text = CDataBase.getText (1);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape) == true) {
			OnCloseBtn ();
		}
	}
	public void SetType(int type){dcType = type;}
	void ActiveDCPop(int num){
		if (dcType == num) {
			dcRateTxt.text = dcRate [num] + "% D.C.";
			gemQntyTxt.text = "X "+gemQnty[num].ToString("#,##0");
			// The three offer prices sit at slots 6 to 8 of the shared price list, so type 1 reads
			// slot 7.
			string _price = CCommon.iapInfoPrice[num+6];
			SetPrice(_price);
		}
	}
	void SetPrice(string _txt){
		dcPriceTxt.text = _txt;
	}
	void ClosePop () {
		CCommon.isActiveDCEventPop = false;
		Destroy (this.gameObject);
		bg.SetActive(false);
	}
	public void OnCloseBtn(){
		popWnd.PlayReverse ();
		// The delay lets the reversed tween play before the object is destroyed and the shared
		// popup flag is cleared.
		Invoke ("ClosePop", 0.1f);
	}
	public void OnBuyBtn (){
		if (dcType == 0) {
			CIAPManager.Purchase(enumIAP.gem225dc);
		}
		if (dcType == 1) {
			CIAPManager.Purchase(enumIAP.gem900dc);
		}
		if (dcType == 2) {
			CIAPManager.Purchase (enumIAP.gem2000dc);
		}

		popWnd.PlayReverse ();
		Invoke ("ClosePop", 0.5f);
	}
}
