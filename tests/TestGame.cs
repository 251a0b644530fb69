// The game as the start joins it, from a fresh save: the tests type the example's commands.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	// a new scene on an empty save, booted to the warning screen
	public static void Boot()
	{
		UnityHost.NewScene();
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(1);
		GameHost.Boot();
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
