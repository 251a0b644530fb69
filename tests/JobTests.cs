// One test a job that the README and the game's screens offer, played through the example's commands (and, where the README
// says a test does it, the stand-ins' hooks: a purchase completed, an offerwall's gems earned).
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Every test opens with Boot, ToTitle or ToWave from TestGame and then checks the game through
/// three views: the text the show command gives, the values in PlayerPrefs, and CCommon's static
/// fields.
/// </summary>
public class JobTests
{
	/// <summary>
	/// The returned text holds one line per object, which is why StageSelect can split it on
	/// newlines to count stars; the tests therefore match it by substring.
	/// </summary>
	static string Show(string path = "UI Root")
	{
		return Do("show " + path);
	}

	// lines logged while the commands ran
	static string[] Logged(params string[] lines)
	{
		// The history's length before the commands marks where their lines begin: with 40 lines
		// logged before and 3 during, Skip(40) returns just those 3.
		int n = Debug.history.Count;
		Do(lines);
		return Debug.history.Skip(n).ToArray();
	}

	static GameObject[] Tagged(string tag, string name)
	{
		// Clones carry a "(Clone)" suffix and slimes differ after "N_slime_", so the name is
		// matched by prefix; only objects with that tag are looked at.
		return GameObject.FindGameObjectsWithTag(tag).Where(o => o.name.StartsWith(name)).ToArray();
	}

	// half seconds of play until done (false if it never came); hiring a knight whenever one can be
	static bool PlayUntil(System.Func<bool> done, float seconds, bool hire)
	{
		// Half-second steps: with 60 seconds the body runs up to 120 times, and done is checked
		// after each wait, so the loop stops at the first half second where it holds.
		for (float t = 0; t < seconds; t += 0.5f)
		{
			// The hire tap is sent only while the first unit slot's button is enabled, so hiring
			// follows the game's own rule for when a hire is possible rather than a fixed rhythm.
			if (hire && GameHost.Find(Game + "unitUiGrid/UnitSlot(Clone)").GetComponent<UIButton>().isEnabled)
				Do("tap " + Hire);
			Do("wait 0.5");
			if (done())
				return true;
		}
		// Reached only when done never held within the given seconds.
		return false;
	}

	[Fact]
	public void BootInTheSystemLanguage()
	{
		// The system language is set before Boot so the first run picks it up; the finally puts
		// English back even if Boot throws, so the static setting does not stay Japanese after
		// this test.
		Application.systemLanguage = SystemLanguage.Japanese;
		try
		{
			Boot();
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
		// Japanese warning text shows that the first boot followed the system language.
		Assert.Contains("WarningUI(Clone)/warningTxt \"このゲームには有料で購入できるアイテムがあります。", Show());
		// The game saves its choice as 2, and a fresh save starts with 5 gems.
		Assert.Equal(2, PlayerPrefs.GetInt("language"));
		Assert.Equal(5, CCommon.curGem);
		Do("restart");	// the saved language wins over the (English) system one
		Assert.Contains("このゲームには", Show());
	}

	[Fact]
	public void WarningToIntroOrTitle()
	{
		Boot();
		// The 3.1 seconds let the warning screen pass on its own, and the lines logged in that
		// time must include the interstitial.
		string[] log = Logged("wait 3.1");
		Assert.Contains("interstitial shown", log);
		Assert.Contains("IntroUI(Clone)", Show());
		// The 1 saved here is why, after the restart, tapping the warning goes straight to the
		// title with no intro.
		Assert.Equal(1, PlayerPrefs.GetInt("isViewIntro"));
		Do("restart", "tap " + UI + "WarningUI(Clone) OnTouchScreen");
		Assert.Contains("TitleUI(Clone)", Show());
		Assert.DoesNotContain("IntroUI", Show());
	}

	[Fact]
	public void Intro()
	{
		Boot();
		// The tap skips the warning's wait, so 2.6 seconds later the intro's servant is still
		// walking in.
		Do("tap " + UI + "WarningUI(Clone) OnTouchScreen", "wait 2.6");
		string intro = UI + "IntroUI(Clone)";
		Transform servant = GameHost.Find(intro + "/servant").transform, heroes = GameHost.Find(intro + "/heroGroup").transform;
		Assert.InRange(servant.localPosition.x, 481f, 999f);	// walking in from the right
		Do("wait 1.4");
		Assert.Contains("sayTxt \"Your Majesty! Monsters are swarming", Show(intro));
		// At 4 seconds in (2.6 + 1.4) the servant stands at x 480 and has begun to speak, while
		// the heroes are still to the right of 0.
		Assert.Equal(480f, servant.localPosition.x);
		Assert.True(heroes.localPosition.x > 0);
		// The 26 seconds carry the talk to its last line; by then the servant walks off again to
		// the right and the heroes have reached x 0.
		Do("wait 26");
		Assert.Contains("sayTxt \"Splendid! Go, get those monsters!\"", Show(intro));
		Assert.True(servant.localPosition.x > 480);
		Assert.Equal(0f, heroes.localPosition.x);
		Do("wait 2");
		// An alpha above 0 means the fade has begun; 1.1 seconds later the intro is gone and the
		// title shows.
		Assert.True(GameHost.Find(intro + "/fadeSpr").GetComponent<UISprite>().color.a > 0);
		Do("wait 1.1");
		Assert.Contains("TitleUI(Clone)", Show());
		Assert.DoesNotContain("IntroUI", Show());
	}

	[Fact]
	public void TitleScreen()
	{
		ToTitle();
		Assert.Contains("\"A gift from the King!", Show(UI + "StartFreeGem60(Clone)"));
		// 65 saved gems are the 5 a fresh save starts with plus the King's 60, already saved while
		// the gift popup is still open.
		Assert.Equal(65, PlayerPrefs.GetInt("gem"));
		// The 0.2 seconds between OK and Help give the gift popup time to go, as the next
		// assertion checks.
		Do("tap " + UI + "StartFreeGem60(Clone)/popWnd/BtnOk OnOkBtn", "wait 0.2", "tap " + Title + "BtnHelp OnHelpBtn");
		Assert.DoesNotContain("StartFreeGem60", Show());
		Assert.Contains("popTitleTxt \"Help\"", Show(Title + "HelpUI_Ko(Clone)"));
		Do("tap " + Title + "BtnMoreGame OnMoreGameBtn");
		Assert.Equal("http://www.gamehouse.example/applink/app_android.php?name=getmonster", Application.openedURLs.Last());

		// the day's discount popup: its day saved, buying asks the billing stand-in
		Do("tap " + Title + "BtnStageMode OnStageModeBtn");
		Assert.Contains("dcRateTxt", Show(UI + "DcEventPop(Clone)"));
		// Today's date as a yyyyMMdd number; any of the three popupDC slots may hold it, so the
		// check does not depend on which slot the game used.
		int today = int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
		Assert.Contains(today, Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetInt("popupDC" + i)));
		Assert.Contains(Logged("tap " + UI + "DcEventPop(Clone)/popWnd/BtnBuy OnBuyBtn"), l => l.EndsWith("dc not paid"));
	}

	[Fact]
	public void SignInLeaderboardAchievements()
	{
		ToTitle();
		// A second of play lets the sign-in finish before isOnline is read.
		Do("wait 1");
		Assert.True(CGameCenter.isOnline());
		// Signing out swaps the logout button for the login button, and signing in swaps them
		// back.
		Assert.Contains("Google Play: signed out", Logged("tap " + Title + "LogOutBtn OnLogOutBtn"));
		Assert.Contains("LogInBtn [login]", Show(Title));
		Assert.DoesNotContain("LogOutBtn", Show(Title));
		Assert.Contains("Google Play: signed in as Player", Logged("tap " + Title + "LogInBtn OnLogInBtn"));
		Assert.Contains("LogOutBtn [logout]", Show(Title));
		Do("tap " + Title + "LogOutBtn OnLogOutBtn");
		// Signed out, the ranking button first signs in and then shows the leaderboard; keeping
		// only the Google Play lines lets the exact order be checked without other log lines in
		// the way.
		Assert.Equal(new[] { "Google Play: signed in as Player", "Google Play: show leaderboard dungeon" },
			Logged("tap " + Title + "rankingBtn OnRankBtn").Where(l => l.StartsWith("Google")));
		Do("tap " + Title + "LogOutBtn OnLogOutBtn");
		Assert.Equal(new[] { "Google Play: signed in as Player", "Google Play: show achievements" },
			Logged("tap " + Title + "achieveBtn OnAchieveBtn").Where(l => l.StartsWith("Google")));

		// The map and the dungeon lobby have their own ranking and achievement buttons, checked
		// here while signed in.
		Do("tap " + Title + "BtnStageMode OnStageModeBtn");
		Assert.Contains("Google Play: show leaderboard dungeon", Logged("tap " + Map + "BtnRank OnRankBtn"));
		Assert.Contains("Google Play: show achievements", Logged("tap " + Map + "achieveBtn OnAchieveBtn"));
		Do("tap " + Map + "popBg/BtnInfinity OnDifficultyInfinityBtn");
		string lobby = UI + "LobbyUI(Clone)/";
		Assert.Contains("Google Play: show leaderboard dungeon", Logged("tap " + lobby + "rankingBtn OnRankBtn"));
		Assert.Contains("Google Play: show achievements", Logged("tap " + lobby + "achieveBtn OnAchieveBtn"));
	}

	[Fact]
	public void StageSelect()
	{
		ToTitle();
		Do("tap " + Title + "BtnStageMode OnStageModeBtn");
		// On a fresh save stage 1 is open and stage 2 is off.
		Assert.Contains("stageBtn_1 [stageBtn_normal] <button>", Show(Stage + "1"));
		Assert.Contains("<button off>", Show(Stage + "2"));
		// A tap on the disabled stage 2 is refused: the answer Execute gives starts with "error".
		Assert.StartsWith("error", GameHost.Execute("tap " + Stage + "2 OnWaveBtn"));
		Do("tap " + Map + "popBg/difficultModeBtn_1 OnDifficultyHardBtn");
		// Hard mode gives the stage buttons the hero sprite.
		Assert.Contains("[stageBtn_hero]", Show(Stage + "1"));
		Do("tap " + Map + "popBg/difficultModeBtn_0 OnDifficultyEasyBtn");
		// Easy mode is chosen again before the mode popup is opened, so the popup shows easy as
		// on.
		Assert.Contains("banner shown : stage_select", Logged("tap " + Map + "BtnModePop OnModePopBtn"));
		Assert.Contains("difficultModeBtn_0 <on>", Show(Map + "popBg"));
		Assert.Contains("Tapjoy: show offwall", Logged("tap " + Map + "BtnCharge OnChargeBtn"));
		Do("tap " + Map + "BtnBack OnBackBtn");
		Assert.Contains("TitleUI(Clone)", Show());

		// the chest after three plays, stages 1-2 cleared with 2 and 1 stars (set up: playing them takes long)
		PlayerPrefs.SetInt("playCnt", 3);
		// star0 keeps one digit per stage, so "21" means 2 stars for stage 1 and 1 for stage 2;
		// maxStage0 3 opens stage 3, which is tapped further down.
		PlayerPrefs.SetInt("maxStage0", 3);
		PlayerPrefs.SetString("star0", "21");
		// The restart makes the game read the prefs that were just set.
		Do("restart", "tap " + UI + "WarningUI(Clone) OnTouchScreen", "tap " + Title + "BtnStageMode OnStageModeBtn");
		decimal gold = CCommon.curGold;
		int gem = CCommon.curGem;
		Do("tap " + Map + "chest_0 OnChestBtn");
		// Either gold or gems rising passes, so the check holds whichever currency the chest
		// gives.
		Assert.True(CCommon.curGold > gold || CCommon.curGem > gem);
		// Opening the chest resets the play count that made it available.
		Assert.Equal(0, PlayerPrefs.GetInt("playCnt"));
		Assert.Contains("chestAni/rewardPopTxt", Show(Map));
		// Two star lines on stage 1's button come from the first digit of star0.
		Assert.Equal(2, Show(Stage + "1").Split('\n').Count(l => l.EndsWith("[star]")));

		Do("tap " + Stage + "3 OnWaveBtn", "wait 0.1");
		// Stage 3 starts as WAVE 3, with its summon gate.
		Assert.Contains("curWave \"WAVE 3\"", Show(Game));
		Assert.NotNull(GameObject.Find("SummonGate(Clone)"));
	}

	[Fact]
	public void Shop()
	{
		ToTitle();
		Do("tap " + UI + "StartFreeGem60(Clone)/popWnd/BtnOk OnOkBtn", "tap " + Title + "BtnShop OnShopPopBtn");
		string shop = Title + "ShopPop(Clone)";
		for (int i = 0; i < 10; i++)
			CCommon.starCollect[0, i] = 1;	// ten stages with stars: twice the gold (set up: clearing them takes long)
		Do("tap " + shop + " OnBuyGold");
		// The gold buy cost 30 gems, taking the 65 left after the gift down to 35.
		Assert.Equal(35, PlayerPrefs.GetInt("gem"));
		// 20000300 is the 300 starting gold plus 10,000,000 doubled by the ten starred stages;
		// Spending gets the same buy without stars and receives 10,000,000.
		Assert.Equal(20000300m, CCommon.curGold);
		// The sixth gem pack button opens the Tapjoy offerwall rather than a store purchase.
		Assert.Contains("Tapjoy: show offwall", Logged("tap " + shop + " OnIap_6_btn"));
		// A second 30-gem buy (35 to 5) adds another 20,000,000 gold, and the button is off
		// afterwards.
		Do("tap " + shop + "/goldDropBtn OnBtnMe");
		Assert.Equal(5, CCommon.curGem);
		Assert.Equal(40000300m, CCommon.curGold);
		Assert.Contains("goldDropBtn <button off>", Show(shop));
		// After 0.3 seconds the closed shop is gone from the UI.
		Do("tap " + shop + "/popBg/BtnClose OnCloseBtn", "wait 0.3");
		Assert.DoesNotContain("ShopPop", Show());
	}

	[Fact]
	public void WavePlay()
	{
		ToWave();
		Assert.NotNull(GameObject.Find("GemStone(Clone)"));
		Assert.NotNull(GameObject.Find("SummonGate(Clone)"));
		Assert.NotNull(GameObject.Find("bg_area_1(Clone)"));
		// Three hire taps give only two knights; meat reads 9 right after and 10 once 2.1 seconds
		// more have passed, so it refills over time.
		Do("tap " + Hire, "tap " + Hire, "wait 1.6", "tap " + Hire);
		Assert.Equal(9, CCommon.curMeat);
		Assert.Equal(2, Tagged("Player", "Player_Knight(Clone)").Length);
		Do("wait 2.1");
		Assert.Equal(10, CCommon.curMeat);
		Assert.NotEmpty(Tagged("Monster", "N_slime_"));
		Assert.Contains("mini_monster", Show(Game + "Panel_minimap"));
		Assert.Contains("mini_hero", Show(Game + "Panel_minimap"));
		// a drag to the left scrolls the field right, as far as the stage reaches (wave 1: 4), and the minimap's view follows
		Transform view = GameObject.Find("Panel_minimap").GetComponent<CGameMiniMap>().screenObject.transform;
		float left = view.localPosition.x;
		Assert.Contains("camera x 4", Do("drag 900 300", "wait 0.2"));
		Assert.True(view.localPosition.x > left);
		// A drag the other way brings the camera back to x 0, the left end.
		Assert.Contains("camera x 0", Do("drag 100 1200"));
		// Up to twelve rounds of hiring and 2.5 seconds of play; the loop ends as soon as gold
		// leaves its starting 300, and the assert then requires that it rose.
		for (int i = 0; i < 12 && CCommon.curGold == 300; i++)
			Do("tap " + Hire, "wait 2.5");
		Assert.True(CCommon.curGold > 300);
	}

	[Fact]
	public void Combat()
	{
		ToWave();
		// With hiring on, the heroes get up to 60 seconds to bring down the summon gate, whose
		// ruins are left in its place.
		Assert.True(PlayUntil(() => GameObject.Find("SummonGate(Clone)") == null, 60, true));
		Assert.NotNull(GameObject.Find("SummonGate_ruins(Clone)"));
		Assert.True(CCommon.dailyQuestCur[4] > 0);	// monsters killed
		Do("wait 2.1");
		// 2.1 seconds after the gate falls, the clear popup names the wave.
		Assert.Contains("popClearMsg \"1 Wave Cleared!\"", Show(Game + "popNextWnd"));

		// A fresh wave with no hiring: the monsters are left to destroy the gem stone, and the
		// game ends in defeat.
		ToWave();
		Assert.True(PlayUntil(() => GameObject.Find("GemStone(Clone)") == null, 60, false));
		Assert.NotNull(GameObject.Find("GenStone_ruins(Clone)"));
		Do("wait 2.1");
		Assert.Contains("defeat [result_defeat]", Show(UI + "ResultUI(Clone)"));

		// shots: an archer's arrows, then the bow tower's bolts of stage 11 (set up: the stages before take long)
		System.Func<bool> hurt = () => Monsters().Any(m => m.hp < m.maxHp);
		ToWave();
		// Slot [1] is upgraded and then hired, and PlayUntil does no hiring of its own, so this
		// unit is the only hero that can be the one to hurt a monster.
		Do("tap " + Game + "unitUiGrid/UnitSlot(Clone)[1]/upBtn OnUpgradeBtn", "wait 0.1", "tap " + Game + "unitUiGrid/UnitSlot(Clone)[1] OnBtnMe");
		Assert.True(PlayUntil(hurt, 30, false));
		// Stage 11 is played with no hero hired, leaving the tower as the only source of damage.
		ToWave(11);
		Assert.True(PlayUntil(hurt, 30, false));

		// the giant slime of wave 10 eats a hero that touches it and, once digested (15 s), another
		ToWave(10);
		// The bought gold pays for the fourteen upgrades of the first slot that follow.
		Do("tap " + UI + "GameUI(Clone) OnBuyGoldBtn");
		Do(Enumerable.Repeat("tap " + Game + "unitUiGrid/UnitSlot(Clone)/upBtn OnUpgradeBtn", 14).ToArray());
		// Heroes in the slime's belly show up as its Player_ children, checked every half second;
		// the set counts each hero once however often it is seen, so a count of 2 needs a second,
		// different hero, eaten after the first is digested.
		System.Collections.Generic.HashSet<GameObject> eaten = new System.Collections.Generic.HashSet<GameObject>();
		Assert.True(PlayUntil(() =>
		{
			GameObject slime = GameObject.Find("boss_giant_slime(Clone)");
			for (int i = 0; slime != null && i < slime.transform.childCount; i++)
				if (slime.transform.GetChild(i).name.StartsWith("Player_"))
					eaten.Add(slime.transform.GetChild(i).gameObject);
			return eaten.Count == 2;
		}, 60, true));
	}

	[Fact]
	public void Spending()
	{
		ToWave();
		Do("tap " + UI + "GameUI(Clone) OnBuyGoldBtn");
		// The gold buy took gems to 55 and gold from 300 to 10000300.
		Assert.Equal(55, CCommon.curGem);
		Assert.Equal(10000300m, CCommon.curGold);
		Do("tap " + UI + "GameUI(Clone) OnBuyTicket10Btn");
		// The ticket trade turns gold back into gems: 900,000 gold (10,000,300 to 9,100,300) for
		// 10 gems (55 to 65).
		Assert.Equal(65, CCommon.curGem);
		Assert.Equal(9100300m, CCommon.curGold);
		string[] upgrades = { "FoodSpeed", "MaxFood", "GainGold", "BaseUp", "BowTower" };
		for (int i = 0; i < 5; i++)
		{
			// Slot i's handler is OnUpgrade plus the i-th name, and each one saves upgrade i at
			// level 1.
			Do("tap " + Game + "upgBtnListSlot_" + i + " OnUpgrade" + upgrades[i] + "Btn");
			Assert.Equal(1, PlayerPrefs.GetInt("upgrade" + i));
		}
		// One MaxFood upgrade makes maxMeat 11, where WavePlay sees meat refill to 10 without it.
		Assert.Equal(11, CCommon.maxMeat);

		// the skills on the first monster out of the gate (set up: hp that lives through them): the meteor hurts it, the ice field
		// holds it, the tornado throws it back
		string skill = "tap " + Game + "skillBtnListSlot_";
		// Skills 1 and 2 get one upgrade each, while the 3.5 seconds let the first monster come
		// out of the gate.
		Do(skill + "1/upBtn OnUpgradeBtn", skill + "2/upBtn OnUpgradeBtn", "wait 3.5");
		CMonster monster = Monsters().First();
		monster.hp = monster.maxHp = 1000000;
		Do(skill + "0 OnBtnMe");
		Assert.True(monster.hp < monster.maxHp);
		float x = monster.transform.position.x;
		Do(skill + "1 OnBtnMe", "wait 2");
		Assert.Equal(x, monster.transform.position.x);
		Do(skill + "2 OnBtnMe", "wait 0.1");
		Assert.True(monster.transform.position.x > x);
		// The meteor's button is off after it has been used.
		Assert.Contains("skillBtnListSlot_0 <button off>", Show(Game));
	}

	[Fact]
	public void PauseMenu()
	{
		ToWave();
		string pause = Game + "pauseUI/pausePanel/";
		Assert.Contains("banner shown : pause", Logged("tap " + Game + "BtnPause OnPauseBtn"));
		// A timeScale of 0 is the pause; resuming sets it back to 1 and removes pauseUI.
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(GameHost.Find(pause + "BtnResume"));
		Do("tap " + pause + "BtnResume OnResumeBtn");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameHost.Find(Game + "pauseUI"));
		// Escape pauses the game and a second Escape resumes it.
		Do("key Escape");
		Assert.Equal(0f, Time.timeScale);
		Do("key Escape");
		Assert.Equal(1f, Time.timeScale);

		Do("tap " + Game + "BtnHelp OnHelpBtn");
		// Opening help also stops time, and its close button removes it.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("popTitleTxt \"Help\"", Show(Game + "HelpUI_En(Clone)"));
		Do("tap " + Game + "HelpUI_En(Clone)/BtnClose OnCloseBtn");
		Assert.Null(GameHost.Find(Game + "HelpUI_En(Clone)"));

		// retry: the same wave anew
		Do("tap " + pause + "BtnResume OnResumeBtn", "tap " + Hire, "wait 2", "tap " + Game + "BtnPause OnPauseBtn", "tap " + pause + "BtnRetry OnRetryBtn", "wait 0.5");
		Assert.Empty(Tagged("Player", "Player_"));
		Assert.True(CCommon.gameTime < 0.5f);
		Assert.Contains("curWave \"WAVE 1\"", Show(Game));
		Assert.Contains("wave \"STAGE 1\"", Show(UI + "EftPrefab_NewWave(Clone)"));

		Do("tap " + Game + "BtnPause OnPauseBtn", "tap " + pause + "BtnHome OnHomeBtn");
		// Going home from the pause leads to the map and sets timeScale back to 1.
		Assert.Contains("MiniMapUI(Clone)", Show());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void WaveClear()
	{
		ToWave();
		// the heroes' hit, as CUnit sends it (Combat waits for the heroes to do it)
		Do("wait 1.1");
		Hit("SummonGate(Clone)", 100, 1);
		Do("wait 2.1");
		string pop = Game + "popNextWnd/";
		// Three stars for stage 1; after the chest, star0's first digit is 3 and maxStage0 is 2,
		// in the game's fields and in PlayerPrefs alike.
		Assert.Contains("starAni_2 [3stars]", Show(pop));
		Assert.Equal(2, CCommon.maxStage[0]);
		decimal gold = CCommon.curGold;
		int gem = CCommon.curGem;
		Do("tap " + pop + "rewardBtn_1 OnChestBtn");
		// Either gold or gems rising passes, whichever the chest gives.
		Assert.True(CCommon.curGold > gold || CCommon.curGem > gem);
		Assert.StartsWith("3", PlayerPrefs.GetString("star0"));
		Assert.Equal(2, PlayerPrefs.GetInt("maxStage0"));
		// After 4.3 seconds the next-wave button starts WAVE 2 with its STAGE 2 banner and a new
		// gate.
		Do("wait 4.3", "tap " + pop + "NextBtn/ButtonNext OnPopNextWaveBtn", "wait 0.5");
		Assert.Contains("curWave \"WAVE 2\"", Show(Game));
		Assert.Contains("wave \"STAGE 2\"", Show(UI + "EftPrefab_NewWave(Clone)"));
		Assert.NotNull(GameObject.Find("SummonGate(Clone)"));
	}

	[Fact]
	public void Result()
	{
		ToWave();
		// The text returned by Defeat is the result screen's: a defeat at wave 1, with a tip and
		// the share prompt.
		string shown = Defeat(), res = UI + "ResultUI(Clone)/";
		Assert.Contains("defeat [result_defeat]", shown);
		Assert.DoesNotContain("congratulation", shown);
		Assert.Contains("clearWave \"1\"", shown);
		Assert.Contains("tipTxt \"", shown);
		Assert.Contains("shareTipObj/shareTip \"Share now!", shown);
		int gem = CCommon.curGem;
		// Sharing logs its caption and message, pays 1 gem into the save, and stores the time in
		// ticks; the check allows up to a minute since, and the share prompt is then gone.
		Assert.Contains(Logged("tap " + res + "BtnShare OnShareBtn"), l => l.StartsWith("Share: Fun with Get! Monster / Your wave is 1."));
		Assert.Equal(gem + 1, PlayerPrefs.GetInt("gem"));
		Assert.True(System.DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("sharetime")) < System.TimeSpan.TicksPerMinute);
		Assert.DoesNotContain("shareTip", Show(res));

		// Try again restarts at WAVE 1, and home from a second defeat goes to the map.
		Do("tap " + res + "BtnRetry OnTryAgainBtn", "wait 0.1");
		Assert.Contains("curWave \"WAVE 1\"", Show(Game));
		Defeat();
		Do("tap " + res + "BtnHome OnHomBtn");
		Assert.Contains("MiniMapUI(Clone)", Show());

		// wave 120 (set up: reaching it takes long) cleared, its chest taken: congratulations
		ToWave(120);
		Do("wait 1");
		Hit("SummonGate(Clone)", 100000, 1);
		// Taking wave 120's chest and waiting 6.4 seconds leads to a congratulation result at wave
		// 120 instead of the next wave.
		Do("wait 2.1", "tap " + Game + "popNextWnd/rewardBtn_0 OnChestBtn", "wait 6.4");
		Assert.Contains("congratulation [result_congratulation]", Show(res));
		Assert.DoesNotContain("defeat", Show(res));
		Assert.Contains("clearWave \"120\"", Show(res));
	}

	[Fact]
	public void Dungeon()
	{
		ToTitle();
		string lobby = UI + "LobbyUI(Clone)/";
		Do("tap " + Title + "BtnDungeonMode OnDungeonModeBtn", "wait 1");
		Assert.Contains("gameStartBtnTxt \"Start\"", Show(lobby));
		Do("tap " + lobby + "BtnStart OnGameStartBtn", "wait 0.1");
		// The dungeon starts as DUNGEON 1 after the lobby's start button.
		Assert.Contains("curWave \"DUNGEON 1\"", Show(Game));
		Do("wait 3.1");
		// a kill, as a hit sends it (the heroes of a fresh save hardly hurt level-50 monsters)
		Hit(Monsters()[0].name, 100000, 50);
		// A kill at level 50 is worth at least 50 points, and 0.1 seconds later the time label
		// shows the score.
		int score = CCommon.dungeonScore;
		Assert.True(score >= 50);
		Do("wait 0.1");
		Assert.Contains("gameTimeLabel \"" + score + "\"", Show(Game));

		// n marks the log before the defeat, as Logged does, because Defeat returns the screen's
		// text rather than the log lines.
		int n = Debug.history.Count;
		string shown = Defeat();
		Assert.Contains("result [result_dungeon]", shown);
		Assert.Contains("clearWave \"" + score + "\"", shown);
		// The dungeon result shows the score as its wave, sends it to the dungeon leaderboard, and
		// saves it as the best.
		Assert.Contains("Google Play: score " + score + " to dungeon", Debug.history.Skip(n));
		Assert.Equal(score, CCommon.maxDungeonScore);
		Do("tap " + UI + "ResultUI(Clone)/BtnHome OnHomBtn", "wait 0.1");
		// Back in the lobby, the weekly list shows the signed-in Player first.
		Assert.Contains("gridWeek/rankingItem_1/playerNameTxt \"Player\"", Show(lobby));
		// the all-time tab, tapped while the lobby's weekly scores still load, gets the all-time scores
		Do("tap " + lobby + "BtnBack OnBackBtn");
		// Entering the lobby and tapping the all-time tab happen within the same 0.1 seconds.
		Assert.Contains("Google Play: load all-time scores of dungeon",
			Logged("tap " + Map + "popBg/BtnInfinity OnDifficultyInfinityBtn", "tap " + lobby + "BtnAllTime OnAllTimeRankTabBtn", "wait 0.1"));
		Assert.Contains("gridAll/rankingItem_1/playerNameTxt \"Player\"", Show(lobby));
	}

	[Fact]
	public void DailyQuests()
	{
		ToWave();
		// One hire, one upgrade and one use of a skill, then home to the daily quests.
		Do("tap " + Hire, "tap " + Game + "unitUiGrid/UnitSlot(Clone)/upBtn OnUpgradeBtn", "tap " + Game + "skillBtnListSlot_0 OnBtnMe");
		Do("tap " + Game + "BtnPause OnPauseBtn", "tap " + Game + "pauseUI/pausePanel/BtnHome OnHomeBtn", "tap " + Map + "DailyQuest/dailyQuestBtn OnDailyQuestBtn");
		string items = Map + "DailyQuest/popPanel/popWnd/MissionItem_";
		// Each of the three actions shows as progress 1 on its own mission, and MissionItem_3's
		// text names hiring 50 heroes.
		Assert.Contains("progressTxt \"1/50\"", Show(items + "3"));
		Assert.Contains("progressTxt \"1/5\"", Show(items + "2"));
		Assert.Contains("progressTxt \"1/5\"", Show(items + "5"));
		Assert.Contains("missionDetail \"Hire 50 heroes.\"", Show(items + "3"));

		// a dungeon played: its reward is there to take, once
		Do("tap " + Map + "DailyQuest/BackBtnPanel OnClosePopBtn", "tap " + Map + "popBg/BtnInfinity OnDifficultyInfinityBtn",
			"tap " + UI + "LobbyUI(Clone)/BtnStart OnGameStartBtn", "wait 0.1");
		Defeat();
		Do("tap " + UI + "ResultUI(Clone)/BtnHome OnHomBtn", "tap " + UI + "LobbyUI(Clone)/DailyQuest/dailyQuestBtn OnDailyQuestBtn");
		items = UI + "LobbyUI(Clone)/DailyQuest/popPanel/popWnd/MissionItem_";
		// The dungeon mission's reward button is on once a dungeon has been played.
		Assert.Contains("getRewardBtn [btn_get] <button>", Show(items + "1"));
		int gem = CCommon.curGem;
		Do("tap " + items + "1/getRewardBtn OnGetRewardBtn");
		// The reward pays 5 gems into the save, and dailyQuest1 becomes -1 as it is shown done.
		Assert.Equal(gem + 5, PlayerPrefs.GetInt("gem"));
		Assert.Equal(-1, PlayerPrefs.GetInt("dailyQuest1"));
		Assert.Contains("DoneTxt [done]", Show(items + "1"));
		// A second tap is refused with an error, so the reward is paid only once.
		Assert.StartsWith("error", GameHost.Execute("tap " + items + "1/getRewardBtn OnGetRewardBtn"));
	}

	[Fact]
	public void InAppPurchase()
	{
		ToTitle();
		Do("tap " + UI + "StartFreeGem60(Clone)/popWnd/BtnOk OnOkBtn", "tap " + Title + "BtnShop OnShopPopBtn");
		Assert.Contains("Purchase gem60 : failed", Logged("tap " + Title + "ShopPop(Clone) OnIap_2_btn"));
		Assert.Equal(65, CCommon.curGem);
		// CompletePurchase answers gem60 as paid through ActionPurchaseResult; the game then adds
		// 180 gems and saves them.
		AndroidInAppPurchaseManager.instance.CompletePurchase("gem60");
		Assert.Equal(65 + 180, CCommon.curGem);
		Assert.Equal(65 + 180, PlayerPrefs.GetInt("gem"));
	}

	[Fact]
	public void Offerwalls()
	{
		ToTitle();
		int gem = CCommon.curGem;
		TapjoyUnity.Tapjoy.AddEarnedCurrency(7);
		Assert.Equal(gem + 7, CCommon.curGem);
		Assert.Equal(gem + 7, PlayerPrefs.GetInt("gem"));
		// Appang's points are asked for when the game comes back from the offerwall
		Nas.Plugin.Instance.AddPoint(4);
		// The pause followed by the resume stands for the return from the wall, after which the 4
		// points are gems too: 7 + 4 = 11.
		UnityHost.SetApplicationPause(true);
		UnityHost.SetApplicationPause(false);
		Assert.Equal(gem + 11, CCommon.curGem);
		Assert.Equal(gem + 11, PlayerPrefs.GetInt("gem"));
	}

	[Fact]
	public void SaveAndLoad()
	{
		ToTitle();
		// Tapping enBtn leaves the language japanese, and the sound button leaves volume 0, as the
		// pattern below expects.
		Do("tap " + UI + "StartFreeGem60(Clone)/popWnd/BtnOk OnOkBtn", "tap " + Title + "enBtn SetLanguageState", "tap " + Title + "OnStateBtn setSndChangeState",
			"tap " + Title + "BtnStageMode OnStageModeBtn");
		// One step of each kind of progress, ending with a hire before the gate is hit.
		Do("tap " + Stage + "1 OnWaveBtn", "tap " + UI + "GameUI(Clone) OnBuyGoldBtn", "tap " + Game + "unitUiGrid/UnitSlot(Clone)/upBtn OnUpgradeBtn",
			"tap " + Game + "upgBtnListSlot_1 OnUpgradeMaxFoodBtn", "tap " + Game + "skillBtnListSlot_0/upBtn OnUpgradeBtn", "tap " + Game + "getArtifactBtn OnRandomArtifact", "tap " + Hire, "wait 1.1");
		Hit("SummonGate(Clone)", 100, 1);
		Do("wait 2.1", "tap " + Game + "popNextWnd/rewardBtn_0 OnChestBtn");
		System.Func<string> progress = () => string.Join(" ", CCommon.curGem, CCommon.curGold, CCommon.maxStage[0], CCommon.starCollect[0, 0], CCommon.unitList[0].level,
			CCommon.upgrade[1].level, CCommon.skill[0].level, CCommon.artifactList[0].id, CCommon.artifactList[0].level, CCommon.dailyQuestCur[0], CCommon.dailyQuestCur[3], CCommon.dailyQuestCur[5], CCommon.kingsGift, CCommon.language, CCommon.volume);
		string before = progress();
		// Gems and gold may be any amount; the other fields are maxStage 2, 3 stars, unit level 2,
		// MaxFood level 1, skill level 2, any artifact id at level 1, three daily quests at 1, and
		// the gift taken.
		Assert.Matches(@"^\d+ [\d.]+ 2 3 2 1 2 \d+ 1 1 1 1 True japanese 0$", before);
		Do("restart", "tap " + UI + "WarningUI(Clone) OnTouchScreen", "wait 0.1");
		// An identical string after the restart means every field came back from the save; the
		// Japanese logo and the missing gift popup show the same.
		Assert.Equal(before, progress());
		Assert.Contains("logoJp", Show(Title));
		Assert.DoesNotContain("StartFreeGem60", Show());
	}

	[Fact]
	public void WebView()
	{
		ToTitle();
		WebViewObject view = GameObject.Find("WebViewObject").GetComponent<WebViewObject>();
		// Once the title is reached, the web view holds the banner page.
		Assert.Equal("http://www.gamehouse.example/banner/getmonster.html", view.url);
		// CallFromPage runs the callback the game gave Init, and the game opens the URL it
		// receives.
		view.CallFromPage("http://www.gamehouse.example/event");
		Assert.Equal("http://www.gamehouse.example/event", Application.openedURLs.Last());
	}

	[Fact]
	public void Achievements()
	{
		// the boss wave 10 (set up: reaching it takes long)
		ToWave(10);
		Do("tap " + Hire, "wait 1.6", "tap " + Hire, "wait 1.6");
		GooglePlayConnection play = SA_Singleton<GooglePlayConnection>.instance;
		// An id with no progress recorded reads as 0.
		System.Func<string, float> progress = id => play.achievementProgress.TryGetValue(id, out float p) ? p : 0;
		// Removing Clear1World first means the assertion at the end can only pass if this clear
		// unlocks it again.
		play.unlockedAchievements.Remove("Clear1World");
		float knights = progress("HireKnight10000"), kills = progress("KillMonster10000"), bosses = progress("KillBoss2000");
		// the heroes' hits, as CUnit sends them: the boss, a monster, the gate
		Hit("boss_giant_slime(Clone)", 100000, 10);
		Hit(Tagged("Monster", "N_slime_").First().name, 100000, 10);
		Hit("SummonGate(Clone)", 100000, 10);
		Do("wait 2.1");
		// The two hires add 2 knights, the boss and the slime add 2 kills, and the boss alone adds
		// 1 boss kill.
		Assert.Equal(knights + 2, progress("HireKnight10000"));
		Assert.Equal(kills + 2, progress("KillMonster10000"));
		Assert.Equal(bosses + 1, progress("KillBoss2000"));
		Assert.Contains("Clear1World", play.unlockedAchievements);
	}
}
