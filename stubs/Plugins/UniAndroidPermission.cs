// Stand-in for UniAndroidPermission: every Android permission is granted (and logged).
using System;
using UnityEngine;

public enum AndroidPermission
{
	READ_PHONE_STATE,
	GET_ACCOUNTS,
}

public class UniAndroidPermission
{
	public static bool IsPermitted(AndroidPermission permission)
	{
		return true;
	}

	public static void RequestPremission(AndroidPermission permission, Action onAllow, Action onDeny)
	{
		Debug.Log("Permission granted: " + permission);
		if (onAllow != null)
			onAllow();
	}
}
