// The game as the start joins it, from a fresh save: the tests type the example's commands.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	// a new launch on an empty save, booted to the warning screen; the game's flags that an earlier test may leave
	// set are as a new process has them
	public static void Boot()
	{
		UnityHost.NewScene();
		PlayerPrefs.DeleteAll();
		CCommon.isActiveShopPop = CCommon.isActiveHelpPop = CCommon.isActiveDailyQuestPop = CCommon.isActiveDCEventPop = false;
		CCommon.isDoubleSpeed = CCommon.isPaused = false;
		CCommon.frozenTimeForMonsterCreate = 0;
		UnityEngine.Random.InitState(1);
		GameHost.Boot();
	}

	// a fresh save through the warning screen and the intro to the title (the king's gift popup started)
	public static void ToTitle()
	{
		Boot();
		Do("tap UI Root/Camera/WarningUI(Clone) OnTouchScreen", "tap UI Root/Camera/IntroUI(Clone)/BtnSkip OnSkipBtn", "wait 0.1");
	}

	// runs the commands one after another; fails on a line the host cannot do
	public static string Do(params string[] lines)
	{
		string output = "";
		foreach (string line in lines)
		{
			string shown = GameHost.Execute(line);
			Assert.False(shown.StartsWith("error"), line + " -> " + shown);
			output += shown + "\n";
		}
		return output;
	}
}
