/*
 * Switches between modes, each a serialized CModeData that names a GameObject. Only the current
 * mode is active, and it receives Init, Close and Pause through SendMessage. Start also sets up
 * the language, the store, immersive mode on Android, the frame rate and the saved game data, and
 * starts Game Center one second later.
 */
using UnityEngine;

public class CModeControl : MonoBehaviour {

	public CModeData[] modeObject;
	CModeData currentMode = null;

	[SerializeField]
	CModeData debug_currentMode=null;

	// Use this for initialization
	void Start () {
		CCommon.language = (enumLanguage)PlayerPrefs.GetInt("language",9999);
		// When the loaded value is enumLanguage.none, the language follows the system setting
		// (Korean, Japanese, otherwise English) and is stored for later launches.
		if (CCommon.language == enumLanguage.none)
		{
			if(Application.systemLanguage == SystemLanguage.Korean)
			{
				CCommon.language = enumLanguage.korean;
			}
			else if(Application.systemLanguage == SystemLanguage.Japanese)
			{
				CCommon.language = enumLanguage.japanese;
			}
			else
			{
				CCommon.language = enumLanguage.english;
			}

			PlayerPrefs.SetInt("language",(int)CCommon.language);
			PlayerPrefs.Save();
		}

		Debug.Log("Language "+CCommon.language);

		CIAPManager.Init();
		if (Application.platform == RuntimePlatform.Android)
		{
			ImmersiveMode.instance.EnableImmersiveMode();
		}

		{
			foreach (CModeData data in modeObject)
			{
				data.gameObject.SetActive(false);
			}
		}

		// default mode init
		{
			foreach (CModeData data in modeObject)
			{
				if (data.isDefault == true)
				{
					// The default mode is activated and sent Init here, before CDataBase.Init and
					// CCommon.Load below have run.
					Set(data.name);
					break;
				}
			}
		}

		Application.targetFrameRate = 60;

		CDataBase.Init();
		// Defaults are set before Load, so loaded values take precedence.
		CCommon.SetDefault();
		CCommon.Load();
		Invoke("InitDelay", 1);

		
	}

	void InitDelay()
	{
		CGameCenter.Init();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Reload()
	{
		CModeObject init = (CModeObject)currentMode.gameObject.GetComponent(typeof(CModeObject));
		if (init)
		{
			init.Close();
			init.Init();
		}
		else
		{
			Debug.Log ("CModeObject is null");
		}
	}

	// mode change
	public void Set(string modeName)
	{
		// current mode false
		if (currentMode != null)
		{
			// already seleted
			if (currentMode.name.CompareTo(modeName) == 0)
			{
				return;
			}
			else
			{
				// If modeName matches nothing, the old mode has still been closed and deactivated,
				// and currentMode keeps pointing at it.
				currentMode.gameObject.SendMessage("Close");
				currentMode.gameObject.SetActive(false);
			}
		}
		
		// Set Mode
		{
			for (int i=0; i<modeObject.Length; i++)
			{
				if (modeObject[i].name.CompareTo(modeName) == 0)
				{
					currentMode = modeObject[i];
                    debug_currentMode = currentMode;
					currentMode.gameObject.SetActive(true);
					currentMode.gameObject.SendMessage("Init");
					return;
				}
			}
		}
		
		Debug.Log("Can not found mode name : " + modeName);
	}
	
	public void Pause(bool pauseStatus)
	{
		if (currentMode != null)
		{
			currentMode.gameObject.SendMessage("Pause", pauseStatus);
		}
	}
	
	void OnApplicationPause(bool pauseStatus) 
    {
        if(currentMode == null)
        {
            return;
        }

		// Only pauses are forwarded; a resume returns early.
		if (pauseStatus == false)
		{
			return;
		}

		Pause(pauseStatus);
    }
}

/// <summary>
/// Serializable so that modeObject entries can be edited in the Inspector; Set matches the name
/// exactly.
/// </summary>
[System.Serializable]
public class CModeData
{
	public string name;
	public GameObject gameObject;
	public bool isDefault;
}
