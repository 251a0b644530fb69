using UnityEngine;

public class CStartBtn : MonoBehaviour {

	public UILabel stageTxt;

	int wave;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	}


	public void SetStage(int _wave)
	{
		wave = _wave;
		stageTxt.text = _wave.ToString();
	}


	/// <summary>
	/// Sets the stage and clears dungeon mode before switching, so GameMode reads these values.
	/// </summary>
	public void OnBtnME() 
	{
		CCommon.curStage = wave;

		CCommon.isDungeonMode = false;

		GameObject go = GameObject.Find("ModeControl");
		if( go != null ) 
		{
			go.SendMessage("Set", "GameMode");
		}
	}



}
