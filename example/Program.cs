// The start: builds the scene as Unity loads it, then reads commands (GameHost) from standard input until its end.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		UnityEngine.Random.InitState(1);
		GameHost.Boot();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				string output = GameHost.Execute(line);
				if (output.Length > 0)
					Console.WriteLine(output);
			}
			catch (Exception e)
			{
				string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
				Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " " + at);
			}
		}
	}
}
