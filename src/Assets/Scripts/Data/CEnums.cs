/// <summary>
/// Declares the game's enumerations. Several of them act as array indexes, text columns or ids
/// elsewhere (enumDifficulty, enumUpgrade, enumLanguage), so renumbering or reordering their
/// members changes lookups and saved data.
/// </summary>
public enum UiMode { UM_WARNING, UM_INTRO, UM_TITLE, UM_MINIMAP, UM_GAME, UM_RESULT, UM_LOBBY }

public enum enumLanguage { korean = 0, english, japanese, none = 9999 }

public enum enumDifficulty { easy, normal, hard, challenge }

// values are the unitObject indexes of CGameMode.Start
public enum enumUnit { knight = 0, archer = 1, defender = 2, dealer = 3, healer = 4, spearman = 6, cannon = 8, mage = 9 }

public enum enumSkillType { ST_METEOR = 1, ST_ICEFIELD, ST_TORNADO }

// the order of CGameUI.UpdateUI and of CCommon.upgrade
public enum enumUpgrade { foodGrow, foodMax, goldGet, baseUp, bowTower }

// the order of CIAPManager.iapCode
public enum enumIAP { gem30, gem60, gem140, gem480, gem900, gem2000, gem225dc, gem900dc, gem2000dc }

/// <summary>
/// CGameCenter sends the member name as the achievement id, so renaming a member changes the id.
/// </summary>
public enum enumAchievement
{
	Clear1World, Clear2World, Clear3World, Clear4World, Clear5World, Clear6World,
	Clear7World, Clear8World, Clear9World, Clear10World, Clear11World, Clear12World,
	HireKnight10000, HireArcher10000, HireDefender10000, HireDealer10000, HireHealer10000,
	HireSpearman10000, HireCannon10000, KillMonster10000, KillBoss2000
}

public enum enumBannerMode { none, pause, stage_select }

public enum enumEffect { criticalhit, boom, destroyBuilding, curse, spear }

/// <summary>
/// CSoundManager appends the member name to "Sound/sfxPrefab_", so a rename changes which resource
/// is loaded.
/// </summary>
public enum enumSound { dieMonster, diePlayer }

public enum RewardType { gem, gold }

public enum GetRewardBtnState { Yet, Get, Done }

public enum enumGameCenterLeaderboardTimeSpan { week, allTime }

public enum enumGameCenterLeaderboardCollectionType { global }
