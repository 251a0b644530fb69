// The rules the jobs rest on, played through the example's scene: each test takes the branches a rule has.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// xUnit makes a new instance for each test and calls Dispose after it, so the platform is reset
/// even when an assert throws.
/// </summary>
public class RuleTests : IDisposable
{
	// the platform that a test sets is Android again for the next
	public void Dispose()
	{
		Application.platform = RuntimePlatform.Android;
	}

	// the summon gate falls after gameTime seconds of play; returns the next-wave popup
	static string ClearAt(float gameTime)
	{
		Do("wait 1.1");
		CCommon.gameTime = gameTime;	// a long wave without waiting it out
		Hit("SummonGate(Clone)", 1000000);
		return Do("wait 2.1", "show " + Game + "popNextWnd");
	}

	[Theory]
	[InlineData(90f, 3)]
	[InlineData(120f, 2)]
	[InlineData(121f, 1)]
	public void StarsByClearTime(float time, int stars)
	{
		ToWave();
		string pop = ClearAt(time);
		// The popup shows a single star animation, numbered from 0: three stars is starAni_2.
		Assert.Contains("starAni_" + (stars - 1) + " [", pop);
		Assert.Equal(1, pop.Split('\n').Count(l => l.Contains("starAni_")));
		Do("tap " + Game + "popNextWnd/rewardBtn_0 OnChestBtn");
		// The char widens to int, so this compares character codes: 3 stars has to be saved as '3'
		// at the start of "star0".
		Assert.Equal('0' + stars, PlayerPrefs.GetString("star0")[0]);
	}

	[Fact]
	public void ClearingUnlocksOnlyFurtherStagesAndWorldPastTen()
	{
		GooglePlayConnection play = SA_Singleton<GooglePlayConnection>.instance;
		play.unlockedAchievements.Remove("Clear1World");	// kept across tests by the stand-in
		ToWave(9);
		ClearAt(10);
		// Clearing stage 9 opens stage 10, yet the world achievement waits until a stage past ten
		// is cleared.
		Assert.Equal(10, CCommon.maxStage[0]);
		Assert.DoesNotContain("Clear1World", play.unlockedAchievements);
		// an earlier stage cleared again
		ToWave(3);
		CCommon.maxStage[0] = 10;	// stages 1-9 cleared already
		ClearAt(10);
		// Replaying an earlier stage never lowers the furthest stage reached.
		Assert.Equal(10, CCommon.maxStage[0]);
	}

	[Fact]
	public void GoldDropByDifficultyAndGoldUpgrade()
	{
		string[] tabs = { "OnDifficultyEasyBtn", "OnDifficultyHardBtn", "OnDifficultyHellBtn", "OnDifficultyChallengeBtn" };
		// The base gold per kill for each tab, in the order of tabs.
		decimal[] drops = { 8, 16, 32, 48 };
		for (int i = 0; i < tabs.Length; i++)
		{
			ToWave(1, tabs[i]);
			Assert.Equal(drops[i], CCommon.goldDrop);
		}
		CCommon.curGold = 500;	// the gold of a few waves
		// The loop leaves the challenge tab chosen, so the retried wave drops 48 as its base; one
		// gold upgrade level adds 10 %, 48 * 1.1 = 52.8.
		Do("wait 0.1", "tap " + Game + "upgBtnListSlot_2 OnUpgradeGainGoldBtn", "tap " + Game + "BtnPause OnPauseBtn",
			"tap " + Game + "pauseUI/pausePanel/BtnRetry OnRetryBtn", "wait 3.5");
		Assert.Equal(1, CCommon.upgrade[2].level);
		Assert.Equal(48 * 1.1m, CCommon.goldDrop);
		decimal gold = CCommon.curGold;
		Hit(Monsters()[0].name, 100000, 1);
		// A single kill pays exactly one drop, with its fraction kept.
		Assert.Equal(gold + 48 * 1.1m, CCommon.curGold);
	}

	[Fact]
	public void ChallengeEndsAt180Seconds()
	{
		ToWave(1, "OnDifficultyChallengeBtn");
		CCommon.gameTime = 179.5f;	// the challenge's time limit nearly spent
		// 179.5 + 0.2 s is still inside the limit; the defeat screen comes a few seconds after
		// 180.
		Assert.DoesNotContain("ResultUI(Clone)", Do("wait 0.2", "show"));
		Assert.Contains("ResultUI(Clone)/defeat", Do("wait 4", "show"));
	}

	// home from a boss wave before its boss comes (3 s): no boss follows to the stage select
	[Fact]
	public void LeavingABossWaveEarlyLeavesNoBoss()
	{
		ToWave(10);
		// The 3.5 s wait passes the moment the boss would have come.
		Do("tap " + Game + "BtnPause OnPauseBtn", "tap " + Game + "pauseUI/pausePanel/BtnHome OnHomeBtn", "wait 3.5");
		Assert.Null(GameObject.Find("boss_giant_slime(Clone)"));
	}

	[Fact]
	public void ArtifactValueAndPriceDiscountMaxLevels()
	{
		ToWave();
		CCommon.curGem = 300;	// the gems of many waves
		string slot = Game + "unitUiGrid/UnitSlot(Clone)[1]/upBtn", price = Game + "artifactUiGrid/ArtifactItem(Clone)[1]";
		Assert.Contains("\"30\"", Do("wait 0.1", "show " + slot + "/price"));
		for (int i = 0; i < 6; i++)
			Do("tap " + Game + "getArtifactBtn OnRandomArtifact", "wait 0.1");
		// Each random artifact costs 15 gems more than the last: 10 + 25 + 40 + 55 + 70 + 85 =
		// 285, leaving 15.
		Assert.Equal(300 - (10 + 25 + 40 + 55 + 70 + 85), CCommon.curGem);
		// After six draws the button turns off.
		Assert.Contains("getArtifactBtn <button off>", Do("show " + Game + "getArtifactBtn"));
		Do("tap " + price + " OnBtnMe", "tap " + price + " OnBtnMe", "wait 0.1");
		// The two level-ups spend the remaining 15 gems.
		Assert.Equal(0, CCommon.curGem);
		Assert.Contains("grade \"3/10\"", Do("show " + price));
		// Grade 3 at 2 % a level makes 6 %.
		Assert.Contains("\"+ 6.00 %\"", Do("show " + price));	// artifact 2: 2 % off a price a level
		Assert.Contains("2:3,", PlayerPrefs.GetString("artifact"));
		// The shown price is rounded: 30 * 0.94 = 28.2 shows as 28.
		Assert.Contains("\"28\"", Do("show " + slot + "/price"));
		Do("tap " + slot + " OnUpgradeBtn");
		// The payment uses the unrounded 28.2.
		Assert.Equal(300 - 30 * 0.94m, CCommon.curGold);
		Assert.Equal(1, PlayerPrefs.GetInt("unit1"));
		// a base upgrade at its last level
		CCommon.curGold = 100000;	// the gold of many waves
		for (int i = 0; i < 10; i++)
			Do("tap " + Game + "upgBtnListSlot_0 OnUpgradeFoodSpeedBtn");
		Assert.Contains("upgBtnListSlot_0/price \"LV.MAX\"", Do("wait 0.1", "show " + Game + "upgBtnListSlot_0"));
		// Execute is called directly because Do would fail the test on the error that this step
		// expects.
		Assert.StartsWith("error", GameHost.Execute("tap " + Game + "upgBtnListSlot_0 OnUpgradeFoodSpeedBtn"));
		Assert.Equal(10, PlayerPrefs.GetInt("upgrade0"));
	}

	[Theory]
	[InlineData(10, "boss_giant_slime", "slime", "", "bg_area_1")]
	[InlineData(11, "", "goblin", "PlayerTowerArcher", "bg_area_1")]
	[InlineData(40, "boss_beast_master2", "zombie|ghost|ghoul", "MonsterTowerArcher NeutralTowerArcher", "bg_area_2")]
	public void StageDataBossesMonstersTowers(int stage, string boss, string group, string towers, string bg)
	{
		ToWave(stage);
		Do("wait 3.5");
		CMonster[] monsters = Monsters();
		// No boss joins to "", as in stage 11.
		Assert.Equal(boss, string.Join(" ", monsters.Where(m => m.name.StartsWith("boss_")).Select(m => m.name.Replace("(Clone)", ""))));
		Assert.Contains(monsters, m => !m.name.StartsWith("boss_"));
		Assert.All(monsters.Where(m => !m.name.StartsWith("boss_")), m => Assert.Matches(group, m.name));
		// Towers are listed in the order of the tags Player, Monster, Neutral.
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
		ToWave(1, tab);
		CCommon.curStageData.monsterCreateDelay = 0.2f;	// thirty monsters without waiting for them
		// Raised so that the cap does not stop the count before 30.
		CCommon.curStageData.maxMonster = 100;
		Do("wait 10");
		string[] names = GameObject.FindGameObjectsWithTag("Monster").Select(m => m.name).ToArray();
		Assert.True(names.Length > 30);
		Assert.Equal(vampires, names.Any(n => n.StartsWith("Vampire")));
		Assert.Equal(witches, names.Any(n => n.StartsWith("B_Witch")));
	}

	[Fact]
	public void DailyQuestCapsAndResetsNextDay()
	{
		string item = Map + "DailyQuest/popPanel/popWnd/MissionItem_3", hire = "tap " + Hire;
		ToWave();
		CCommon.dailyQuestCur[3] = 49;	// 49 heroes hired today
		// The second hire would make 51; the count stops at 50.
		Do("wait 0.1", hire, "wait 1.6", hire);
		Assert.Equal(50, CCommon.dailyQuestCur[3]);
		Do("tap " + Game + "BtnPause OnPauseBtn", "tap " + Game + "pauseUI/pausePanel/BtnHome OnHomeBtn", "tap " + Map + "DailyQuest/dailyQuestBtn OnDailyQuestBtn");
		decimal gold = CCommon.curGold;
		Do("tap " + item + "/getRewardBtn OnGetRewardBtn");
		Assert.Equal(gold + 5000, CCommon.curGold);
		Do("tap " + Stage + "1 OnWaveBtn", "wait 0.1", hire);
		// A claimed quest is marked -1, and later hires leave it there.
		Assert.Equal(-1, CCommon.dailyQuestCur[3]);
		PlayerPrefs.SetInt("dailyQuestDate", int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd")));	// saved yesterday
		Do("restart", "wait 4", "tap " + Title + "DailyQuest/dailyQuestBtn OnDailyQuestBtn", "wait 0.1");
		Assert.Contains("progressTxt \"0/50\"", Do("show " + Title + "DailyQuest/popPanel/popWnd/MissionItem_3"));
		Assert.All(CCommon.dailyQuestCur, c => Assert.Equal(0, c));
	}

	[Fact]
	public void PurchaseOnIPhoneNotPaidUntilCompleted()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		ToTitle();
		Do("tap " + Title + "BtnShop OnShopPopBtn");
		int gems = CCommon.curGem, log = Debug.history.Count;
		Do("tap " + Title + "ShopPop(Clone) OnIap_3_btn");
		Assert.Equal(gems, CCommon.curGem);
		Assert.Contains("Purchase gem140 : failed", Debug.history.Skip(log));
		IOSInAppPurchaseManager.instance.CompletePurchase("gem140");
		// This is read from the save, so completing the purchase also writes it.
		Assert.Equal(gems + 420, PlayerPrefs.GetInt("gem"));
	}

	[Fact]
	public void ShareRewardOnlyAfterThreeHours()
	{
		string share = "tap " + UI + "ResultUI(Clone)/BtnShare OnShareBtn";
		ToWave();
		CCommon.lastShareTicketTime = DateTime.Now.AddMinutes(-179).Ticks;	// shared 2 h 59 min ago
		Assert.DoesNotContain("shareTip ", Defeat());
		int gems = CCommon.curGem;
		Do(share);
		Assert.Equal(gems, CCommon.curGem);
		CCommon.lastShareTicketTime = DateTime.Now.AddMinutes(-181).Ticks;	// 3 h 1 min ago
		Do("tap " + UI + "ResultUI(Clone)/BtnRetry OnTryAgainBtn", "wait 0.1");
		Assert.Contains("shareTip ", Defeat());
		Do(share);
		// The share reward is one gem.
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
		ToWave(10);
		Do("tap " + Hire, "wait 3.5");
		CMonster[] monsters = Monsters();
		CUnit boss = monsters.Single(m => m.name.StartsWith("boss_")), monster = monsters.First(m => m != boss);
		CUnit knight = GameObject.Find("Player_Knight(Clone)").GetComponent<CPlayer>();
		// a level 10 monster: 230 hp, defense 10; damage * (1 - 6 * level / (attacker level * 10), at least 0.1) * 100 / (100 + defense), at least 1
		Assert.Equal(230 - 100m * 100 / 110, HpAfter(monster, 100, 0));
		Assert.Equal(230 - 100m * 100 / 110 - 100m * 0.4m * 100 / 110, HpAfter(monster, 100, 10));
		Assert.Equal(230 - 100m * 100 / 110 - 100m * 0.4m * 100 / 110 - 100m * 0.1m * 100 / 110, HpAfter(monster, 100, 5));
		// 0.001 damage still takes the minimum of 1 hp.
		Assert.Equal(230 - 100m * 100 / 110 - 100m * 0.4m * 100 / 110 - 100m * 0.1m * 100 / 110 - 1, HpAfter(monster, 0.001m, 10));
		// a level 1 knight: 100 hp, defense 5
		Assert.Equal(100 - 10m * 0.4m * 100 / 105, HpAfter(knight, 10, 1));
		int quest = CCommon.dailyQuestCur[4], alive = CCommon.curMonsterCnt;
		Assert.Equal(0, HpAfter(monster, 100000, 1));
		Assert.Equal(0, HpAfter(knight, 100000, 1));
		Do("wait 0.1");
		// Unity objects compare equal to null once destroyed, so both deaths have taken effect
		// within the 0.1 s.
		Assert.True(monster == null && knight == null);
		// The knight's death counts as no kill, and the monster is not a boss.
		Assert.Equal(1, CCommon.ar_killMonster);
		Assert.Equal(0, CCommon.ar_killBoss);
		Assert.Equal(quest + 1, CCommon.dailyQuestCur[4]);
		Assert.Equal(alive - 1, CCommon.curMonsterCnt);
		// a boss (wave 10: 15 times the hp) has a monster's defense, its level
		Assert.Equal(boss.maxHp - 100m * 100 / 110, HpAfter(boss, 100, 0));
		Assert.Equal(0, HpAfter(boss, 10000000, 1));
		Assert.Equal(2, CCommon.ar_killMonster);
		Assert.Equal(1, CCommon.ar_killBoss);
	}

	// tenths of a second of play until one in which the value went up (false if none did in 30 s)
	static bool Rises(Func<decimal> value)
	{
		// 300 steps of 0.1 s make 30 s.
		for (int i = 0; i < 300; i++)
		{
			decimal before = value();
			Do("wait 0.1");
			if (value() > before)
				return true;
		}
		return false;
	}

	// a knight and a healer against the first slime: slowed as a mage's bolt slows it, the slime walks at half its speed; the
	// knight's hit throws it back (a slime walks only forward); cursed as a boss curses him, the knight hits at half his
	// strength; the healer heals the knight that the slime hurts
	[Fact]
	public void SlowKnockBackCurseAndHeal()
	{
		ToWave();
		string healer = Game + "unitUiGrid/UnitSlot(Clone)[4]";
		Do("tap " + healer + "/upBtn OnUpgradeBtn", "tap " + Hire, "wait 0.1", "tap " + healer + " OnBtnMe", "wait 3.5");
		CMonster slime = Monsters()[0];
		Func<float> walked = () =>
		{
			float x = slime.transform.position.x;
			Do("wait 1");
			return x - slime.transform.position.x;
		};
		float speed = walked();
		slime.gameObject.SendMessage("Slow", new CDamageData { damage = 2 });
		// Equal to 3 decimal places.
		Assert.Equal(speed / 2, walked(), 3);
		// The slime walks toward smaller x, so a rise in x can only come from the knock-back.
		Assert.True(Rises(() => (decimal)slime.transform.position.x));
		decimal hit = slime.maxHp - slime.hp, hp = slime.hp;
		CUnit knight = GameObject.Find("Player_Knight(Clone)").GetComponent<CUnit>();
		knight.gameObject.SendMessage("Curse", 6);
		Rises(() => -slime.hp);	// the knight's next hit
		// The bounds leave room around the half, since the uncursed damage so far may not be one
		// exact hit.
		Assert.InRange(hp - slime.hp, hit / 4, hit * 0.8m);
		Assert.True(Rises(() => knight.hp));
	}

	[Fact]
	public void NeutralTowerGoesToTheSideThatWinsIt()
	{
		ToWave(40);
		Do("wait 0.1");
		GameObject tower = GameObject.Find("NeutralTowerArcher(Clone)");
		Func<string> sides = () => tower.tag + " " + new[] { "Default", "Player", "Monster" }.First(layer => LayerMask.NameToLayer(layer) == tower.layer) + " " + string.Join("", Enumerable.Range(0, 3).Select(i => tower.transform.FindChild("tower_" + i).gameObject.activeSelf ? i.ToString() : ""));
		Assert.Equal("Neutral Default 2", sides());
		// hp starts at half of 80 + 80 * 20 * level 40 = 64080; monsters' hits lower it, heroes' raise it; a hit counts
		// 1 - 0.6 * 40 / the hitter's level of its damage, at least a tenth: a tenth at level 1, a half at level 48
		Hit(tower.name, 100000, 1, -1);
		// At level 48 half counts: 40000 brings it to 62040, still under the 64080 that wins it.
		Hit(tower.name, 80000, 48, 1);
		Assert.Equal("Neutral Default 2", sides());
		// A tenth of 21000 adds 2100, reaching 64140, which is past 64080, so the heroes take it.
		Hit(tower.name, 21000, 1, 1);
		Assert.Equal("Player Player 0", sides());
		// 64000 off is less than the 64080 the tower holds, so it stays the heroes'.
		Hit(tower.name, 640000, 1, -1);
		Assert.Equal("Player Player 0", sides());
		// 100 more makes 64100 lost in all, and the monsters take it.
		Hit(tower.name, 1000, 1, -1);
		Assert.Equal("Monster Monster 1", sides());
	}

	[Fact]
	public void DungeonHarderEvery15SecondsAndBossEvery200Monsters()
	{
		ToTitle();
		Do("tap " + Title + "BtnDungeonMode OnDungeonModeBtn", "tap " + UI + "LobbyUI(Clone)/BtnStart OnGameStartBtn", "wait 14.9");
		// At 14.9 s the first 15 s step has not yet come.
		Assert.Equal(new[] { 40, 50, 1 }, new[] { CCommon.curStageData.maxMonster, CCommon.curStageData.monsterLevel, CCommon.curStage });
		Do("wait 0.2");
		// Every 15 s adds one monster to the cap, one monster level and one stage.
		Assert.Equal(new[] { 41, 51, 2 }, new[] { CCommon.curStageData.maxMonster, CCommon.curStageData.monsterLevel, CCommon.curStage });
		Assert.Equal(12, CCommon.goldDrop);
		Do("wait 0.6");
		Assert.Equal(51, Monsters().Last().level);
		// kill every monster as it comes (the killed ones are counted) until 200 came out of the gate
		for (int frames = 0; CCommon.ar_killMonster + CCommon.curMonsterCnt < 200 && frames < 1000; frames++)
		{
			Assert.DoesNotContain(Monsters(), m => m.name.StartsWith("boss_"));
			foreach (CMonster m in Monsters())
				m.gameObject.SendMessage("SetDamage", new CDamageData { damage = 10000000, level = 1 });
			Do("wait 0.2");
		}
		Assert.Equal(200, CCommon.ar_killMonster + CCommon.curMonsterCnt);
		// The 200th monster through the gate brings a boss.
		Assert.Contains(Monsters(), m => m.name.StartsWith("boss_"));
		Assert.Contains("GameUI(Clone)", Do("show"));
	}

	[Fact]
	public void SpeedAndGemPurchasesInAWave()
	{
		string slot = "tap " + Game + "unitUiGrid/UnitSlot(Clone)", mage = slot + "[7] OnBtnMe", knight = "tap " + Hire, archer = slot + "[1] OnBtnMe";
		Func<string, bool> shown = path => Do("show " + UI).Contains(Game + path + " ");
		ToWave();
		CCommon.curGem = 4;	// the rest spent elsewhere
		Do("wait 0.1", slot + "[7]/upBtn OnUpgradeBtn", slot + "[1]/upBtn OnUpgradeBtn", "tap " + Game + "skillBtnListSlot_0 OnBtnMe", "wait 0.1");
		Assert.True(shown("resetSkillCoolBtn"));
		Do("tap " + Game + "resetSkillCoolBtn OnResetSkillCoolBtn", "wait 0.1");
		// Resetting a skill's cooldown costs 3 gems.
		Assert.Equal(1, CCommon.curGem);
		Assert.Equal(0, CCommon.skill[0].coolTime);
		Do("tap " + Game + "skillBtnListSlot_0 OnBtnMe", "wait 0.1");
		Assert.False(shown("resetSkillCoolBtn"));
		// The food offer shows only when meat runs short after hiring.
		Assert.False(shown("buyFoodBtn"));
		Do(mage, knight, archer, "wait 0.1");
		Assert.True(shown("buyFoodBtn"));
		Do("tap " + Game + "buyFoodBtn OnBuyFoodBtn", "wait 0.1");
		Assert.Equal(new[] { 0, 10 }, new[] { PlayerPrefs.GetInt("gem"), CCommon.curMeat });
		Do("wait 1.6", mage, knight, archer, "wait 0.1");
		Assert.True(CCommon.curMeat < 5);
		Assert.False(shown("buyFoodBtn"));
		float time = CCommon.gameTime;
		Do("tap " + Game + "BtnSpeed OnSpeedBtn", "wait 1");
		// One second of real time is 1.6 s of game time at double speed.
		Assert.Equal(1.6f, CCommon.gameTime - time, 1);
		Assert.True(shown("speedDoubleBtn") && !shown("speedDefaultBtn"));
		Defeat();
		Assert.False(CCommon.isDoubleSpeed);
		// A defeat sets speed back to normal.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TitleLanguageAndSoundButtonsCycle()
	{
		ToTitle();
		Do("tap " + Title + "enBtn SetLanguageState");
		// Each button goes on to the next language: tapping en gives 2, which shows Japanese text.
		Assert.Equal(2, PlayerPrefs.GetInt("language"));
		Assert.Contains("stageModeBtnTxt \"ステージモード\"", Do("show " + Title));
		Do("tap " + Title + "jpBtn SetLanguageState");
		Assert.Contains("stageModeBtnTxt \"스테이지 모드\"", Do("show " + Title));
		Do("tap " + Title + "krBtn SetLanguageState");
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Assert.Contains("logoEn", Do("show " + Title));
		Do("tap " + Title + "OnStateBtn setSndChangeState");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Do("tap " + Title + "OffStateBtn setSndChangeState");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
	}

	[Fact]
	public void BackKeyOnTitleClosesCreditsThenAsksToQuit()
	{
		ToTitle();
		int dialogs = AndroidDialog.openDialogs.Count, log = Debug.history.Count;
		Do("tap " + Title + "BtnCredit OnCreditBtn", "key Escape");
		Assert.Equal(dialogs, AndroidDialog.openDialogs.Count);
		Do("key Escape");
		Assert.Equal(dialogs + 1, AndroidDialog.openDialogs.Count);
		Assert.Equal("Quit?", AndroidDialog.openDialogs.Last().title);
		Do("answer NO", "wait 0.5");
		Assert.Equal(dialogs, AndroidDialog.openDialogs.Count);
		Assert.DoesNotContain("Application.Quit", Debug.history.Skip(log));
		// After NO, the title takes input again.
		Assert.Contains("TitleUI(Clone)/BtnStageMode <button>", Do("show"));
		// yes: the save written (a lost one again), then the game quits
		PlayerPrefs.SetInt("gem", 0);
		Do("key Escape", "answer YES");
		// Quitting writes the gems held in memory over the 0 set above.
		Assert.Equal(65, PlayerPrefs.GetInt("gem"));
		Assert.Contains("Application.Quit", Debug.history.Skip(log));
	}
}
