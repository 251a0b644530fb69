// The rules the jobs rest on, played through the example's scene: each test takes the branches a rule has.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : IDisposable
{
	// the platform that a test sets is Android again for the next
	public void Dispose()
	{
		Application.platform = RuntimePlatform.Android;
	}

	const string UI = "UI Root/Camera/", Title = UI + "TitleUI(Clone)/", Map = UI + "MiniMapUI(Clone)/", Game = UI + "GameUI(Clone)/";

	// a fresh save through the warning screen and the intro to the title
	static void ToTitle()
	{
		TestGame.Boot();
		TestGame.Do("tap " + UI + "WarningUI(Clone) OnTouchScreen", "tap " + UI + "IntroUI(Clone)/BtnSkip OnSkipBtn");
	}

	// title → stage select (difficulty tab) → the stage's button
	static void Play(int stage, string tab = "OnDifficultyEasyBtn")
	{
		TestGame.Do("tap " + Title + "BtnStageMode OnStageModeBtn", "tap " + Map + "popBg/difficultModeBtn_0 " + tab,
			"tap " + Map + "Anchor/Panel/ScrollArea/Scroll View/stageBtnSet/stageBtn_" + stage + " OnWaveBtn");
	}

	static void Hit(string name, decimal damage, decimal level = 0, float direction = 0)
	{
		GameObject.Find(name).SendMessage("SetDamage", new CDamageData { damage = damage, level = level, direction = direction });
	}

	// the summon gate falls after gameTime seconds of play; returns the next-wave popup
	static string ClearAt(float gameTime)
	{
		TestGame.Do("wait 1.1");
		CCommon.gameTime = gameTime;	// a long wave without waiting it out
		Hit("SummonGate(Clone)", 1000000);
		return TestGame.Do("wait 2.1", "show " + Game + "popNextWnd");
	}

	[Theory]
	[InlineData(90f, 3)]
	[InlineData(120f, 2)]
	[InlineData(121f, 1)]
	public void StarsByClearTime(float time, int stars)
	{
		ToTitle();
		Play(1);
		string pop = ClearAt(time);
		Assert.Contains("starAni_" + (stars - 1) + " [", pop);
		Assert.Equal(1, pop.Split('\n').Count(l => l.Contains("starAni_")));
		TestGame.Do("tap " + Game + "popNextWnd/rewardBtn_0 OnChestBtn");
		Assert.Equal('0' + stars, PlayerPrefs.GetString("star0")[0]);
	}

	[Fact]
	public void ClearingUnlocksNextStageAndWorldAchievement()
	{
		GooglePlayConnection play = SA_Singleton<GooglePlayConnection>.instance;
		play.unlockedAchievements.Remove("Clear1World");	// kept across tests by the stand-in
		ToTitle();
		CCommon.maxStage[0] = 9;	// stages 1-8 cleared already
		Play(9);
		ClearAt(10);
		Assert.Equal(10, CCommon.maxStage[0]);
		Assert.DoesNotContain("Clear1World", play.unlockedAchievements);
		TestGame.Do("tap " + Game + "popNextWnd/rewardBtn_1 OnChestBtn", "wait 4.3", "tap " + Game + "popNextWnd/NextBtn/ButtonNext OnPopNextWaveBtn", "wait 0.5");
		Assert.Contains("\"WAVE 10\"", TestGame.Do("show " + Game + "curWave"));
		ClearAt(10);
		Assert.Contains("Clear1World", play.unlockedAchievements);
		Assert.DoesNotContain("Clear2World", play.unlockedAchievements);
		TestGame.Do("tap " + Game + "popNextWnd/rewardBtn_2 OnChestBtn", "restart", "wait 4", "tap " + Title + "BtnStageMode OnStageModeBtn");
		string map = TestGame.Do("show " + Map + "Anchor/Panel/ScrollArea/Scroll View/stageBtnSet");
		Assert.Contains("stageBtn_11 [stageBtn_normal] <button>\n", map);
		Assert.Contains("stageBtn_12 [stageBtn_normal] <button off>", map);
		Assert.Equal(11, PlayerPrefs.GetInt("maxStage0"));
	}

	[Fact]
	public void GoldDropByDifficultyAndGoldUpgrade()
	{
		string[] tabs = { "OnDifficultyEasyBtn", "OnDifficultyHardBtn", "OnDifficultyHellBtn", "OnDifficultyChallengeBtn" };
		decimal[] drops = { 8, 16, 32, 48 };
		for (int i = 0; i < tabs.Length; i++)
		{
			ToTitle();
			Play(1, tabs[i]);
			Assert.Equal(drops[i], CCommon.goldDrop);
		}
		CCommon.curGold = 500;	// the gold of a few waves
		TestGame.Do("wait 0.1", "tap " + Game + "upgBtnListSlot_2 OnUpgradeGainGoldBtn", "tap " + Game + "BtnPause OnPauseBtn",
			"tap " + Game + "pauseUI/pausePanel/BtnRetry OnRetryBtn", "wait 3.5");
		Assert.Equal(1, CCommon.upgrade[2].level);
		Assert.Equal(48 * 1.1m, CCommon.goldDrop);
		decimal gold = CCommon.curGold;
		GameObject monster = GameObject.FindGameObjectsWithTag("Monster").First(m => m.GetComponent<CMonster>() != null);
		monster.SendMessage("SetDamage", new CDamageData { damage = 100000, level = 1 });
		Assert.Equal(gold + 48 * 1.1m, CCommon.curGold);
	}

	[Fact]
	public void ChallengeEndsAt180Seconds()
	{
		ToTitle();
		Play(1, "OnDifficultyChallengeBtn");
		CCommon.gameTime = 179.5f;	// the challenge's time limit nearly spent
		Assert.DoesNotContain("ResultUI(Clone)", TestGame.Do("wait 0.2", "show"));
		Assert.Contains("ResultUI(Clone)/defeat", TestGame.Do("wait 4", "show"));
	}

	[Fact]
	public void ArtifactValueAndPriceDiscount()
	{
		ToTitle();
		Play(1);
		CCommon.curGem = 300;	// the gems of many waves
		string slot = Game + "unitUiGrid/UnitSlot(Clone)[1]/upBtn", price = Game + "artifactUiGrid/ArtifactItem(Clone)[1]";
		Assert.Contains("\"30\"", TestGame.Do("wait 0.1", "show " + slot + "/price"));
		for (int i = 0; i < 6; i++)
			TestGame.Do("tap " + Game + "getArtifactBtn OnRandomArtifact", "wait 0.1");
		Assert.Equal(300 - (10 + 25 + 40 + 55 + 70 + 85), CCommon.curGem);
		Assert.Contains("getArtifactBtn <button off>", TestGame.Do("show " + Game + "getArtifactBtn"));
		TestGame.Do("tap " + price + " OnBtnMe", "tap " + price + " OnBtnMe", "wait 0.1");
		Assert.Equal(0, CCommon.curGem);
		string item = TestGame.Do("show " + price);
		Assert.Contains("value \"+ 6.00 %\"", item);
		Assert.Contains("grade \"3/10\"", item);
		Assert.Contains("\"28\"", TestGame.Do("show " + slot + "/price"));
		TestGame.Do("tap " + slot + " OnUpgradeBtn");
		Assert.Equal(300 - 30 * 0.94m, CCommon.curGold);
		Assert.Equal(1, PlayerPrefs.GetInt("unit1"));
	}

	[Theory]
	[InlineData(9, "", "slime", "")]
	[InlineData(10, "boss_giant_slime", "slime", "")]
	[InlineData(11, "", "goblin", "PlayerTowerArcher")]
	[InlineData(40, "boss_beast_master2", "zombie|ghost|ghoul", "MonsterTowerArcher NeutralTowerArcher")]
	public void StageDataBossesMonstersTowers(int stage, string boss, string group, string towers)
	{
		ToTitle();
		CCommon.maxStage[0] = stage;	// the stages before cleared
		Play(stage);
		TestGame.Do("wait 3.5");
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster").Where(m => m.GetComponent<CMonster>() != null).ToArray();
		Assert.Equal(boss, string.Join(" ", monsters.Where(m => m.name.StartsWith("boss_")).Select(m => m.name.Replace("(Clone)", ""))));
		Assert.Contains(monsters, m => !m.name.StartsWith("boss_"));
		Assert.All(monsters.Where(m => !m.name.StartsWith("boss_")), m => Assert.Matches(group, m.name));
		Assert.Equal(towers, string.Join(" ", new[] { "Player", "Monster", "Neutral" }.SelectMany(t => GameObject.FindGameObjectsWithTag(t))
			.Select(o => o.name.Replace("(Clone)", "")).Where(n => n.Contains("Tower"))));
	}

	[Fact]
	public void DailyQuestCapsAndResetsNextDay()
	{
		string quest = Map + "DailyQuest/", item = quest + "popPanel/popWnd/MissionItem_5";
		ToTitle();
		Play(1);
		CCommon.curGold = 100000;	// the gold of many waves
		for (int i = 0; i < 6; i++)
			TestGame.Do("wait 0.1", "tap " + Game + "unitUiGrid/UnitSlot(Clone)/upBtn OnUpgradeBtn");
		Assert.Equal(7, CCommon.unitList[0].level);
		Assert.Equal(5, CCommon.dailyQuestCur[5]);
		TestGame.Do("tap " + Game + "BtnPause OnPauseBtn", "tap " + Game + "pauseUI/pausePanel/BtnHome OnHomeBtn", "tap " + quest + "dailyQuestBtn OnDailyQuestBtn");
		int gems = CCommon.curGem;
		TestGame.Do("tap " + item + "/getRewardBtn OnGetRewardBtn", "wait 0.1");
		Assert.Equal(gems + 2, CCommon.curGem);
		Assert.Contains("DoneTxt [done]", TestGame.Do("show " + item));
		TestGame.Do("tap " + Map + "Anchor/Panel/ScrollArea/Scroll View/stageBtnSet/stageBtn_1 OnWaveBtn", "wait 0.1", "tap " + Game + "unitUiGrid/UnitSlot(Clone)/upBtn OnUpgradeBtn");
		Assert.Equal(8, CCommon.unitList[0].level);
		Assert.Equal(-1, PlayerPrefs.GetInt("dailyQuest5"));
		TestGame.Do("restart", "wait 4", "tap " + Title + "DailyQuest/dailyQuestBtn OnDailyQuestBtn");
		Assert.Contains("DoneTxt [done]", TestGame.Do("show " + Title + "DailyQuest/popPanel/popWnd/MissionItem_5"));
		PlayerPrefs.SetInt("dailyQuestDate", int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd")));	// saved yesterday
		TestGame.Do("restart", "wait 4", "tap " + Title + "DailyQuest/dailyQuestBtn OnDailyQuestBtn", "wait 0.1");
		Assert.Contains("progressTxt \"0/5\"", TestGame.Do("show " + Title + "DailyQuest/popPanel/popWnd/MissionItem_5"));
		Assert.All(CCommon.dailyQuestCur, c => Assert.Equal(0, c));
	}

	[Theory]
	[InlineData(RuntimePlatform.Android)]
	[InlineData(RuntimePlatform.IPhonePlayer)]
	public void PurchaseNotPaidUntilCompleted(RuntimePlatform platform)
	{
		Application.platform = platform;
		ToTitle();
		TestGame.Do("tap " + Title + "BtnShop OnShopPopBtn");
		int gems = CCommon.curGem, log = Debug.history.Count;
		for (int i = 1; i <= 5; i++)	// the five purchase buttons (each shows its price label)
			TestGame.Do("tap " + Title + "ShopPop(Clone)/iapPrice_" + (i - 1) + " OnIap_" + i + "_btn");
		Assert.Equal(gems, CCommon.curGem);
		Assert.Equal(new[] { "gem30", "gem60", "gem140", "gem480", "gem900" }.Select(s => "Purchase " + s + " : failed"),
			Debug.history.Skip(log).Where(l => l.StartsWith("Purchase ")));
		if (platform == RuntimePlatform.Android)
			AndroidInAppPurchaseManager.instance.CompletePurchase("gem140");
		else
			IOSInAppPurchaseManager.instance.CompletePurchase("gem140");
		Assert.Equal(gems + 420, PlayerPrefs.GetInt("gem"));
	}

	// the gem stone falls: game over → result screen
	static string Defeat()
	{
		TestGame.Do("wait 0.5");
		Hit("GemStone(Clone)", 1000000);
		return TestGame.Do("wait 3.2", "show " + UI + "ResultUI(Clone)");
	}

	[Fact]
	public void ShareRewardOnlyAfterThreeHours()
	{
		string share = "tap " + UI + "ResultUI(Clone)/BtnShare OnShareBtn";
		ToTitle();
		Play(1);
		Assert.Contains("shareTip ", Defeat());
		int gems = CCommon.curGem;
		TestGame.Do(share);
		Assert.Equal(gems + 1, PlayerPrefs.GetInt("gem"));
		Assert.DoesNotContain("shareTip ", TestGame.Do("show " + UI + "ResultUI(Clone)"));
		TestGame.Do(share);
		Assert.Equal(gems + 1, CCommon.curGem);
		PlayerPrefs.SetString("sharetime", DateTime.Now.AddHours(-4).Ticks.ToString());	// shared 4 hours ago
		TestGame.Do("restart", "wait 4");
		Play(1);
		Assert.Contains("shareTip ", Defeat());
		TestGame.Do(share);
		Assert.Equal(gems + 2, CCommon.curGem);
	}

	[Fact]
	public void KingsGiftOnlyOnce()
	{
		ToTitle();
		Assert.Contains("StartFreeGem60(Clone)", TestGame.Do("show"));
		TestGame.Do("tap " + UI + "StartFreeGem60(Clone)/popWnd/BtnOk OnOkBtn", "wait 0.2",
			"tap " + Title + "BtnStageMode OnStageModeBtn", "tap " + Map + "BtnBack OnBackBtn");
		Assert.Contains("TitleUI(Clone)", TestGame.Do("show"));
		Assert.DoesNotContain("StartFreeGem60", TestGame.Do("show"));
		Assert.Equal(65, CCommon.curGem);
		TestGame.Do("restart", "wait 4");
		Assert.Contains("TitleUI(Clone)", TestGame.Do("show"));
		Assert.DoesNotContain("StartFreeGem60", TestGame.Do("show"));
		Assert.Equal(65, CCommon.curGem);
	}

	static decimal HpAfter(CUnit unit, decimal damage, decimal level)
	{
		unit.gameObject.SendMessage("SetDamage", new CDamageData { damage = damage, level = level });
		return unit.hp;
	}

	[Fact]
	public void DamageReductionAndDeath()
	{
		GooglePlayConnection play = SA_Singleton<GooglePlayConnection>.instance;
		ToTitle();
		CCommon.maxStage[0] = 10;	// stages 1-9 cleared already
		Play(10);
		TestGame.Do("tap " + Game + "unitUiGrid/UnitSlot(Clone) OnBtnMe", "wait 3.5");
		CMonster[] monsters = GameObject.FindGameObjectsWithTag("Monster").Select(m => m.GetComponent<CMonster>()).Where(m => m != null).ToArray();
		CUnit boss = monsters.Single(m => m.name.StartsWith("boss_")), monster = monsters.First(m => m != boss);
		CUnit knight = GameObject.Find("Player_Knight(Clone)").GetComponent<CPlayer>();
		// a level 10 monster: 230 hp, defense 10; damage * (1 - 6 * level / (attacker level * 10), at least 0.1) * 100 / (100 + defense), at least 1
		Assert.Equal(230 - 100m * 100 / 110, HpAfter(monster, 100, 0));
		Assert.Equal(230 - 100m * 100 / 110 - 100m * 0.4m * 100 / 110, HpAfter(monster, 100, 10));
		Assert.Equal(230 - 100m * 100 / 110 - 100m * 0.4m * 100 / 110 - 100m * 0.1m * 100 / 110, HpAfter(monster, 100, 5));
		Assert.Equal(230 - 100m * 100 / 110 - 100m * 0.4m * 100 / 110 - 100m * 0.1m * 100 / 110 - 1, HpAfter(monster, 0.001m, 10));
		// a level 1 knight: 100 hp, defense 5
		Assert.Equal(100 - 10m * 0.4m * 100 / 105, HpAfter(knight, 10, 1));
		int quest = CCommon.dailyQuestCur[4], alive = CCommon.curMonsterCnt;
		Assert.Equal(0, HpAfter(monster, 100000, 1));
		Assert.Equal(0, HpAfter(knight, 100000, 1));
		TestGame.Do("wait 0.1");
		Assert.True(monster == null && knight == null);
		Assert.Equal(1, CCommon.ar_killMonster);
		Assert.Equal(0, CCommon.ar_killBoss);
		Assert.Equal(quest + 1, CCommon.dailyQuestCur[4]);
		Assert.Equal(alive - 1, CCommon.curMonsterCnt);
		Assert.Equal(0, HpAfter(boss, 10000000, 1));
		Assert.Equal(2, CCommon.ar_killMonster);
		Assert.Equal(1, CCommon.ar_killBoss);
		float kills, bosses;
		play.achievementProgress.TryGetValue("KillMonster10000", out kills);
		play.achievementProgress.TryGetValue("KillBoss2000", out bosses);
		ClearAt(10);
		Assert.Equal(kills + 2, play.achievementProgress["KillMonster10000"]);
		Assert.Equal(bosses + 1, play.achievementProgress["KillBoss2000"]);
		Assert.Equal(0, CCommon.ar_killMonster);
	}

	[Fact]
	public void NeutralTowerGoesToTheSideThatWinsIt()
	{
		ToTitle();
		CCommon.maxStage[0] = 40;	// stages 1-39 cleared already
		Play(40);
		TestGame.Do("wait 0.1");
		GameObject tower = GameObject.Find("NeutralTowerArcher(Clone)");
		Func<string> sides = () => tower.tag + " " + LayerMask.LayerToName(tower.layer) + " " + string.Join("", Enumerable.Range(0, 3).Select(i => tower.transform.FindChild("tower_" + i).gameObject.activeSelf ? i.ToString() : ""));
		Assert.Equal("Neutral Default 2", sides());
		// hp starts at half of 80 + 80 * 20 * level 40 = 64080; monsters' hits lower it, heroes' raise it
		Hit(tower.name, 10000, 1, -1);
		Hit(tower.name, 40000, 1, 1);
		Assert.Equal("Neutral Default 2", sides());
		Hit(tower.name, 2100, 1, 1);
		Assert.Equal("Player Player 0", sides());
		Hit(tower.name, 64000, 1, -1);
		Assert.Equal("Player Player 0", sides());
		Hit(tower.name, 100, 1, -1);
		Assert.Equal("Monster Monster 1", sides());
	}

	[Fact]
	public void DungeonHarderEvery15SecondsAndBossEvery200Monsters()
	{
		ToTitle();
		TestGame.Do("tap " + Title + "BtnDungeonMode OnDungeonModeBtn", "tap " + UI + "LobbyUI(Clone)/BtnStart OnGameStartBtn", "wait 14.9");
		Assert.Equal(new[] { 40, 50, 1 }, new[] { CCommon.curStageData.maxMonster, CCommon.curStageData.monsterLevel, CCommon.curStage });
		TestGame.Do("wait 0.2");
		Assert.Equal(new[] { 41, 51, 2 }, new[] { CCommon.curStageData.maxMonster, CCommon.curStageData.monsterLevel, CCommon.curStage });
		Assert.Equal(12, CCommon.goldDrop);
		Func<CMonster[]> monsters = () => GameObject.FindGameObjectsWithTag("Monster").Select(m => m.GetComponent<CMonster>()).Where(m => m != null).ToArray();
		TestGame.Do("wait 0.6");
		Assert.Equal(51, monsters().Last().level);
		// kill every monster as it comes (the killed ones are counted) until 200 came out of the gate
		for (int frames = 0; CCommon.ar_killMonster + CCommon.curMonsterCnt < 200 && frames < 1000; frames++)
		{
			Assert.DoesNotContain(monsters(), m => m.name.StartsWith("boss_"));
			foreach (CMonster m in monsters())
				m.gameObject.SendMessage("SetDamage", new CDamageData { damage = 10000000, level = 1 });
			TestGame.Do("wait 0.2");
		}
		Assert.Equal(200, CCommon.ar_killMonster + CCommon.curMonsterCnt);
		Assert.Contains(monsters(), m => m.name.StartsWith("boss_"));
		Assert.Contains("GameUI(Clone)", TestGame.Do("show"));
	}

	[Fact]
	public void SaveAndLoadRoundTrip()
	{
		ToTitle();
		TestGame.Do("tap " + Title + "enBtn SetLanguageState", "tap " + Title + "OnStateBtn setSndChangeState");
		Play(1);
		CCommon.curGold = 100000;	// the gold of many waves
		TestGame.Do("wait 0.1", "tap " + Game + "getArtifactBtn OnRandomArtifact", "wait 0.1");
		string artifact = Game + "artifactUiGrid/ArtifactItem(Clone)" + (CCommon.artifactList[0].id > 1 ? "[" + (CCommon.artifactList[0].id - 1) + "]" : "");
		TestGame.Do("tap " + artifact + " OnBtnMe", "tap " + Game + "skillBtnListSlot_0/upBtn OnUpgradeBtn", "tap " + Game + "upgBtnListSlot_1 OnUpgradeMaxFoodBtn",
			"tap " + Game + "unitUiGrid/UnitSlot(Clone)/upBtn OnUpgradeBtn", "tap " + Game + "skillBtnListSlot_0 OnBtnMe", "tap " + Game + "unitUiGrid/UnitSlot(Clone) OnBtnMe");
		ClearAt(100);
		TestGame.Do("tap " + Game + "popNextWnd/rewardBtn_0 OnChestBtn", "restart", "wait 4");
		string title = TestGame.Do("show " + Title);
		Assert.Contains("jpBtn [lang_jp]", title);
		Assert.Contains("OffStateBtn [sound_off]", title);
		Assert.DoesNotContain("OnStateBtn", title);
		TestGame.Do("tap " + Title + "DailyQuest/dailyQuestBtn OnDailyQuestBtn", "wait 0.1");
		string quests = TestGame.Do("show " + Title + "DailyQuest/popPanel/popWnd");
		foreach (string q in new[] { "0/progressTxt \"1/3", "2/progressTxt \"1/5", "3/progressTxt \"1/50", "5/progressTxt \"1/5" })
			Assert.Contains("MissionItem_" + q, quests);
		string stars = TestGame.Do("tap " + Title + "BtnStageMode OnStageModeBtn", "show " + Map + "Anchor/Panel/ScrollArea/Scroll View/stageBtnSet/stageBtn_1");
		Assert.Equal(2, stars.Split('\n').Count(l => l.EndsWith("[star]")));
		TestGame.Do("tap " + Map + "Anchor/Panel/ScrollArea/Scroll View/stageBtnSet/stageBtn_1 OnWaveBtn", "wait 0.1");
		Assert.Contains("LV.2", TestGame.Do("show " + Game + "unitUiGrid/UnitSlot(Clone)/unitInfo/level"));
		Assert.Contains("LV.2", TestGame.Do("show " + Game + "skillBtnListSlot_0/level"));
		Assert.Contains("LV.1", TestGame.Do("show " + Game + "upgBtnListSlot_1/level"));
		Assert.Contains("\"11\"", TestGame.Do("show " + Game + "maxMeat"));
		Assert.Contains("\"2/10\"", TestGame.Do("show " + artifact + "/grade"));
	}

	[Fact]
	public void SpeedAndGemPurchasesInAWave()
	{
		string slot = "tap " + Game + "unitUiGrid/UnitSlot(Clone)", mage = slot + "[7] OnBtnMe", knight = slot + " OnBtnMe", archer = slot + "[1] OnBtnMe";
		Func<string, bool> shown = path => TestGame.Do("show " + UI).Contains(Game + path + " ");
		ToTitle();
		Play(1);
		CCommon.curGem = 4;	// the rest spent elsewhere
		TestGame.Do("wait 0.1", slot + "[7]/upBtn OnUpgradeBtn", slot + "[1]/upBtn OnUpgradeBtn", "tap " + Game + "skillBtnListSlot_0 OnBtnMe", "wait 0.1");
		Assert.True(shown("resetSkillCoolBtn"));
		TestGame.Do("tap " + Game + "resetSkillCoolBtn OnResetSkillCoolBtn", "wait 0.1");
		Assert.Equal(1, CCommon.curGem);
		Assert.Equal(0, CCommon.skill[0].coolTime);
		TestGame.Do("tap " + Game + "skillBtnListSlot_0 OnBtnMe", "wait 0.1");
		Assert.False(shown("resetSkillCoolBtn"));
		Assert.False(shown("buyFoodBtn"));
		TestGame.Do(mage, knight, archer, "wait 0.1");
		Assert.True(shown("buyFoodBtn"));
		TestGame.Do("tap " + Game + "buyFoodBtn OnBuyFoodBtn", "wait 0.1");
		Assert.Equal(new[] { 0, 10 }, new[] { PlayerPrefs.GetInt("gem"), CCommon.curMeat });
		TestGame.Do("wait 1.6", mage, knight, archer, "wait 0.1");
		Assert.True(CCommon.curMeat < 5);
		Assert.False(shown("buyFoodBtn"));
		float time = CCommon.gameTime;
		TestGame.Do("tap " + Game + "BtnSpeed OnSpeedBtn", "wait 1");
		Assert.Equal(1.6f, CCommon.gameTime - time, 1);
		Assert.True(shown("speedDoubleBtn") && !shown("speedDefaultBtn"));
		Defeat();
		Assert.False(CCommon.isDoubleSpeed);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void BackKeyOnTitleAsksAndNoKeepsPlaying()
	{
		ToTitle();
		int dialogs = AndroidDialog.openDialogs.Count, log = Debug.history.Count;
		TestGame.Do("key Escape");
		Assert.Equal(dialogs + 1, AndroidDialog.openDialogs.Count);
		Assert.Equal("Quit?", AndroidDialog.openDialogs.Last().title);
		TestGame.Do("answer NO", "wait 0.5");
		Assert.Equal(dialogs, AndroidDialog.openDialogs.Count);
		Assert.DoesNotContain("Application.Quit", Debug.history.Skip(log));
		Assert.Contains("TitleUI(Clone)/BtnStageMode <button>", TestGame.Do("show"));
		TestGame.Do("tap " + Title + "BtnStageMode OnStageModeBtn");
		Assert.Contains("MiniMapUI(Clone)", TestGame.Do("show"));
	}
}
