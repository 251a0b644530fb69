// Stand-in for Stan's Assets' (Ultimate Mobile) UM_ShareUtility: sharing is only logged.
using UnityEngine;

public class UM_ShareUtility
{
	public static void ShareMedia(string caption, string message)
	{
		Debug.Log("Share: " + caption + " / " + message);
	}
}
