/*
 * Holds the game's whole state in static fields: settings, saved progress, the running wave and UI
 * flags. SetDefault gives every progress field a new game's value. Load then reads PlayerPrefs
 * over those values, so a missing key keeps its default, and Save writes the same keys back.
 * SetDefault must run before Calc, Save or Load, because it fills the skill and upgrade arrays and
 * clears artifactList, which Load only appends to. Both SetDefault and Load end with Calc and then
 * fill curMeat to maxMeat.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// the game's state: settings, progress (saved in PlayerPrefs) and the running wave
public static class CCommon
{
	#region [ settings ]
	public static enumLanguage language = enumLanguage.english;
	public static int volume = 1;
	public static int isViewIntro;
	public static bool isFirstRun = true;
	public static bool isFree = false;		// build with a banner: the king's gift is 10 gems, not 60
	public static string[] iapInfoPrice = new string[] { "$0.99", "$1.99", "$4.99", "$14.99", "$29.99", "$59.99", "$4.99", "$17.99", "$29.99" };
	#endregion

	#region [ progress ]
	public static int curGem;
	public static decimal curGold;
	public static int[] maxStage = new int[4];				// [(int)enumDifficulty], highest open stage
	/// <summary>
	/// Holds 200 stages for each of the four difficulties, and Save writes one character per stage.
	/// </summary>
	public static int[,] starCollect = new int[4, 200];		// [(int)enumDifficulty, stage - 1]
	public static int maxDungeonScore;
	public static List<CUnitData> unitList = new List<CUnitData>();
	public static CSkillData[] skill = new CSkillData[3];
	public static CUpgradeData[] upgrade = new CUpgradeData[5];
	public static List<CArtifact> artifactList = new List<CArtifact>();
	public static int[] dailyQuestCur = new int[6];			// -1: reward taken
	/// <summary>
	/// Goal of each daily quest, in the same order as dailyQuestCur; for example, quest 3 is
	/// complete at 50.
	/// </summary>
	public static int[] dailyQuestMax = new int[] { 3, 1, 5, 50, 200, 5 };
	public static int dailyQuestDate;						// yyyyMMdd
	public static int[] helpFlag = new int[2];				// 1: show the hire / upgrade hint
	public static bool kingsGift;
	public static int[] popupDC = new int[3];				// yyyyMMdd a discount popup was shown
	public static int playCnt;
	public static long lastShareTicketTime;
	#endregion

	#region [ wave ]
	public static enumDifficulty difficulty = enumDifficulty.easy;
	public static bool isDungeonMode;
	public static int curStage = 1;
	public static CStageData curStageData = new CStageData();
	public static int dungeonScore;
	public static int curMeat;
	public static int maxMeat;
	public static float foodTime;
	public static float maxFoodTime;
	public static decimal goldDrop;
	public static int curMonsterCnt;
	public static float frozenTimeForMonsterCreate;
	public static float gameTime;
	public static float stageRange;
	public static float enemyMaxX;
	public static float playerMaxX;
	public static bool isPaused;
	public static bool isDoubleSpeed;
	public static int[] ar_createUnit = new int[8];
	public static int ar_killMonster;
	public static int ar_killBoss;
	#endregion

	#region [ ui ]
	public static bool[] availableFlag = new bool[5];		// "new" marks: hero, upgrade, artifact, skill, shop
	public static bool isActiveShopPop;
	public static bool isActiveHelpPop;
	public static bool isActiveDailyQuestPop;
	public static bool isActiveDCEventPop;
	#endregion

	public static void SetDefault()
	{
		curGem = 5;
		curGold = 300;

		for (int i = 0; i < maxStage.Length; i++)
			maxStage[i] = 1;
		// A fresh array, so every stage of every difficulty starts again at 0 stars.
		starCollect = new int[4, 200];
		maxDungeonScore = 0;

		unitList.Clear();
		// The arguments are class, level, food, damage, defense, hp, price, speed and pushFactor.
		// Only the knight starts hired, at level 1. This list order is also the order of the
		// "unit" + i keys in Save and Load.
		unitList.Add(new CUnitData(enumUnit.knight, 1, 1, 10, 5, 100, 20, 1.0f, 0.5f));
		unitList.Add(new CUnitData(enumUnit.archer, 0, 1, 8, 2, 60, 30, 1.0f, 0.2f));
		unitList.Add(new CUnitData(enumUnit.defender, 0, 2, 5, 12, 200, 40, 0.8f, 1.0f));
		unitList.Add(new CUnitData(enumUnit.dealer, 0, 2, 18, 3, 80, 50, 1.2f, 0.3f));
		unitList.Add(new CUnitData(enumUnit.healer, 0, 2, 6, 3, 70, 60, 0.9f, 0.1f));
		unitList.Add(new CUnitData(enumUnit.spearman, 0, 3, 14, 6, 120, 80, 1.0f, 0.8f));
		unitList.Add(new CUnitData(enumUnit.cannon, 0, 4, 25, 4, 90, 100, 0.7f, 1.2f));
		unitList.Add(new CUnitData(enumUnit.mage, 0, 5, 30, 3, 80, 120, 0.8f, 0.5f));

		// The arguments are level, maxLevel, value, coolTime and cost; meteor is the only skill
		// learned at the start.
		skill[0] = new CSkillData(1, 20, 60, 30f, 500);		// meteor
		skill[1] = new CSkillData(0, 20, 20, 40f, 800);		// ice field
		skill[2] = new CSkillData(0, 20, 40, 35f, 1000);	// tornado

		// Each slot is indexed by enumUpgrade, and the arguments are maxLevel and base price.
		upgrade[(int)enumUpgrade.foodGrow] = new CUpgradeData(10, 200);
		upgrade[(int)enumUpgrade.foodMax] = new CUpgradeData(20, 300);
		upgrade[(int)enumUpgrade.goldGet] = new CUpgradeData(20, 500);
		upgrade[(int)enumUpgrade.baseUp] = new CUpgradeData(20, 400);
		upgrade[(int)enumUpgrade.bowTower] = new CUpgradeData(20, 600);

		artifactList.Clear();

		for (int i = 0; i < dailyQuestCur.Length; i++)
			dailyQuestCur[i] = 0;
		dailyQuestDate = 0;
		helpFlag[0] = 1;
		helpFlag[1] = 1;
		kingsGift = false;
		for (int i = 0; i < popupDC.Length; i++)
			popupDC[i] = 0;
		playCnt = 0;
		lastShareTicketTime = 0;

		difficulty = enumDifficulty.easy;
		isDungeonMode = false;
		curStage = 1;

		// Calc must come first, because maxMeat depends on the foodMax upgrade level.
		Calc();
		curMeat = maxMeat;
	}

	// food from the upgrades, skills and heroes from their levels
	public static void Calc()
	{
		// Worked example: foodMax at level 3 gives 13 meat; foodGrow at level 5 gives 2.0 - 0.5 =
		// 1.5, and at its maxLevel of 10 it gives 1.0.
		maxMeat = 10 + upgrade[(int)enumUpgrade.foodMax].level;
		maxFoodTime = 2.0f - 0.1f * upgrade[(int)enumUpgrade.foodGrow].level;
		if (curMeat > maxMeat) curMeat = maxMeat;

		for (int i = 0; i < upgrade.Length; i++)
			upgrade[i].Setting();
		for (int i = 0; i < skill.Length; i++)
			skill[i].Setting();
		for (int i = 0; i < unitList.Count; i++)
			unitList[i].Setting();
	}

	public static void IncDailyQuest(int idx)
	{
		// A quest at -1 has had its reward taken and stays there. Any other quest counts up to its
		// goal and stops, so quest 0 stays at 3 once it reaches 3.
		if (dailyQuestCur[idx] >= 0 && dailyQuestCur[idx] < dailyQuestMax[idx])
			dailyQuestCur[idx]++;
	}

	public static void SetStageStar(int star)
	{
		// curStage is 1-based. A stage outside 1..200 is ignored.
		int idx = curStage - 1;
		if (idx < 0 || idx >= starCollect.GetLength(1)) return;

		// Only a better result is kept, so clearing with 2 stars after 3 leaves 3.
		if (starCollect[(int)difficulty, idx] < star)
			starCollect[(int)difficulty, idx] = star;
	}

	// sum of value * level of the owned artifacts with that effect
	public static float GetArtifactValue(string effect)
	{
		float result = 0;
		// Every owned artifact is checked against every table row. For example, a row with value
		// 0.05 owned at level 4 adds 0.2. With no artifacts, or before CDataBase.Init, the sum is
		// 0.
		foreach (CArtifact item in artifactList)
		{
			foreach (CArtifactData data in CDataBase.artifact)
			{
				if (data.id == item.id && data.effect == effect)
					result += data.value * item.level;
			}
		}
		return result;
	}

	public static CArtifact GetArtifactByID(int id)
	{
		foreach (CArtifact item in artifactList)
		{
			if (item.id == id) return item;
		}
		return null;
	}

	#region [ save ]
	public static void Save()
	{
		PlayerPrefs.SetInt("gem", curGem);
		// The invariant culture makes '.' the decimal point on every device, so Load can parse the
		// text back.
		PlayerPrefs.SetString("gold", curGold.ToString(CultureInfo.InvariantCulture));

		for (int i = 0; i < maxStage.Length; i++)
		{
			PlayerPrefs.SetInt("maxStage" + i, maxStage[i]);

			// Each star count is stored as the char '0' + n (3 stars gives '3'), and Load
			// subtracts '0' to read it back.
			char[] stars = new char[starCollect.GetLength(1)];
			for (int j = 0; j < stars.Length; j++)
				stars[j] = (char)('0' + starCollect[i, j]);
			PlayerPrefs.SetString("star" + i, new string(stars));
		}
		PlayerPrefs.SetInt("maxDungeonScore", maxDungeonScore);

		for (int i = 0; i < unitList.Count; i++)
			PlayerPrefs.SetInt("unit" + i, unitList[i].level);
		for (int i = 0; i < skill.Length; i++)
			PlayerPrefs.SetInt("skill" + i, skill[i].level);
		for (int i = 0; i < upgrade.Length; i++)
			PlayerPrefs.SetInt("upgrade" + i, upgrade[i].level);

		string artifacts = string.Empty;
		// The format is "id:level," with a trailing comma, for example "3:2,7:1,"; with no
		// artifacts it is an empty string.
		foreach (CArtifact item in artifactList)
			artifacts += item.id + ":" + item.level + ",";
		PlayerPrefs.SetString("artifact", artifacts);

		for (int i = 0; i < dailyQuestCur.Length; i++)
			PlayerPrefs.SetInt("dailyQuest" + i, dailyQuestCur[i]);
		PlayerPrefs.SetInt("dailyQuestDate", dailyQuestDate);
		for (int i = 0; i < helpFlag.Length; i++)
			PlayerPrefs.SetInt("help" + i, helpFlag[i]);
		PlayerPrefs.SetInt("kingsGift", kingsGift ? 1 : 0);
		for (int i = 0; i < popupDC.Length; i++)
			PlayerPrefs.SetInt("popupDC" + i, popupDC[i]);
		PlayerPrefs.SetInt("playCnt", playCnt);
		PlayerPrefs.SetString("sharetime", lastShareTicketTime.ToString());

		PlayerPrefs.Save();
	}

	// over SetDefault: a missing key keeps its default
	public static void Load()
	{
		curGem = PlayerPrefs.GetInt("gem", curGem);
		// If the stored text does not parse, TryParse sets curGold to 0, not to the default.
		decimal.TryParse(PlayerPrefs.GetString("gold", curGold.ToString(CultureInfo.InvariantCulture)), NumberStyles.Number, CultureInfo.InvariantCulture, out curGold);

		for (int i = 0; i < maxStage.Length; i++)
		{
			maxStage[i] = PlayerPrefs.GetInt("maxStage" + i, maxStage[i]);

			// With no saved string, the stars keep their defaults; a shorter string sets only its
			// first stages.
			string stars = PlayerPrefs.GetString("star" + i, string.Empty);
			for (int j = 0; j < stars.Length && j < starCollect.GetLength(1); j++)
				starCollect[i, j] = stars[j] - '0';
		}
		maxDungeonScore = PlayerPrefs.GetInt("maxDungeonScore", maxDungeonScore);

		for (int i = 0; i < unitList.Count; i++)
			unitList[i].level = PlayerPrefs.GetInt("unit" + i, unitList[i].level);
		for (int i = 0; i < skill.Length; i++)
			skill[i].level = PlayerPrefs.GetInt("skill" + i, skill[i].level);
		for (int i = 0; i < upgrade.Length; i++)
			upgrade[i].level = PlayerPrefs.GetInt("upgrade" + i, upgrade[i].level);

		// "3:2,7:1," splits into "3:2", "7:1" and a trailing "". The empty piece has only one part
		// after Split(':'), so it is skipped. A part that is not a number makes int.Parse throw.
		foreach (string pair in PlayerPrefs.GetString("artifact", string.Empty).Split(','))
		{
			string[] s = pair.Split(':');
			if (s.Length != 2) continue;

			CArtifact item = new CArtifact();
			item.id = int.Parse(s[0]);
			item.level = int.Parse(s[1]);
			artifactList.Add(item);
		}

		for (int i = 0; i < dailyQuestCur.Length; i++)
			dailyQuestCur[i] = PlayerPrefs.GetInt("dailyQuest" + i, dailyQuestCur[i]);
		dailyQuestDate = PlayerPrefs.GetInt("dailyQuestDate", dailyQuestDate);
		for (int i = 0; i < helpFlag.Length; i++)
			helpFlag[i] = PlayerPrefs.GetInt("help" + i, helpFlag[i]);
		kingsGift = PlayerPrefs.GetInt("kingsGift", kingsGift ? 1 : 0) == 1;
		for (int i = 0; i < popupDC.Length; i++)
			popupDC[i] = PlayerPrefs.GetInt("popupDC" + i, popupDC[i]);
		playCnt = PlayerPrefs.GetInt("playCnt", playCnt);
		long.TryParse(PlayerPrefs.GetString("sharetime", "0"), out lastShareTicketTime);

		// Derived stats are recomputed from the levels just read, and meat starts full.
		Calc();
		curMeat = maxMeat;

		Debug.Log("Load : gem " + curGem + ", gold " + curGold + ", stage " + maxStage[0]);
	}
	#endregion
}
