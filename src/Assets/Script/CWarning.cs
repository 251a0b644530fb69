/*
 * Opening warning screen. It shows a localized text and loads the saved intro flag. After three
 * seconds, or on touch, it moves to the intro on first launch or to the title otherwise, records
 * that the intro was seen and shows an ad.
 */
using UnityEngine;

public class CWarning : MonoBehaviour {
	 
	CUiManager uiManager;
	
	public UILabel warningTxt;
	string txt;
	float warningTime = 3.0f;
	
	// Use this for initialization
	void Start () 
	{	
		uiManager = GameObject.Find( "UI Root" ).GetComponent<CUiManager>();
		
		txt = CDataBase.getText(2);

		SetWarningTxt( txt );

		int savedViewIntro = PlayerPrefs.GetInt("isViewIntro", 0);
		if(savedViewIntro == 1)
		{
			CCommon.isViewIntro = 1;
		}else{
			CCommon.isViewIntro = 0;
		}
        
        Debug.Log("isViewIntro : " + savedViewIntro);
	}

	void Update ()
	{
		if(warningTime < 0)
		{
			OnTouchScreen();
		}		

		// Counts down with smoothed frame time; OnTouchScreen fires once the value drops below
		// zero.
		warningTime -= Time.smoothDeltaTime;
	}
	
	
	public void OnTouchScreen()
	{


		if(CCommon.isViewIntro == 0)
		{
			uiManager.SetUI( UiMode.UM_INTRO );
			CCommon.isViewIntro = 1;

			
			PlayerPrefs.SetInt("isViewIntro", CCommon.isViewIntro);
			PlayerPrefs.Save();
		}else
		{
			uiManager.SetUI( UiMode.UM_TITLE );
		}


		//광고 팝업 불러오기
		CADManager.instance.Show();

	}
	
	void SetWarningTxt( string _txt)
	{
		warningTxt.text = _txt;
	}
}
