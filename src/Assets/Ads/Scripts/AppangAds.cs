/*
 * Connects the game to the Nas offerwall plugin under a device ID kept in PlayerPrefs. Start
 * initializes the plugin only when both the phone-state and accounts permissions are already
 * granted. Otherwise ShowContent asks for whichever one is missing, initializes on the first call
 * once both are granted, and opens the wall. The init flag is also read on app resume before
 * points are queried.
 */
using UnityEngine;
using System;


using Nas;

public class AppangAds : MonoBehaviour {

    public string handlerName;
    string uuid;
    public bool init = false;

	void Start () {
        
        if(UniAndroidPermission.IsPermitted (AndroidPermission.READ_PHONE_STATE) && 
            UniAndroidPermission.IsPermitted (AndroidPermission.GET_ACCOUNTS))
        {
            uuid = AppangAds.GetUniqueID();
            Nas.Plugin.Instance.init(false, uuid, handlerName);
            init = true;
        }
	}

    public void ShowContent()
    {
        if(UniAndroidPermission.IsPermitted (AndroidPermission.READ_PHONE_STATE) == false)
        {
            // Both callbacks are empty, so after the user grants the permission ShowContent has to
            // be called again to reach the wall.
            UniAndroidPermission.RequestPremission (AndroidPermission.READ_PHONE_STATE, delegate(){ /* OnSuccess */ },
            /* OnFailed */ delegate(){ /* OnFailed */ });
            
            return;
        }
        
        if(UniAndroidPermission.IsPermitted (AndroidPermission.GET_ACCOUNTS) == false)
        {
            UniAndroidPermission.RequestPremission (AndroidPermission.GET_ACCOUNTS, delegate(){ /* OnSuccess */ },
            /* OnFailed */ delegate(){ /* OnFailed */ });
            
            return;
        }

        if(init == false)
        {
            uuid = AppangAds.GetUniqueID();
            Nas.Plugin.Instance.init(false, uuid, handlerName);
            init = true;
        }
        
        Nas.Plugin.Instance.open("USER_DATA");
    }
    
    /// <summary>
    /// Returns the ID stored under "uuid" if there is one. Otherwise it saves and returns a new ID
    /// made of hex fields joined by dashes: the system language and platform values, a random
    /// 0–65534, whole seconds since a fixed epoch, another random 0–65534, and a random below two
    /// billion. Only the first stored ID is ever returned.
    /// </summary>
    public static string GetUniqueID()
    {
        string key = "uuid";
        
        var epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
        double timestamp = (System.DateTime.UtcNow - epochStart).TotalSeconds;
        string uuid = String.Format("{0:X}-{1:X}", (int)Application.systemLanguage, (int)Application.platform) + "-" 
            + String.Format("{0:X}", UnityEngine.Random.Range(0,65535)) + "-"  
                + String.Format("{0:X}", Convert.ToInt32(timestamp) ) + "-" 
                + String.Format("{0:X}", UnityEngine.Random.Range(0,65535)) + "-" 
                + String.Format("{0:X}", UnityEngine.Random.Range(0,2000000000));
        
        if(PlayerPrefs.HasKey(key))
        {
            uuid = PlayerPrefs.GetString(key);
        }
        else
        {
            PlayerPrefs.SetString(key, uuid);
            PlayerPrefs.Save();
        }
        
        return uuid;
    }
}
