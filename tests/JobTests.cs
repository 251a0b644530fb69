// One test a job of JOBS.md: each drives the job through the example's commands and the contract's hooks.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	const string UI = "UI Root/Camera/";

	static string Show(string path = "UI Root")
	{
		return TestGame.Do("show " + path);
	}

	// lines logged while the commands ran
	static string[] Logged(params string[] lines)
	{
		int n = Debug.history.Count;
		TestGame.Do(lines);
		return Debug.history.Skip(n).ToArray();
	}

	// the day's discount popup shows at most once a day per type: closed when it is there
	static void CloseDcPop()
	{
		if (GameHost.Find(UI + "DcEventPop(Clone)") != null)
			TestGame.Do("tap " + UI + "DcEventPop(Clone)/popWnd/BtnClose OnCloseBtn", "wait 0.2");
	}

	const string Map = UI + "MiniMapUI(Clone)/", Stage = Map + "Anchor/Panel/ScrollArea/Scroll View/stageBtnSet/stageBtn_";

	// a fresh save to the stage select
	static void ToMap()
	{
		TestGame.ToTitle();
		TestGame.Do("tap " + UI + "StartFreeGem60(Clone)/popWnd/BtnOk OnOkBtn", "tap " + UI + "TitleUI(Clone)/BtnStageMode OnStageModeBtn");
		CloseDcPop();
	}

	const string Game = UI + "GameUI(Clone)/", Hire = Game + "unitUiGrid/UnitSlot(Clone) OnBtnMe";

	// a fresh save in wave 1
	static void ToWave()
	{
		ToMap();
		TestGame.Do("tap " + Stage + "1 OnWaveBtn", "wait 0.1");
	}

	static GameObject[] Tagged(string tag, string name)
	{
		return GameObject.FindGameObjectsWithTag(tag).Where(o => o.name.StartsWith(name)).ToArray();
	}

	// half seconds of play until done (false if it never came); hiring a knight whenever one can be
	static bool PlayUntil(System.Func<bool> done, float seconds, bool hire)
	{
		for (float t = 0; t < seconds; t += 0.5f)
		{
			if (hire && GameHost.Find(Game + "unitUiGrid/UnitSlot(Clone)").GetComponent<UIButton>().isEnabled)
				TestGame.Do("tap " + Hire);
			TestGame.Do("wait 0.5");
			if (done())
				return true;
		}
		return false;
	}

	// the monsters' hit on the gem stone, as CUnit sends it (job 9 waits for the monsters to do it), then the result
	static void BreakGemStone()
	{
		GameObject.Find("GemStone(Clone)").SendMessage("SetDamage", new CDamageData { damage = 1000, level = 1 });
		TestGame.Do("wait 2.1");
	}

	[Fact]
	public void Job01_Boot()
	{
		Application.systemLanguage = SystemLanguage.Japanese;
		try
		{
			TestGame.Boot();
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
		Assert.Contains("WarningUI(Clone)/warningTxt \"このゲームには有料で購入できるアイテムがあります。", Show());
		Assert.Equal(2, PlayerPrefs.GetInt("language"));
		Assert.Equal(5, CCommon.curGem);
		TestGame.Do("restart");	// the saved language wins over the (English) system one
		Assert.Contains("このゲームには", Show());
	}

	[Fact]
	public void Job02_WarningToIntroOrTitle()
	{
		TestGame.Boot();
		string[] log = Logged("wait 3.1");
		Assert.Contains("interstitial shown", log);
		Assert.Contains("IntroUI(Clone)", Show());
		Assert.Equal(1, PlayerPrefs.GetInt("isViewIntro"));
		TestGame.Do("restart", "tap " + UI + "WarningUI(Clone) OnTouchScreen");
		Assert.Contains("TitleUI(Clone)", Show());
		Assert.DoesNotContain("IntroUI", Show());
	}

	[Fact]
	public void Job03_Intro()
	{
		TestGame.Boot();
		TestGame.Do("tap " + UI + "WarningUI(Clone) OnTouchScreen", "wait 4");
		string intro = UI + "IntroUI(Clone)";
		Assert.Contains("sayTxt \"Your Majesty! Monsters are swarming", Show(intro));
		float servantX = GameHost.Find(intro + "/servant").transform.localPosition.x;
		TestGame.Do("wait 26");
		Assert.Contains("sayTxt \"Splendid! Go, get those monsters!\"", Show(intro));
		Assert.True(GameHost.Find(intro + "/servant").transform.localPosition.x > servantX);
		TestGame.Do("wait 2");
		Assert.True(GameHost.Find(intro + "/fadeSpr").GetComponent<UISprite>().color.a > 0);
		TestGame.Do("wait 1.1");
		Assert.Contains("TitleUI(Clone)", Show());
		Assert.DoesNotContain("IntroUI", Show());
	}

	[Fact]
	public void Job04_Title()
	{
		TestGame.ToTitle();
		string title = UI + "TitleUI(Clone)/";
		Assert.Contains("\"A gift from the King!", Show(UI + "StartFreeGem60(Clone)"));
		Assert.Equal(65, PlayerPrefs.GetInt("gem"));
		Assert.Equal(1, PlayerPrefs.GetInt("kingsGift"));
		TestGame.Do("tap " + UI + "StartFreeGem60(Clone)/popWnd/BtnOk OnOkBtn", "wait 0.2");
		Assert.DoesNotContain("StartFreeGem60", Show());

		TestGame.Do("tap " + title + "enBtn SetLanguageState");
		Assert.Equal(2, PlayerPrefs.GetInt("language"));
		Assert.Contains("stageModeBtnTxt \"ステージモード\"", Show(title));
		TestGame.Do("tap " + title + "jpBtn SetLanguageState");
		Assert.Contains("stageModeBtnTxt \"스테이지 모드\"", Show(title));
		TestGame.Do("tap " + title + "krBtn SetLanguageState");
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Assert.Contains("logoEn", Show(title));

		TestGame.Do("tap " + title + "OnStateBtn setSndChangeState");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		TestGame.Do("tap " + title + "OffStateBtn setSndChangeState");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));

		TestGame.Do("tap " + title + "BtnHelp OnHelpBtn");
		Assert.Contains("popTitleTxt \"Help\"", Show(title + "HelpUI_Ko(Clone)"));
		TestGame.Do("tap " + title + "HelpUI_Ko(Clone)/BtnClose OnCloseBtn");
		Assert.DoesNotContain("HelpUI", Show(title));

		// back closes the credits first, then asks to quit
		int dialogs = AndroidDialog.openDialogs.Count;
		TestGame.Do("tap " + title + "BtnCredit OnCreditBtn", "key Escape");
		Assert.Equal(dialogs, AndroidDialog.openDialogs.Count);
		TestGame.Do("key Escape");
		Assert.Equal(dialogs + 1, AndroidDialog.openDialogs.Count);
		PlayerPrefs.SetInt("gem", 0);	// a lost save: YES writes it again
		Assert.Contains("Application.Quit", Logged("answer YES"));
		Assert.Equal(65, PlayerPrefs.GetInt("gem"));

		TestGame.Do("tap " + title + "BtnMoreGame OnMoreGameBtn");
		Assert.Equal("http://www.gamehouse.example/applink/app_android.php?name=getmonster", Application.openedURLs.Last());

		// the day's discount popup: its day saved, buying asks the billing stand-in
		TestGame.Do("tap " + title + "BtnStageMode OnStageModeBtn");
		Assert.Contains("dcRateTxt", Show(UI + "DcEventPop(Clone)"));
		int today = int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
		Assert.Contains(today, Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetInt("popupDC" + i)));
		Assert.Contains(Logged("tap " + UI + "DcEventPop(Clone)/popWnd/BtnBuy OnBuyBtn"), l => l.EndsWith("dc not paid"));
		Assert.Equal(65, CCommon.curGem);
	}

	[Fact]
	public void Job05_SignInLeaderboardAchievements()
	{
		TestGame.ToTitle();
		string title = UI + "TitleUI(Clone)/";
		TestGame.Do("wait 1");
		Assert.True(CGameCenter.isOnline());
		Assert.Contains("Google Play: signed out", Logged("tap " + title + "LogOutBtn OnLogOutBtn"));
		Assert.Contains("LogInBtn [login]", Show(title));
		Assert.DoesNotContain("LogOutBtn", Show(title));
		Assert.Contains("Google Play: signed in as Player", Logged("tap " + title + "LogInBtn OnLogInBtn"));
		Assert.Contains("LogOutBtn [logout]", Show(title));
		TestGame.Do("tap " + title + "LogOutBtn OnLogOutBtn");
		Assert.Equal(new[] { "Google Play: signed in as Player", "Google Play: show leaderboard dungeon" },
			Logged("tap " + title + "rankingBtn OnRankBtn").Where(l => l.StartsWith("Google")));
		TestGame.Do("tap " + title + "LogOutBtn OnLogOutBtn");
		Assert.Equal(new[] { "Google Play: signed in as Player", "Google Play: show achievements" },
			Logged("tap " + title + "achieveBtn OnAchieveBtn").Where(l => l.StartsWith("Google")));

		TestGame.Do("tap " + title + "BtnStageMode OnStageModeBtn");
		CloseDcPop();
		Assert.Contains("Google Play: show leaderboard dungeon", Logged("tap " + Map + "BtnRank OnRankBtn"));
		Assert.Contains("Google Play: show achievements", Logged("tap " + Map + "achieveBtn OnAchieveBtn"));
		TestGame.Do("tap " + Map + "popBg/BtnInfinity OnDifficultyInfinityBtn");
		string lobby = UI + "LobbyUI(Clone)/";
		Assert.Contains("Google Play: show leaderboard dungeon", Logged("tap " + lobby + "rankingBtn OnRankBtn"));
		Assert.Contains("Google Play: show achievements", Logged("tap " + lobby + "achieveBtn OnAchieveBtn"));
	}

	[Fact]
	public void Job06_StageSelect()
	{
		ToMap();
		Assert.Contains("stageBtn_1 [stageBtn_normal] <button>", Show(Stage + "1"));
		Assert.Contains("<button off>", Show(Stage + "2"));
		Assert.StartsWith("error", GameHost.Execute("tap " + Stage + "2 OnWaveBtn"));
		TestGame.Do("tap " + Map + "popBg/difficultModeBtn_1 OnDifficultyHardBtn");
		Assert.Contains("[stageBtn_hero]", Show(Stage + "1"));
		TestGame.Do("tap " + Map + "popBg/difficultModeBtn_0 OnDifficultyEasyBtn");
		Assert.Contains("banner shown : stage_select", Logged("tap " + Map + "BtnModePop OnModePopBtn"));
		Assert.Contains("difficultModeBtn_0 <on>", Show(Map + "popBg"));
		Assert.Contains("Tapjoy: show offwall", Logged("tap " + Map + "BtnCharge OnChargeBtn"));
		TestGame.Do("tap " + Map + "BtnBack OnBackBtn");
		Assert.Contains("TitleUI(Clone)", Show());

		// the chest after three plays, stages 1-2 cleared with 2 and 1 stars (set up: playing them takes long)
		PlayerPrefs.SetInt("playCnt", 3);
		PlayerPrefs.SetInt("maxStage0", 3);
		PlayerPrefs.SetString("star0", "21");
		TestGame.Do("restart", "tap " + UI + "WarningUI(Clone) OnTouchScreen", "tap " + UI + "TitleUI(Clone)/BtnStageMode OnStageModeBtn");
		CloseDcPop();
		decimal gold = CCommon.curGold;
		int gem = CCommon.curGem;
		TestGame.Do("tap " + Map + "chest_0 OnChestBtn");
		Assert.True(CCommon.curGold > gold || CCommon.curGem > gem);
		Assert.Equal(0, PlayerPrefs.GetInt("playCnt"));
		Assert.Contains("chestAni/rewardPopTxt", Show(Map));
		Assert.Equal(2, Show(Stage + "1").Split('\n').Count(l => l.EndsWith("[star]")));

		TestGame.Do("tap " + Stage + "3 OnWaveBtn", "wait 0.1");
		Assert.Contains("curWave \"WAVE 3\"", Show(UI + "GameUI(Clone)"));
		Assert.NotNull(GameObject.Find("SummonGate(Clone)"));
	}

	[Fact]
	public void Job07_Shop()
	{
		TestGame.ToTitle();
		TestGame.Do("tap " + UI + "StartFreeGem60(Clone)/popWnd/BtnOk OnOkBtn", "tap " + UI + "TitleUI(Clone)/BtnShop OnShopPopBtn");
		string shop = UI + "TitleUI(Clone)/ShopPop(Clone)";
		for (int i = 0; i < 10; i++)
			CCommon.starCollect[0, i] = 1;	// ten stages with stars: twice the gold (set up: clearing them takes long)
		TestGame.Do("tap " + shop + " OnBuyGold");
		Assert.Equal(35, PlayerPrefs.GetInt("gem"));
		Assert.Equal(20000300m, CCommon.curGold);
		Assert.Contains("Google Play billing: gem480 not paid", Logged("tap " + shop + " OnIap_4_btn"));
		Assert.Contains("Tapjoy: show offwall", Logged("tap " + shop + " OnIap_6_btn"));
		Assert.Equal(35, CCommon.curGem);
		TestGame.Do("tap " + shop + "/goldDropBtn OnBtnMe");
		Assert.Equal(5, CCommon.curGem);
		Assert.Equal(40000300m, CCommon.curGold);
		Assert.Contains("goldDropBtn <button off>", Show(shop));
		TestGame.Do("tap " + shop + "/popBg/BtnClose OnCloseBtn", "wait 0.3");
		Assert.DoesNotContain("ShopPop", Show());
	}

	[Fact]
	public void Job08_WavePlay()
	{
		ToWave();
		Assert.NotNull(GameObject.Find("GemStone(Clone)"));
		Assert.NotNull(GameObject.Find("SummonGate(Clone)"));
		Assert.NotNull(GameObject.Find("bg_area_1(Clone)"));
		TestGame.Do("tap " + Hire, "tap " + Hire, "wait 1.6", "tap " + Hire);
		Assert.Equal(9, CCommon.curMeat);
		Assert.Equal(2, Tagged("Player", "Player_Knight(Clone)").Length);
		TestGame.Do("wait 2.1");
		Assert.Equal(10, CCommon.curMeat);
		Assert.NotEmpty(Tagged("Monster", "N_slime_"));
		Assert.Contains("mini_monster", Show(Game + "Panel_minimap"));
		Assert.Contains("mini_hero", Show(Game + "Panel_minimap"));
		for (int i = 0; i < 12 && CCommon.curGold == 300; i++)
			TestGame.Do("tap " + Hire, "wait 2.5");
		Assert.True(CCommon.curGold > 300);
	}

	[Fact]
	public void Job09_Combat()
	{
		ToWave();
		Assert.True(PlayUntil(() => GameObject.Find("SummonGate(Clone)") == null, 60, true));
		Assert.NotNull(GameObject.Find("SummonGate_ruins(Clone)"));
		Assert.True(CCommon.dailyQuestCur[4] > 0);	// monsters killed
		TestGame.Do("wait 2.1");
		Assert.Contains("popClearMsg \"1 Wave Cleared!\"", Show(Game + "popNextWnd"));

		ToWave();
		Assert.True(PlayUntil(() => GameObject.Find("GemStone(Clone)") == null, 60, false));
		Assert.NotNull(GameObject.Find("GenStone_ruins(Clone)"));
		TestGame.Do("wait 2.1");
		Assert.Contains("defeat [result_defeat]", Show(UI + "ResultUI(Clone)"));

		// shots: an archer's arrows, then the bow tower's bolts of stage 11 (set up: the stages before take long)
		System.Func<bool> hurt = () => Tagged("Monster", "N_").Any(m => m.GetComponent<CMonster>().hp < m.GetComponent<CMonster>().maxHp);
		ToWave();
		TestGame.Do("tap " + Game + "unitUiGrid/UnitSlot(Clone)[1]/upBtn OnUpgradeBtn", "wait 0.1", "tap " + Game + "unitUiGrid/UnitSlot(Clone)[1] OnBtnMe");
		Assert.True(PlayUntil(hurt, 30, false));
		ToMap();
		CCommon.maxStage[0] = 11;
		TestGame.Do("wait 1.1", "tap " + Stage + "11 OnWaveBtn");
		Assert.True(PlayUntil(hurt, 30, false));
	}

	[Fact]
	public void Job10_Spending()
	{
		ToWave();
		string ui = UI + "GameUI(Clone) ", slot = Game + "unitUiGrid/UnitSlot(Clone)";
		TestGame.Do("tap " + ui + "OnBuyGoldBtn");
		Assert.Equal(55, CCommon.curGem);
		Assert.Equal(10000300m, CCommon.curGold);
		TestGame.Do("tap " + ui + "OnBuyTicket10Btn");
		Assert.Equal(65, CCommon.curGem);
		Assert.Equal(9100300m, CCommon.curGold);

		TestGame.Do("tap " + slot + "/upBtn OnUpgradeBtn", "tap " + slot + "[7]/upBtn OnUpgradeBtn");
		Assert.Equal(9100300m - 44 - 120, CCommon.curGold);
		Assert.Equal(2, PlayerPrefs.GetInt("unit0"));
		Assert.Equal(1, PlayerPrefs.GetInt("unit7"));

		string[] upgrades = { "FoodSpeed", "MaxFood", "GainGold", "BaseUp", "BowTower" };
		for (int i = 0; i < 5; i++)
		{
			TestGame.Do("tap " + Game + "upgBtnListSlot_" + i + " OnUpgrade" + upgrades[i] + "Btn");
			Assert.Equal(1, PlayerPrefs.GetInt("upgrade" + i));
		}
		Assert.Equal(11, CCommon.maxMeat);
		for (int i = 1; i < 10; i++)
			TestGame.Do("tap " + Game + "upgBtnListSlot_0 OnUpgradeFoodSpeedBtn");
		TestGame.Do("wait 0.1");
		Assert.Contains("upgBtnListSlot_0/price \"LV.MAX\"", Show(Game));
		Assert.StartsWith("error", GameHost.Execute("tap " + Game + "upgBtnListSlot_0 OnUpgradeFoodSpeedBtn"));
		Assert.Equal(10, PlayerPrefs.GetInt("upgrade0"));

		Assert.Contains("USE METEOR", Logged("tap " + Game + "skillBtnListSlot_0 OnBtnMe", "wait 0.1"));
		Assert.Contains("skillBtnListSlot_0 <button off>", Show(Game));
		TestGame.Do("tap " + Game + "skillBtnListSlot_1/upBtn OnUpgradeBtn", "tap " + Game + "skillBtnListSlot_2/upBtn OnUpgradeBtn", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("skill1"));
		Assert.Contains("USE ICEFIELD", Logged("tap " + Game + "skillBtnListSlot_1 OnBtnMe"));
		Assert.Contains("USE TORNADO", Logged("tap " + Game + "skillBtnListSlot_2 OnBtnMe"));

		TestGame.Do("tap " + Game + "getArtifactBtn OnRandomArtifact");
		Assert.Equal(55, CCommon.curGem);
		CArtifact got = Assert.Single(CCommon.artifactList);
		TestGame.Do("tap " + Game + "artifactUiGrid/ArtifactItem(Clone)[" + (got.id - 1) + "] OnBtnMe");
		Assert.Equal(50, CCommon.curGem);
		Assert.Equal(got.id + ":2,", PlayerPrefs.GetString("artifact"));
		CArtifactData data = CDataBase.artifact[got.id - 1];
		Assert.Contains("\"+ " + (2 * data.value).ToString("N2") + " " + data.unit + "\"", Show(Game + "artifactUiGrid"));
	}

	[Fact]
	public void Job11_PauseMenu()
	{
		ToWave();
		string pause = Game + "pauseUI/pausePanel/";
		Assert.Contains("banner shown : pause", Logged("tap " + Game + "BtnPause OnPauseBtn"));
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(GameHost.Find(pause + "BtnResume"));
		TestGame.Do("tap " + pause + "BtnResume OnResumeBtn");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameHost.Find(Game + "pauseUI"));
		TestGame.Do("key Escape");
		Assert.Equal(0f, Time.timeScale);
		TestGame.Do("key Escape");
		Assert.Equal(1f, Time.timeScale);

		TestGame.Do("tap " + Game + "BtnHelp OnHelpBtn");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("popTitleTxt \"Help\"", Show(Game + "HelpUI_En(Clone)"));
		TestGame.Do("tap " + Game + "HelpUI_En(Clone)/BtnClose OnCloseBtn");
		Assert.Null(GameHost.Find(Game + "HelpUI_En(Clone)"));

		// retry: the same wave anew
		TestGame.Do("tap " + pause + "BtnResume OnResumeBtn", "tap " + Hire, "wait 2", "tap " + Game + "BtnPause OnPauseBtn", "tap " + pause + "BtnRetry OnRetryBtn", "wait 0.5");
		Assert.Empty(Tagged("Player", "Player_"));
		Assert.True(CCommon.gameTime < 0.5f);
		Assert.Contains("curWave \"WAVE 1\"", Show(Game));
		Assert.Contains("wave \"STAGE 1\"", Show(UI + "EftPrefab_NewWave(Clone)"));

		TestGame.Do("tap " + Game + "BtnPause OnPauseBtn", "tap " + pause + "BtnHome OnHomeBtn");
		Assert.Contains("MiniMapUI(Clone)", Show());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Job12_WaveClear()
	{
		ToWave();
		// the heroes' hit, as CUnit sends it (job 9 waits for the heroes to do it)
		TestGame.Do("wait 1.1");
		GameObject.Find("SummonGate(Clone)").SendMessage("SetDamage", new CDamageData { damage = 100, level = 1 });
		TestGame.Do("wait 2.1");
		string pop = Game + "popNextWnd/";
		Assert.Contains("starAni_2 [3stars]", Show(pop));
		Assert.Equal(2, CCommon.maxStage[0]);
		decimal gold = CCommon.curGold;
		int gem = CCommon.curGem;
		TestGame.Do("tap " + pop + "rewardBtn_1 OnChestBtn");
		Assert.True(CCommon.curGold > gold || CCommon.curGem > gem);
		Assert.StartsWith("3", PlayerPrefs.GetString("star0"));
		Assert.Equal(2, PlayerPrefs.GetInt("maxStage0"));
		TestGame.Do("wait 4.3", "tap " + pop + "NextBtn/ButtonNext OnPopNextWaveBtn", "wait 0.5");
		Assert.Contains("curWave \"WAVE 2\"", Show(Game));
		Assert.Contains("wave \"STAGE 2\"", Show(UI + "EftPrefab_NewWave(Clone)"));
		Assert.NotNull(GameObject.Find("SummonGate(Clone)"));
	}

	[Fact]
	public void Job13_Result()
	{
		ToWave();
		BreakGemStone();
		string res = UI + "ResultUI(Clone)/";
		string shown = Show(res);
		Assert.Contains("defeat [result_defeat]", shown);
		Assert.DoesNotContain("congratulation", shown);
		Assert.Contains("clearWave \"1\"", shown);
		Assert.Contains("tipTxt \"", shown);
		Assert.Contains("shareTipObj/shareTip \"Share now!", shown);
		int gem = CCommon.curGem;
		TestGame.Do("wait 1");
		Assert.Contains(Logged("tap " + res + "BtnShare OnShareBtn"), l => l.StartsWith("Share: Fun with Get! Monster / Your wave is 1."));
		Assert.Equal(gem + 1, PlayerPrefs.GetInt("gem"));
		Assert.True(System.DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("sharetime")) < System.TimeSpan.TicksPerMinute);
		Assert.DoesNotContain("shareTip", Show(res));

		TestGame.Do("tap " + res + "BtnRetry OnTryAgainBtn", "wait 0.1");
		Assert.Contains("curWave \"WAVE 1\"", Show(Game));
		BreakGemStone();
		TestGame.Do("wait 1", "tap " + res + "BtnHome OnHomBtn");
		Assert.Contains("MiniMapUI(Clone)", Show());

		// wave 120 (set up: reaching it takes long) cleared, its chest taken: congratulations
		PlayerPrefs.SetInt("maxStage0", 120);
		TestGame.Do("restart", "tap " + UI + "WarningUI(Clone) OnTouchScreen", "tap " + UI + "TitleUI(Clone)/BtnStageMode OnStageModeBtn");
		CloseDcPop();
		TestGame.Do("tap " + Stage + "120 OnWaveBtn", "wait 1.1");
		GameObject.Find("SummonGate(Clone)").SendMessage("SetDamage", new CDamageData { damage = 100000, level = 1 });
		TestGame.Do("wait 2.1", "tap " + Game + "popNextWnd/rewardBtn_0 OnChestBtn", "wait 6.4");
		Assert.Contains("congratulation [result_congratulation]", Show(res));
		Assert.DoesNotContain("defeat", Show(res));
		Assert.Contains("clearWave \"120\"", Show(res));
	}

	[Fact]
	public void Job14_Dungeon()
	{
		ToMap();
		string lobby = UI + "LobbyUI(Clone)/";
		TestGame.Do("tap " + Map + "popBg/BtnInfinity OnDifficultyInfinityBtn", "wait 1");
		Assert.Contains("gameStartBtnTxt \"Start\"", Show(lobby));
		TestGame.Do("tap " + lobby + "BtnStart OnGameStartBtn", "wait 0.1");
		Assert.Contains("curWave \"DUNGEON 1\"", Show(Game));
		TestGame.Do("wait 3.1");
		// a kill, as a hit sends it (the heroes of a fresh save hardly hurt level-50 monsters)
		GameObject.FindGameObjectsWithTag("Monster").First(o => o.GetComponent<CMonster>() != null).SendMessage("SetDamage", new CDamageData { damage = 100000, level = 50 });
		int score = CCommon.dungeonScore;
		Assert.True(score >= 50);
		TestGame.Do("wait 0.1");
		Assert.Contains("gameTimeLabel \"" + score + "\"", Show(Game));

		int n = Debug.history.Count;
		BreakGemStone();
		string res = UI + "ResultUI(Clone)/";
		Assert.Contains("result [result_dungeon]", Show(res));
		Assert.Contains("clearWave \"" + score + "\"", Show(res));
		Assert.Contains("Google Play: score " + score + " to dungeon", Debug.history.Skip(n));
		Assert.Equal(score, CCommon.maxDungeonScore);
		TestGame.Do("wait 1", "tap " + res + "BtnHome OnHomBtn", "wait 0.1");
		Assert.Contains("gridWeek/rankingItem_1/playerNameTxt \"Player\"", Show(lobby));
	}

	[Fact]
	public void Job15_DailyQuests()
	{
		ToWave();
		TestGame.Do("tap " + Hire, "tap " + Game + "unitUiGrid/UnitSlot(Clone)/upBtn OnUpgradeBtn", "tap " + Game + "skillBtnListSlot_0 OnBtnMe");
		TestGame.Do("tap " + Game + "BtnPause OnPauseBtn", "tap " + Game + "pauseUI/pausePanel/BtnHome OnHomeBtn", "tap " + Map + "DailyQuest/dailyQuestBtn OnDailyQuestBtn");
		string items = Map + "DailyQuest/popPanel/popWnd/MissionItem_";
		Assert.Contains("progressTxt \"1/50\"", Show(items + "3"));
		Assert.Contains("progressTxt \"1/5\"", Show(items + "2"));
		Assert.Contains("progressTxt \"1/5\"", Show(items + "5"));
		Assert.Contains("missionDetail \"Hire 50 heroes.\"", Show(items + "3"));

		// a dungeon played: its reward is there to take, once
		TestGame.Do("tap " + Map + "DailyQuest/BackBtnPanel OnClosePopBtn", "tap " + Map + "popBg/BtnInfinity OnDifficultyInfinityBtn",
			"tap " + UI + "LobbyUI(Clone)/BtnStart OnGameStartBtn", "wait 0.1");
		BreakGemStone();
		TestGame.Do("wait 1", "tap " + UI + "ResultUI(Clone)/BtnHome OnHomBtn", "tap " + UI + "LobbyUI(Clone)/DailyQuest/dailyQuestBtn OnDailyQuestBtn");
		items = UI + "LobbyUI(Clone)/DailyQuest/popPanel/popWnd/MissionItem_";
		Assert.Contains("getRewardBtn [btn_get] <button>", Show(items + "1"));
		int gem = CCommon.curGem;
		TestGame.Do("tap " + items + "1/getRewardBtn OnGetRewardBtn");
		Assert.Equal(gem + 5, PlayerPrefs.GetInt("gem"));
		Assert.Equal(-1, PlayerPrefs.GetInt("dailyQuest1"));
		Assert.Contains("DoneTxt [done]", Show(items + "1"));
		Assert.StartsWith("error", GameHost.Execute("tap " + items + "1/getRewardBtn OnGetRewardBtn"));
	}

	[Fact]
	public void Job16_InAppPurchase()
	{
		TestGame.ToTitle();
		TestGame.Do("tap " + UI + "StartFreeGem60(Clone)/popWnd/BtnOk OnOkBtn", "tap " + UI + "TitleUI(Clone)/BtnShop OnShopPopBtn");
		Assert.Contains("Purchase gem60 : failed", Logged("tap " + UI + "TitleUI(Clone)/ShopPop(Clone) OnIap_2_btn"));
		Assert.Equal(65, CCommon.curGem);
		AndroidInAppPurchaseManager.instance.CompletePurchase("gem60");
		Assert.Equal(65 + 180, CCommon.curGem);
		Assert.Equal(65 + 180, PlayerPrefs.GetInt("gem"));
	}

	[Fact]
	public void Job17_Offerwalls()
	{
		TestGame.ToTitle();
		int gem = CCommon.curGem;
		TapjoyUnity.Tapjoy.AddEarnedCurrency(7);
		Assert.Equal(gem + 7, CCommon.curGem);
		Assert.Equal(gem + 7, PlayerPrefs.GetInt("gem"));
		// Appang's points are asked for when the game comes back from the offerwall
		Nas.Plugin.Instance.AddPoint(4);
		UnityHost.SetApplicationPause(true);
		UnityHost.SetApplicationPause(false);
		Assert.Equal(gem + 11, CCommon.curGem);
		Assert.Equal(gem + 11, PlayerPrefs.GetInt("gem"));
	}

	[Fact]
	public void Job18_SaveAndLoad()
	{
		TestGame.ToTitle();
		string title = UI + "TitleUI(Clone)/";
		TestGame.Do("tap " + UI + "StartFreeGem60(Clone)/popWnd/BtnOk OnOkBtn", "tap " + title + "enBtn SetLanguageState", "tap " + title + "OnStateBtn setSndChangeState",
			"tap " + title + "BtnStageMode OnStageModeBtn");
		CloseDcPop();
		TestGame.Do("tap " + Stage + "1 OnWaveBtn", "tap " + UI + "GameUI(Clone) OnBuyGoldBtn", "tap " + Game + "unitUiGrid/UnitSlot(Clone)/upBtn OnUpgradeBtn",
			"tap " + Game + "upgBtnListSlot_1 OnUpgradeMaxFoodBtn", "tap " + Game + "skillBtnListSlot_0/upBtn OnUpgradeBtn", "tap " + Game + "getArtifactBtn OnRandomArtifact", "tap " + Hire, "wait 1.1");
		GameObject.Find("SummonGate(Clone)").SendMessage("SetDamage", new CDamageData { damage = 100, level = 1 });
		TestGame.Do("wait 2.1", "tap " + Game + "popNextWnd/rewardBtn_0 OnChestBtn");
		System.Func<string> progress = () => string.Join(" ", CCommon.curGem, CCommon.curGold, CCommon.maxStage[0], CCommon.starCollect[0, 0], CCommon.unitList[0].level,
			CCommon.upgrade[1].level, CCommon.skill[0].level, CCommon.artifactList[0].id, CCommon.artifactList[0].level, CCommon.dailyQuestCur[0], CCommon.dailyQuestCur[3], CCommon.dailyQuestCur[5], CCommon.kingsGift, CCommon.language, CCommon.volume);
		string before = progress();
		Assert.Matches(@"^\d+ [\d.]+ 2 3 2 1 2 \d+ 1 1 1 1 True japanese 0$", before);
		TestGame.Do("restart", "tap " + UI + "WarningUI(Clone) OnTouchScreen", "wait 0.1");
		Assert.Equal(before, progress());
		Assert.Contains("logoJp", Show(title));
		Assert.DoesNotContain("StartFreeGem60", Show());
	}

	[Fact]
	public void Job19_WebView()
	{
		TestGame.ToTitle();
		WebViewObject view = GameObject.Find("WebViewObject").GetComponent<WebViewObject>();
		Assert.Equal("http://www.gamehouse.example/banner/getmonster.html", view.url);
		view.CallFromPage("http://www.gamehouse.example/event");
		Assert.Equal("http://www.gamehouse.example/event", Application.openedURLs.Last());
	}

	[Fact]
	public void Job20_Achievements()
	{
		// the boss wave 10 (set up: reaching it takes long)
		ToMap();
		PlayerPrefs.SetInt("maxStage0", 10);
		TestGame.Do("restart", "tap " + UI + "WarningUI(Clone) OnTouchScreen", "tap " + UI + "TitleUI(Clone)/BtnStageMode OnStageModeBtn");
		CloseDcPop();
		TestGame.Do("tap " + Stage + "10 OnWaveBtn", "tap " + Hire, "wait 1.6", "tap " + Hire, "wait 1.6");
		GooglePlayConnection play = SA_Singleton<GooglePlayConnection>.instance;
		System.Func<string, float> progress = id => play.achievementProgress.TryGetValue(id, out float p) ? p : 0;
		play.unlockedAchievements.Remove("Clear1World");
		float knights = progress("HireKnight10000"), kills = progress("KillMonster10000"), bosses = progress("KillBoss2000");
		// the heroes' hits, as CUnit sends them: the boss, a monster, the gate
		CDamageData hit = new CDamageData { damage = 100000, level = 10 };
		GameObject.Find("boss_giant_slime(Clone)").SendMessage("SetDamage", hit);
		Tagged("Monster", "N_slime_").First().SendMessage("SetDamage", hit);
		GameObject.Find("SummonGate(Clone)").SendMessage("SetDamage", hit);
		TestGame.Do("wait 2.1");
		Assert.Equal(knights + 2, progress("HireKnight10000"));
		Assert.Equal(kills + 2, progress("KillMonster10000"));
		Assert.Equal(bosses + 1, progress("KillBoss2000"));
		Assert.Contains("Clear1World", play.unlockedAchievements);
	}
}
