/*
 * One-time gem gift popup. Start sets kingsGift so the title screen will not spawn it again,
 * grants 10 gems when isFree is set or 60 otherwise, and saves. OnOkBtn reverses the slide tween
 * and destroys the popup 0.1 seconds later.
 */
using UnityEngine;

public class CStartFreeGem60 : MonoBehaviour {

    public GameObject bg;
    public TweenPosition popWnd;

    public UILabel txt;
    public UILabel gemQntyTxt;

	// Use this for initialization
	void Start () 
	{
        CCommon.kingsGift = true;

        if(CCommon.isFree)
        {
            CCommon.curGem += 10;
            this.SetGemQntyTxt(10);
        }
        else
        {
            CCommon.curGem += 60;
            this.SetGemQntyTxt(60);
        }

        CCommon.Save();

        txt.text = CDataBase.getText(124); //젬 챙겼나요 팝업텍스트
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    void ClosePop()
    {
        Destroy(this.gameObject);
        this.bg.SetActive(false);
    }

    void SetGemQntyTxt(int num)
    {
        gemQntyTxt.text = "X " + num.ToString();
    }

	public void OnOkBtn()
	{
        this.popWnd.PlayReverse();
        Invoke("ClosePop", 0.1f);
	}
}
