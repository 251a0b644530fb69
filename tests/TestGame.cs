// The game as the start joins it, from a fresh save: the tests type the example's commands.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	public const string UI = "UI Root/Camera/", Title = UI + "TitleUI(Clone)/", Map = UI + "MiniMapUI(Clone)/", Game = UI + "GameUI(Clone)/",
		Stage = Map + "Anchor/Panel/ScrollArea/Scroll View/stageBtnSet/stageBtn_", Hire = Game + "unitUiGrid/UnitSlot(Clone) OnBtnMe";

	// a new launch on an empty save, booted to the warning screen; the game's flags that an earlier test may leave
	// set are as a new process has them
	public static void Boot()
	{
		UnityHost.NewScene();
		PlayerPrefs.DeleteAll();
		CCommon.isActiveShopPop = CCommon.isActiveHelpPop = CCommon.isActiveDailyQuestPop = CCommon.isActiveDCEventPop = false;
		CCommon.isDoubleSpeed = CCommon.isPaused = false;
		CCommon.frozenTimeForMonsterCreate = 0;
		// A fixed seed gives the same spawns and drops on every run.
		UnityEngine.Random.InitState(1);
		GameHost.Boot();
	}

	// a fresh save through the warning screen and the intro to the title (the king's gift popup started)
	public static void ToTitle()
	{
		Boot();
		Do("tap " + UI + "WarningUI(Clone) OnTouchScreen", "tap " + UI + "IntroUI(Clone)/BtnSkip OnSkipBtn", "wait 0.1");
	}

	// a fresh save in a stage of a difficulty tab, by the title and the stage select; the stages before it cleared (set up:
	// playing them takes long)
	public static void ToWave(int stage = 1, string tab = "OnDifficultyEasyBtn")
	{
		ToTitle();
		// Set before the stage select opens, so the button of that stage is unlocked.
		CCommon.maxStage[0] = stage;
		Do("tap " + Title + "BtnStageMode OnStageModeBtn", "tap " + Map + "popBg/difficultModeBtn_0 " + tab, "tap " + Stage + stage + " OnWaveBtn", "wait 0.1");
	}

	// a hit on the named object, as CUnit sends it
	public static void Hit(string name, decimal damage, decimal level = 0, float direction = 0)
	{
		GameObject.Find(name).SendMessage("SetDamage", new CDamageData { damage = damage, level = level, direction = direction });
	}

	// the monsters' hit breaks the gem stone: game over, then the result screen
	public static string Defeat()
	{
		Hit("GemStone(Clone)", 1000000, 1);
		return Do("wait 3.2", "show " + UI + "ResultUI(Clone)");
	}

	// the monsters in the field (the summon gate left out)
	public static CMonster[] Monsters()
	{
		// The summon gate carries the Monster tag without a CMonster.
		return GameObject.FindGameObjectsWithTag("Monster").Select(m => m.GetComponent<CMonster>()).Where(m => m != null).ToArray();
	}

	// runs the commands one after another; fails on a line the host cannot do
	public static string Do(params string[] lines)
	{
		string output = "";
		foreach (string line in lines)
		{
			string shown = GameHost.Execute(line);
			// The message names the command and what the host answered.
			Assert.False(shown.StartsWith("error"), line + " -> " + shown);
			output += shown + "\n";
		}
		return output;
	}
}
