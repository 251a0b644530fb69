using UnityEngine;

public class CStageBtn : MonoBehaviour {

	public GameObject stageNum;
	public GameObject lockImg;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void SetStageIndex( )
	{
		CMiniMapUI minimap = GameObject.Find ("UI Root/Camera/MiniMapUI(Clone)").GetComponent<CMiniMapUI> ();
	}




	/// <summary>
	/// True locks the stage: it shows the lock image and disables the button.
	/// </summary>
	public void ChangeLockStage(bool flag)
	{
		stageNum.SetActive(false);
		lockImg.SetActive(flag);
		gameObject.GetComponent< UIButton >().isEnabled = !flag;
	}
}
