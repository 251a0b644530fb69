/*
 * Plays the opening cutscene on a fixed timeline that Start schedules entirely through Invoke and
 * InvokeRepeating. The servant slides in and two lines of dialogue play, then the servant leaves.
 * The hero group slides in for five more lines, then walks off while the screen fades to black and
 * the title screen is shown. Movers run about sixty times a second, moving 20 units per tick until
 * they are clamped at a target x. Dialogue is driven by IncreaseSayCnt, which picks the bubble and
 * position for the next line, and ClearSay, which hides it.
 */
using UnityEngine;

public class CIntro : MonoBehaviour {
	CUiManager uiManager;
	int sayCnt;
	
	public GameObject sayBg;
	public UILabel sayTxt;
	
	public GameObject servant;
	public GameObject heroGroup;
	GameObject[] heroes = new GameObject[7];
	
	string[] text = new string[7];
	
	public UnityEngine.Animator[] ani = new UnityEngine.Animator[8];
	
	public UISprite fadeSpr;
	
	void Start () {
		
		// A missing sound preference counts as on; any stored value other than 1 mutes all audio.
		int vol = PlayerPrefs.GetInt("sound",1);
	
		if(vol == 1)
		{
			CCommon.volume = 1;
		}
		else 
		{
			CCommon.volume = 0;
		}
		AudioListener.volume = CCommon.volume;
	
	
		uiManager = GameObject.Find("UI Root").GetComponent<CUiManager>();
		
		fadeSpr.color = new Color(0,0,0,0);
		
		// The seven children are looked up by name under heroGroup; a renamed child makes
		// FindChild return null and this line throws.
		heroes[0] = heroGroup.transform.FindChild("son").gameObject;
		heroes[1] = heroGroup.transform.FindChild("mama").gameObject;
		heroes[2] = heroGroup.transform.FindChild("kid").gameObject;
		heroes[3] = heroGroup.transform.FindChild("baby").gameObject;
		heroes[4] = heroGroup.transform.FindChild("sister").gameObject;
		heroes[5] = heroGroup.transform.FindChild("grandma").gameObject;
		heroes[6] = heroGroup.transform.FindChild("papa").gameObject;
		
		
		SetText();
		
		
		sayCnt = 0;
		sayTxt.text = string.Empty;
		sayTxt.gameObject.SetActive(false);
		sayBg.SetActive(false);
		
		// The timeline calls IncreaseSayCnt exactly seven times (at 3.5, 8, 15, 19, 22, 26 and 29
		// s), matching the seven entries of text; an eighth call would index past the array in
		// SetSay.
		InvokeRepeating("UpdateInServant",2.5f, 0.01666f);
		Invoke("StopAni",3.3f);
		Invoke("IncreaseSayCnt",3.5f);
		Invoke("ClearSay",6.5f);
		
		Invoke("IncreaseSayCnt",8f);
		Invoke("ClearSay",11f);
		
		Invoke("PlayAni",11.9f);
		Invoke("CancelUpdateInServant",11.9f);
		InvokeRepeating("UpdateOutServant",12f,0.01666f);
		
		
		
		InvokeRepeating("UpdateAppearHero",14f,0.01666f);
		Invoke("StopAni",15f);
		Invoke("IncreaseSayCnt",15f);
		Invoke("ClearSay",17.5f);
		Invoke("IncreaseSayCnt",19f);
		Invoke("ClearSay",21.5f);
		Invoke("IncreaseSayCnt",22f);
		Invoke("ClearSay",25.5f);
		Invoke("IncreaseSayCnt",26f);
		Invoke("ClearSay",28.5f);
		Invoke("IncreaseSayCnt",29f);
		Invoke("ClearSay",31.5f);
		
		Invoke("CancelUpdateAppearHero",31f);
		InvokeRepeating("UpdateOutHero",31f,0.01666f);
		InvokeRepeating("Fadeout",31f,0.01666f);
		
		Invoke("OnSkipBtn",33f);
		
		
		
	}
	

	void Update () {
	
	}
	
	void SetSay()
	{
		sayTxt.gameObject.SetActive(true);
		// sayCnt is 1-based after IncreaseSayCnt, so line n shows text[n-1]; resetting the
		// TypewriterEffect makes each line type out from its first character.
		sayTxt.text = text[sayCnt-1];
		Debug.Log(sayTxt);
		sayTxt.gameObject.GetComponent<TypewriterEffect>().ResetToBeginning();
	}
	
	void SetText()
	{
		text[0] = CDataBase.getText(126);
		text[1] = CDataBase.getText(127);
		text[2] = CDataBase.getText(128);
		text[3] = CDataBase.getText(129);
		text[4] = CDataBase.getText(130);
		text[5] = CDataBase.getText(131);
		text[6] = CDataBase.getText(132);
		
		if(CCommon.language == enumLanguage.korean)
		{
			// Korean and Japanese lines type out more slowly (20 and 24 characters per second)
			// than other languages at 35.
			sayTxt.gameObject.GetComponent<TypewriterEffect>().charsPerSecond = 20;
		}
		else if(CCommon.language == enumLanguage.japanese)
		{
			sayTxt.gameObject.GetComponent<TypewriterEffect>().charsPerSecond = 24;
		}
		else
		{
			sayTxt.gameObject.GetComponent<TypewriterEffect>().charsPerSecond = 35;
		}
		
		
	}
	
	void IncreaseSayCnt()
	{
		sayCnt++;
		
		if(sayCnt == 1)
		{
			sayBg.GetComponent<UISprite>().spriteName = "servantSay";
			sayBg.GetComponent<UISprite>().width = 600; 
			sayBg.transform.localPosition = new Vector2(-140,15);
			
			sayTxt.gameObject.transform.localPosition = new Vector2(-90, 190);
		}
		if(sayCnt == 2)
		{
			sayBg.GetComponent<UISprite>().width = 700; 
			sayBg.GetComponent<UISprite>().spriteName = "kingSay";
			sayBg.transform.localPosition = new Vector2(-464,15);
			
			sayTxt.gameObject.transform.localPosition = new Vector2(-414, 190);
		}
		
		if(sayCnt == 3)
		{
			sayBg.GetComponent<UISprite>().width = 700; 
			sayBg.GetComponent<UISprite>().spriteName = "kingSay";
			sayBg.transform.localPosition = new Vector2(-464,15);
			
			sayTxt.gameObject.transform.localPosition = new Vector2(-414, 190);
		}
		if(sayCnt == 4)
		{
			sayBg.GetComponent<UISprite>().spriteName = "servantSay";
			sayBg.GetComponent<UISprite>().width = 600; 
			sayBg.transform.localPosition = new Vector2(-440,15);
			
			sayTxt.gameObject.transform.localPosition = new Vector2(-390, 190);
		}
		
		if(sayCnt == 5)
		{
			sayBg.GetComponent<UISprite>().width = 700; 
			sayBg.GetComponent<UISprite>().spriteName = "kingSay";
			sayBg.transform.localPosition = new Vector2(-464,15);
			
			sayTxt.gameObject.transform.localPosition = new Vector2(-414, 190);
		}
		
		if(sayCnt == 6)
		{
			sayBg.GetComponent<UISprite>().spriteName = "heroSay";
			sayBg.GetComponent<UISprite>().width = 600; 
			sayBg.transform.localPosition = new Vector2(-340,15);
			
			sayTxt.gameObject.transform.localPosition = new Vector2(-290, 190);
		}
		if(sayCnt == 7)
		{
			sayBg.GetComponent<UISprite>().spriteName = "kingSay";
			sayBg.GetComponent<UISprite>().width = 700; 
			sayBg.transform.localPosition = new Vector2(-464,15);
			
			sayTxt.gameObject.transform.localPosition = new Vector2(-414, 190);
		}
		
		sayBg.SetActive(true);
		
		
		SetSay();
		
		
	}
	
	void ClearSay()
	{
		sayBg.SetActive(false);
		sayTxt.text = string.Empty;
		sayTxt.gameObject.SetActive(false);
	}
	
	void UpdateInServant()
	{
		servant.transform.localScale = new Vector3(1,1,1);
		Vector3 curPos = servant.transform.localPosition;
		// Moves left 20 units per tick until x reaches 480, then snaps to 480; starting from 1000,
		// for example, this takes 26 ticks, about 0.43 s.
		if(curPos.x>480)
		{
			curPos.x -=20;
		}
		else
		{
			curPos.x = 480;
		}
		servant.transform.localPosition = curPos;
		
	}

	void CancelUpdateInServant()
	{
		CancelInvoke("UpdateInServant");
	}
	
	void UpdateOutServant()
	{
		servant.transform.localScale = new Vector3(-1,1,1);
		Vector3 curPos = servant.transform.localPosition;
		if(curPos.x<1000)
		{
			curPos.x +=20;
		}
		else
		{
			curPos.x = 1000;
		}
		servant.transform.localPosition = curPos;
		
	}
	
	void UpdateAppearHero()
	{
		Vector3 curPos = heroGroup.transform.localPosition;
		if(curPos.x>0)
		{
			curPos.x -=20;
		}
		else
		{
			curPos.x = 0;
		}
		heroGroup.transform.localPosition = curPos;
		
	}
	
	void CancelUpdateAppearHero()
	{
		CancelInvoke("UpdateAppearHero");
	}
	
	void UpdateOutHero()
	{
		for(int i =0; i< heroes.Length; i++)
		{
			heroes[i].transform.localScale = new Vector3(-1,1,1);
		}
		Vector3 curPos = heroGroup.transform.localPosition;
		if(curPos.x<1000)
		{
			curPos.x +=20;
		}
		else
		{
			curPos.x = 1000;
		}
		heroGroup.transform.localPosition = curPos;
		
	}
	
	void Fadeout()
	{
		Color curColor = fadeSpr.color;
		// Alpha rises by 0.02 per tick, so starting from 0 the overlay is fully opaque after 50
		// ticks, about 0.83 s after the fade begins at 31 s.
		curColor.a+=0.02f;
		fadeSpr.color = curColor;
	}
	
	void StopAni()
	{
		// Expects all eight Animator slots to be assigned, because the loop count is fixed at 8
		// rather than taken from ani.Length.
		for(int i=0; i<8; i++)
		{
			ani[i].speed = 0;
		}
	}
	
	void PlayAni()
	{
		for(int i=0; i<8; i++)
		{
			ani[i].speed = 1;
		}
	}
	
	public void OnSkipBtn()
	{
		// Reached either from the skip button or automatically at 33 s; clears the first-run flag
		// before switching to the title UI.
		CCommon.isFirstRun = false;
		uiManager.SetUI(UiMode.UM_TITLE);
		CADManager.instance.Show();
	}
	
}
