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
		TestGame.ToTitle();
		Play(1);
		string pop = ClearAt(time);
		Assert.Contains("starAni_" + (stars - 1) + " [", pop);
		Assert.Equal(1, pop.Split('\n').Count(l => l.Contains("starAni_")));
		TestGame.Do("tap " + Game + "popNextWnd/rewardBtn_0 OnChestBtn");
		Assert.Equal('0' + stars, PlayerPrefs.GetString("star0")[0]);
	}

	[Fact]
	public void ClearingUnlocksOnlyFurtherStagesAndWorldPastTen()
	{
		GooglePlayConnection play = SA_Singleton<GooglePlayConnection>.instance;
		play.unlockedAchievements.Remove("Clear1World");	// kept across tests by the stand-in
		TestGame.ToTitle();
		CCommon.maxStage[0] = 9;	// stages 1-8 cleared already
		Play(9);
		ClearAt(10);
		Assert.Equal(10, CCommon.maxStage[0]);
		Assert.DoesNotContain("Clear1World", play.unlockedAchievements);
		// an earlier stage cleared again
		TestGame.Do("tap " + Game + "popNextWnd/rewardBtn_1 OnChestBtn", "restart", "wait 4");
		Play(3);
		ClearAt(10);
		Assert.Equal(10, CCommon.maxStage[0]);
	}

	[Fact]
	public void GoldDropByDifficultyAndGoldUpgrade()
	{
		string[] tabs = { "OnDifficultyEasyBtn", "OnDifficultyHardBtn", "OnDifficultyHellBtn", "OnDifficultyChallengeBtn" };
		decimal[] drops = { 8, 16, 32, 48 };
		for (int i = 0; i < tabs.Length; i++)
		{
			TestGame.ToTitle();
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
		TestGame.ToTitle();
		Play(1, "OnDifficultyChallengeBtn");
		CCommon.gameTime = 179.5f;	// the challenge's time limit nearly spent
		Assert.DoesNotContain("ResultUI(Clone)", TestGame.Do("wait 0.2", "show"));
		Assert.Contains("ResultUI(Clone)/defeat", TestGame.Do("wait 4", "show"));
	}

	[Fact]
	public void ArtifactValueAndPriceDiscount()
	{
		TestGame.ToTitle();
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
		Assert.Contains("grade \"3/10\"", TestGame.Do("show " + price));
		Assert.Contains("\"28\"", TestGame.Do("show " + slot + "/price"));
		TestGame.Do("tap " + slot + " OnUpgradeBtn");
		Assert.Equal(300 - 30 * 0.94m, CCommon.curGold);
		Assert.Equal(1, PlayerPrefs.GetInt("unit1"));
	}

	[Theory]
	[InlineData(9, "", "slime", "", "bg_area_1")]
	[InlineData(10, "boss_giant_slime", "slime", "", "bg_area_1")]
	[InlineData(11, "", "goblin", "PlayerTowerArcher", "bg_area_1")]
	[InlineData(40, "boss_beast_master2", "zombie|ghost|ghoul", "MonsterTowerArcher NeutralTowerArcher", "bg_area_2")]
	public void StageDataBossesMonstersTowers(int stage, string boss, string group, string towers, string bg)
	{
		TestGame.ToTitle();
		CCommon.maxStage[0] = stage;	// the stages before cleared
		Play(stage);
		TestGame.Do("wait 3.5");
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster").Where(m => m.GetComponent<CMonster>() != null).ToArray();
		Assert.Equal(boss, string.Join(" ", monsters.Where(m => m.name.StartsWith("boss_")).Select(m => m.name.Replace("(Clone)", ""))));
		Assert.Contains(monsters, m => !m.name.StartsWith("boss_"));
		Assert.All(monsters.Where(m => !m.name.StartsWith("boss_")), m => Assert.Matches(group, m.name));
		Assert.Equal(towers, string.Join(" ", new[] { "Player", "Monster", "Neutral" }.SelectMany(t => GameObject.FindGameObjectsWithTag(t))
			.Select(o => o.name.Replace("(Clone)", "")).Where(n => n.Contains("Tower"))));
		Assert.NotNull(GameObject.Find(bg + "(Clone)"));
	}

	[Theory]
	[InlineData("OnDifficultyEasyBtn", false, false)]
	[InlineData("OnDifficultyHardBtn", true, false)]
	[InlineData("OnDifficultyHellBtn", true, true)]
	public void VampiresFromHardAndWitchesFromHell(string tab, bool vampires, bool witches)
	{
		TestGame.ToTitle();
		Play(1, tab);
		CCommon.curStageData.monsterCreateDelay = 0.2f;	// thirty monsters without waiting for them
		CCommon.curStageData.maxMonster = 100;
		TestGame.Do("wait 10");
		string[] names = GameObject.FindGameObjectsWithTag("Monster").Select(m => m.name).ToArray();
		Assert.True(names.Length > 30);
		Assert.Equal(vampires, names.Any(n => n.StartsWith("Vampire")));
		Assert.Equal(witches, names.Any(n => n.StartsWith("B_Witch")));
	}

	[Fact]
	public void DailyQuestCapsAndResetsNextDay()
	{
		string item = Map + "DailyQuest/popPanel/popWnd/MissionItem_3", hire = "tap " + Game + "unitUiGrid/UnitSlot(Clone) OnBtnMe";
		TestGame.ToTitle();
		Play(1);
		CCommon.dailyQuestCur[3] = 49;	// 49 heroes hired today
		TestGame.Do("wait 0.1", hire, "wait 1.6", hire);
		Assert.Equal(50, CCommon.dailyQuestCur[3]);
		TestGame.Do("tap " + Game + "BtnPause OnPauseBtn", "tap " + Game + "pauseUI/pausePanel/BtnHome OnHomeBtn", "tap " + Map + "DailyQuest/dailyQuestBtn OnDailyQuestBtn");
		decimal gold = CCommon.curGold;
		TestGame.Do("tap " + item + "/getRewardBtn OnGetRewardBtn");
		Assert.Equal(gold + 5000, CCommon.curGold);
		TestGame.Do("tap " + Map + "Anchor/Panel/ScrollArea/Scroll View/stageBtnSet/stageBtn_1 OnWaveBtn", "wait 0.1", hire);
		Assert.Equal(-1, CCommon.dailyQuestCur[3]);
		PlayerPrefs.SetInt("dailyQuestDate", int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd")));	// saved yesterday
		TestGame.Do("restart", "wait 4", "tap " + Title + "DailyQuest/dailyQuestBtn OnDailyQuestBtn", "wait 0.1");
		Assert.Contains("progressTxt \"0/50\"", TestGame.Do("show " + Title + "DailyQuest/popPanel/popWnd/MissionItem_3"));
		Assert.All(CCommon.dailyQuestCur, c => Assert.Equal(0, c));
	}

	[Fact]
	public void PurchaseOnIPhoneNotPaidUntilCompleted()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		TestGame.ToTitle();
		TestGame.Do("tap " + Title + "BtnShop OnShopPopBtn");
		int gems = CCommon.curGem, log = Debug.history.Count;
		for (int i = 1; i <= 5; i++)	// the five purchase buttons (each shows its price label)
			TestGame.Do("tap " + Title + "ShopPop(Clone)/iapPrice_" + (i - 1) + " OnIap_" + i + "_btn");
		Assert.Equal(gems, CCommon.curGem);
		Assert.Equal(new[] { "gem30", "gem60", "gem140", "gem480", "gem900" }.Select(s => "Purchase " + s + " : failed"),
			Debug.history.Skip(log).Where(l => l.StartsWith("Purchase ")));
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
		TestGame.ToTitle();
		CCommon.lastShareTicketTime = DateTime.Now.AddMinutes(-179).Ticks;	// shared 2 h 59 min ago
		Play(1);
		Assert.DoesNotContain("shareTip ", Defeat());
		int gems = CCommon.curGem;
		TestGame.Do(share);
		Assert.Equal(gems, CCommon.curGem);
		CCommon.lastShareTicketTime = DateTime.Now.AddMinutes(-181).Ticks;	// 3 h 1 min ago
		TestGame.Do("tap " + UI + "ResultUI(Clone)/BtnRetry OnTryAgainBtn");
		Assert.Contains("shareTip ", Defeat());
		TestGame.Do(share);
		Assert.Equal(gems + 1, CCommon.curGem);
	}

	static decimal HpAfter(CUnit unit, decimal damage, decimal level)
	{
		unit.gameObject.SendMessage("SetDamage", new CDamageData { damage = damage, level = level });
		return unit.hp;
	}

	[Fact]
	public void DamageReductionAndDeath()
	{
		TestGame.ToTitle();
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
	}

	[Fact]
	public void NeutralTowerGoesToTheSideThatWinsIt()
	{
		TestGame.ToTitle();
		CCommon.maxStage[0] = 40;	// stages 1-39 cleared already
		Play(40);
		TestGame.Do("wait 0.1");
		GameObject tower = GameObject.Find("NeutralTowerArcher(Clone)");
		Func<string> sides = () => tower.tag + " " + new[] { "Default", "Player", "Monster" }.First(n => LayerMask.NameToLayer(n) == tower.layer) + " " + string.Join("", Enumerable.Range(0, 3).Select(i => tower.transform.FindChild("tower_" + i).gameObject.activeSelf ? i.ToString() : ""));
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
		TestGame.ToTitle();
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
	public void SpeedAndGemPurchasesInAWave()
	{
		string slot = "tap " + Game + "unitUiGrid/UnitSlot(Clone)", mage = slot + "[7] OnBtnMe", knight = slot + " OnBtnMe", archer = slot + "[1] OnBtnMe";
		Func<string, bool> shown = path => TestGame.Do("show " + UI).Contains(Game + path + " ");
		TestGame.ToTitle();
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
		TestGame.ToTitle();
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
