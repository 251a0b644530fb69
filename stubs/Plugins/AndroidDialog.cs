// Stand-in for Stan's Assets' AndroidDialog: a yes/no dialog that stays open until the host answers it (AnswerOpen).
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public enum AndroidDialogResult
{
	YES,
	NO,
}

public class AndroidDialog
{
	public static List<AndroidDialog> openDialogs = new List<AndroidDialog>();

	public string title;
	Action<CEvent> onComplete;

	public static AndroidDialog Create(string title, string message)
	{
		AndroidDialog d = new AndroidDialog();
		d.title = title;
		openDialogs.Add(d);
		Debug.Log("AndroidDialog: " + title + " / " + message);
		return d;
	}

	// the dialog's only event is "complete"
	public void addEventListener(string eventName, Action<CEvent> handler)
	{
		onComplete += handler;
	}

	public void removeEventListener(string eventName, Action<CEvent> handler)
	{
		onComplete -= handler;
	}

	// host: answers the newest open dialog; false when none is open
	public static bool AnswerOpen(AndroidDialogResult result)
	{
		if (openDialogs.Count == 0)
			return false;
		AndroidDialog d = openDialogs[openDialogs.Count - 1];
		openDialogs.Remove(d);
		Debug.Log("AndroidDialog: " + d.title + " answered " + result);
		foreach (Action<CEvent> f in PluginEvents.Live(d.onComplete))
			f(new CEvent(d, result));
		return true;
	}
}
