/*
 * Swaps full-screen UI layers. SetUI destroys the current UI object, instantiates the prefab
 * matching the requested mode and parents it under this object's child "Camera" at zero position
 * and unit scale. GetUI reports the last mode set.
 */
using UnityEngine;

public class CUiManager : MonoBehaviour {

    public GameObject WarningUI;
	public GameObject TitleUI;
	public GameObject GameUI;
	public GameObject ResultUI;
	public GameObject MiniMapUI;
    public GameObject LobbyUI;
    public GameObject IntroUI;

    GameObject UiObject;

	UiMode mode;
	
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	
	public UiMode GetUI()
	{
		return mode;
	}
	
	public void SetUI( UiMode _mode )
	{
		if(UiObject != null)
		{
			// Destroy is deferred to the end of the frame, so the old UI and the new one briefly
			// coexist.
			Destroy(UiObject);
		}

		if(_mode == UiMode.UM_WARNING)
		{
			UiObject = (GameObject)Instantiate(WarningUI);            
		}

		if(_mode == UiMode.UM_TITLE)
		{
			UiObject = (GameObject)Instantiate(TitleUI);            
		}
		
		if(_mode == UiMode.UM_GAME)
		{
			UiObject = (GameObject)Instantiate(GameUI);            
		}
		
		if(_mode == UiMode.UM_RESULT)
		{
			UiObject = (GameObject)Instantiate(ResultUI);            
		}

		if(_mode == UiMode.UM_MINIMAP)
		{
			UiObject = (GameObject)Instantiate(MiniMapUI);
		}

        if(_mode == UiMode.UM_LOBBY)
		{
			UiObject = (GameObject)Instantiate(LobbyUI);
		}

        if(_mode == UiMode.UM_INTRO)
		{
			UiObject = (GameObject)Instantiate(IntroUI);
		}
		
		// Requires a child named "Camera"; other screens find the same object as "UI Root/Camera".
		GameObject parent = transform.FindChild("Camera").gameObject;		
		
		UiObject.transform.parent = parent.transform;
		UiObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		UiObject.transform.localScale = new Vector3( 1f, 1f, 1f );

		mode = _mode;

        
	}
	

}
