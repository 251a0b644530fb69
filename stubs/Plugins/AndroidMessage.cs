// Stand-in for Stan's Assets' AndroidMessage: a message box, only logged.
using UnityEngine;

public class AndroidMessage
{
	public static void Create(string title, string message)
	{
		Debug.Log("AndroidMessage: " + title + " / " + message);
	}
}
