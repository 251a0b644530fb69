// Plays the part of Unity's scene and prefab assets: builds the scene objects and registers the Resources prefabs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the game's objects from compact spec strings. MakeAssets runs once and makes each prefab
/// through Prefab, which parses its spec with Apply (Expand for braces and ranges, Ensure for
/// paths, FindType and Comp for components, Set and Value for fields), then runs Fill for the table
/// prefabs. Build registers the collected resources and makes the scene roots with Make. The static
/// fields root, added and scripted carry state between these steps, so objects are made one at a
/// time, and an "@" reference only works for a name made earlier.
/// </summary>
public static class GameScene
{
	// A spec lists parts, "path:Comp(field=value ...),Comp; ...": path "." is the object itself, "{a,b}" makes
	// one part of each, "*A-B" (or "*N" for 1..N) one part per number, which "#" repeats. A value "@Name" is a
	// prefab or asset made below, "~path" an object under the one being made, "^path" a scene object.
	// The screens' own scripts get every serialized reference filled with a blank child of the field's type
	// (named after the field; "_i" for array items) unless the spec made it already; Hints add to such a child.

	const string Gauge = "Gauge:CGaugeBase; Gauge/bar:SpriteRenderer";
	/// <summary>
	/// Ends in an underscore so names can be appended: GameUI's spec sets shopBtn through "~" +
	/// Bottom + "shop", and Ensure creates that object early; the later toggle-group entry then
	/// finds the same child instead of making a second one.
	/// </summary>
	const string Bottom = "BottomUI/Anchor_bottomLeft/Panel/Toggle_";
	const string Mission = "DailyQuest/popPanel/popWnd/MissionItem_";
	/// <summary>
	/// "*0-5" first gives all six items a CDailyQuestItem; the numbered entries after it reach the
	/// same components through Comp and only set their rewards. The string is appended after a ";"
	/// to the TitleUI, MiniMapUI and LobbyUI specs.
	/// </summary>
	const string Quest = "DailyQuest:CDailyQuest; DailyQuest/dailyQuestBtn:UIButton; DailyQuest/popPanel/popWnd:TweenPosition; DailyQuest/BackBtnPanel:UIButton;" +
		Mission + "*0-5:CDailyQuestItem; " + Mission + "0:CDailyQuestItem(rewardType=gem rewardValue=3); " + Mission + "1:CDailyQuestItem(rewardType=gem rewardValue=5);" +
		Mission + "2:CDailyQuestItem(rewardType=gold rewardValue=5000); " + Mission + "3:CDailyQuestItem(rewardType=gold rewardValue=5000);" +
		Mission + "4:CDailyQuestItem(rewardType=gold rewardValue=10000); " + Mission + "5:CDailyQuestItem(rewardType=gem rewardValue=2)";

	// prefabs in the order they are made: a prefab may name those above it
	static readonly string[,] Prefabs =
	{
		{ "ShopPop", ".:CShopPop; popBg:TweenPosition; popBg/BtnClose:UIButton; goldDropBtn:UIButton,CGoldDropBtn" },
		{ "DcEventPop", ".:CDcEventPop; popWnd/{BtnBuy,BtnClose}:UIButton" },
		{ "StartFreeGem60", ".:CStartFreeGem60; popWnd/BtnOk:UIButton" },
		{ "EftGetArtifact", ".:CEftGetArtifact" },
		{ "UnitSlot", ".:UIButton,CUnitBtn; unitInfo/Icon:UI2DSprite; unitInfo/{level,needMeat,dmg,def,dmgIcon,healIcon}; upBtn:UIButton; upBtn/price:UILabel" },
		{ "ArtifactItem", ".:UIButton,CArtifactItem; Icon:UI2DSprite; gem:UISprite(spriteName=gem)" },
		{ "WarningUI", ".:CWarning" },
		{ "IntroUI", ".:CIntro; sayBg:UISprite; sayTxt:UILabel,TypewriterEffect; fadeSpr:UISprite(spriteName=black); BtnSkip:UIButton;" +
			"heroGroup/{son,mama,kid,baby,sister,grandma,papa}:SpriteRenderer; servant:SpriteRenderer" },
		{ "TitleUI", ".:CTitleUI(shopPopPrefab=@ShopPop dcEventPopPrefab=@DcEventPop startFreeGem60=@StartFreeGem60);" +
			"logo{Ko,En,Jp}:UISprite(spriteName=logo_#); {kr,en,jp}Btn:UIButton,UISprite(spriteName=lang_#);" +
			"OnStateBtn:UIButton,UISprite(spriteName=sound_on); OffStateBtn:UIButton,UISprite(spriteName=sound_off);" +
			"LogInBtn:UIButton,UISprite(spriteName=login); LogOutBtn:UIButton,UISprite(spriteName=logout); {rankingBtn,achieveBtn}:UIButton;" +
			"creditBgObj:TweenAlpha; creditObj:TweenPosition; creditObj/BtnClose:UIButton;" +
			"BtnStageMode/stageModeBtnTxt:UILabel; BtnDungeonMode/dungeonModeBtnTxt:UILabel; {BtnStageMode,BtnDungeonMode,BtnShop,BtnHelp,BtnCredit,BtnMoreGame}:UIButton;" +
			"WebView:SampleWebView(Url=http://www.gamehouse.example/banner/getmonster.html);" + Quest },
		{ "MiniMapUI", ".:CMiniMapUI(shopPopPrefab=@ShopPop); Anchor/Panel/ScrollArea/Scroll View/stageBtnSet/stageBtn_*120:UISprite,UIButton,CWaveBtn;" +
			"popBg:TweenPosition; popBg/difficultModeBtn_*0-3:UIToggle(group=2); popBg/difficultModeBtn_*0-3/difficultModeBtnTxt_#:UILabel;" +
			"popBg/BtnInfinity/difficultModeBtnTxt_4:UILabel; popBg/StartBtn:UIButton,CStartBtn; popBg/StageBtn:UIButton,CStageBtn;" +
			"chest_0:UIButton,UISprite(spriteName=chest); chestAni/rewardPopGem:UISprite(spriteName=gem); chestAni/rewardPopCoin:UISprite(spriteName=gold);" +
			"chestAni/rewardPopTxt:UILabel; {BtnBack,BtnModePop,BtnShop,BtnCharge,BtnRank}:UIButton;" + Quest },
		{ "GameUI", ".:AudioSource,CGameUI(unitSlotPrefab=@UnitSlot artifactItemPrefab=@ArtifactItem eftGetArtifact=@EftGetArtifact shopBtn=~" + Bottom + "shop),CGameUiLanTrans;" +
			Bottom + "{unit,upgrade,shop,artifact,skill}:UIToggle(group=1); " + Bottom + "unit:UIToggle(value=true);" +
			"Panel_minimap:CGameMiniMap(basePrefab=@mini_base summonGatePrefab=@mini_gate unitPrefab=@mini_hero enemyUnitPrefab=@mini_monster towerPrefab=@mini_tower " +
			"enemyTowerPrefab=@mini_enemyTower enemyBossPrefab=@mini_boss towerNeutral=@mini_neutral);" +
			"unitUiGrid:UIGrid; artifactUiGrid:UIGrid; shopUiGrid:UIGrid; upgBtnListSlot_*0-4:UIButton,CUpgradeBtn;" +
			"skillBtnListSlot_0:UIButton,CSkillBtn(skillType=ST_METEOR); skillBtnListSlot_1:UIButton,CSkillBtn(skillType=ST_ICEFIELD);" +
			"skillBtnListSlot_2:UIButton,CSkillBtn(skillType=ST_TORNADO); getArtifactBtn:UIButton; getArtifactBtn/Label:UILabel;" +
			"pauseUI/pausePanel/{pausedTxt,resusumBtnTxt,retryBtnTxt,exitBtnTxt}:UILabel; pauseUI/pausePanel/{BtnResume,BtnRetry,BtnHome,BtnHelp}:UIButton;" +
			"helpCreateUnit/helpCreateUnitTxt:UILabel; helpUpgUnit/helpUpgUnitTxt:UILabel;" +
			"{unit,upg,artifact,skill,shop}NewSpr:UISprite(spriteName=new); buyFoodBtn:UIButton; resetSkillCoolBtn:UIButton; speedDefaultBtn:UIButton,UISprite(spriteName=speed_x1);" +
			"speedDoubleBtn:UIButton,UISprite(spriteName=speed_x1.6);" +
			"popNextWnd:GameObject(active=false); popNextWnd/{popClearMsg,rewardTxt}:UILabel; popNextWnd/starAni_0:UISprite(spriteName=1star);" +
			"popNextWnd/starAni_1:UISprite(spriteName=2stars); popNextWnd/starAni_2:UISprite(spriteName=3stars);" +
			"popNextWnd/rewardBtn_*0-2:UIButton,UISprite(spriteName=chest); popNextWnd/NextBtn/ButtonNext:UIButton; popNextWnd/rewardAni/rewardPopTxt:UILabel;" +
			"popNextWnd/rewardAni/rewardPopGem:UISprite(spriteName=gem); popNextWnd/rewardAni/rewardPopCoin:UISprite(spriteName=gold); {BtnPause,BtnHelp,BtnSpeed}:UIButton" },
		{ "ResultUI", ".:ResultUI; result:UISprite(spriteName=result_dungeon); defeat:UISprite(spriteName=result_defeat);" +
			"congratulation:UISprite(spriteName=result_congratulation); shareTipObj/shareTip:UILabel; {BtnHome,BtnRetry,BtnShare}:UIButton" },
		{ "LobbyUI", ".:CDungeonLobbyUI(shopPopPrefab=@ShopPop); {gridAll,gridWeek}:UIGrid; {gridAll,gridWeek}/rankingItem_*25:UISprite,CRankingItem;" +
			"{BtnBack,BtnStart,BtnAllTime,BtnWeekly,BtnShop}:UIButton;" + Quest },
		{ "HelpUI_Ko", ".:CHelpUI; BtnClose:UIButton" },
		{ "HelpUI_En", ".:CHelpUI; BtnClose:UIButton" },
		{ "EftPrefab_NewWave", ".:CNewWaveEft" },
		// the world
		{ "Arrow", ".:CBullet,BoxCollider2D(size=0.2|0.1),Rigidbody2D,SpriteRenderer" },
		{ "CannonBall", ".:CCannonBullet,BoxCollider2D(size=0.2|0.2),Rigidbody2D,SpriteRenderer" },
		{ "Bolt", ".:BoxCollider2D(size=0.2|0.1),Rigidbody2D,SpriteRenderer" },
		{ "MagicBolt", ".:CBullet,BoxCollider2D(size=0.2|0.2),Rigidbody2D,SpriteRenderer" },
		{ "shadow", ".:SpriteRenderer" },
	};

	// additions to the child that fills a field of a script made again and again
	static readonly Dictionary<string, string> Hints = new Dictionary<string, string>
	{
		{ "CWaveBtn.waveNum", ".:UILabel" },
		{ "CDailyQuestItem.progressBar", ".:UISlider" },
		{ "CDailyQuestItem.getRewardBtn", ".:UISprite(spriteName=btn_get)" },
		{ "CDailyQuestItem.getReward", ".:UISprite(spriteName=get)" },
		{ "CDailyQuestItem.DoneTxt", ".:UISprite(spriteName=done)" },
		{ "CDailyQuestItem.gemSpr", ".:UISprite(spriteName=gem)" },
		{ "CDailyQuestItem.goldSpr", ".:UISprite(spriteName=gold)" },
	};

	// sizes of serialized arrays that the script leaves empty
	static readonly Dictionary<string, int> Sizes = new Dictionary<string, int> { { "CMiniMapUI.difficultModeBtn", 4 } };

	// monster groups of Prefabs/EnemyGroup: the letter before "_" is the kind (N, B ranged, D, E, H healer)
	static readonly string[] Groups =
	{
		"1 N_slime_blue N_slime_red",
		"2 N_goblin N_goblin_club B_goblin_archer D_goblin_shield",
		"3 N_skeleton D_skeleton_knight B_skeleton_archer H_skeleton_priest",
		"4 N_zombie D_zombie_big B_ghost E_ghoul",
		"5 H_vet N_wolf_black N_wolf_brown N_wolf_gray",
		"6 B_lich D_golem_rock E_godofdeath",
		"7 B_lizardman_archer B_lizardman_shaman B_lizardman_shaman2 D_lizardman_captain D_warewolf_captain E_warewolf2 H_warewolf_chief N_lizardman N_warewolf",
		"8 B_darkmage D_armorknight_blue D_armorknight_red D_armorknight_yellow H_DarkHealer N_gargoyle N_gargoyle_chief N_gargoyle_red",
		"9 B_orc_archer D_cyclops D_cyclops_dark D_orge_green D_orge_red E_darkorc_captain E_orc_captain E_orc_king H_darkorc_elder H_orc_elder " +
			"N_darkorc_fighter N_orc_fighter N_tauren N_tauren_chief N_tauren2",
		"VampireClan Vampire Vampire_Captain Vampire_Hunter B_Witch_Blue B_Witch_Dark",
	};

	/// <summary>
	/// A 'B' value ends in "bullet=@" on purpose; MakeAssets appends "Arrow" when the monster's
	/// name holds "archer", and "Bolt" otherwise.
	/// </summary>
	static readonly Dictionary<char, string> Kinds = new Dictionary<char, string>
	{
		{ 'N', "speed=0.5" }, { 'D', "speed=0.35" }, { 'E', "speed=0.45" }, { 'B', "speed=0.4 bullet=@" }, { 'H', "speed=0.4 unitClass=healer" },
	};

	/// <summary>
	/// Each entry is a file stem and a class suffix; MakeAssets makes two prefabs from each, for
	/// example "boss_lich" (multi=15) and "boss_lich2" (multi=30), both with CBossLich.
	/// </summary>
	static readonly string[] Bosses = { "giant_slime GiantSlime", "beast_master BeastMaster", "lich Lich", "lizardman LizardKing", "darkarmor DarkArmor", "orcking OrcBoss" };

	/// <summary>
	/// An object name, then a screen value for CScreenMode; an entry with only a name gets
	/// CGameMode instead. CModeControl receives the modes in this order.
	/// </summary>
	static readonly string[] Modes = { "WarningMode UM_WARNING", "TitleMode UM_TITLE", "MiniMapMode UM_MINIMAP", "GameMode", "ResultMode UM_RESULT", "DungeonLobbyMode UM_LOBBY" };

	/// <summary>
	/// FindType searches game before engine, so a script whose name matches an engine type wins;
	/// Comp uses game to tell scripts from engine components.
	/// </summary>
	static readonly Assembly game = typeof(CModeControl).Assembly, engine = typeof(GameObject).Assembly;
	static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
	/// <summary>
	/// Null until the first Build; it doubles as the flag that makes assets only once, and it holds
	/// the targets of "@" references.
	/// </summary>
	static Dictionary<string, Object> made;
	/// <summary>
	/// Kept across restarts and registered again in full by each Build; some paths occur more than
	/// once.
	/// </summary>
	static List<KeyValuePair<string, Object>> resources;
	/// <summary>
	/// Components added since the current Prefab began; Fill reads it. Make never clears it.
	/// </summary>
	static readonly List<Component> added = new List<Component>();
	/// <summary>
	/// Objects holding a game script; Below does not search beneath them.
	/// </summary>
	static readonly HashSet<GameObject> scripted = new HashSet<GameObject>();
	/// <summary>
	/// The top object being made; Value resolves "~" paths against it, even while Apply works on a
	/// child for a Hint.
	/// </summary>
	static GameObject root;

	// The scene as Unity loads it, and the Resources the scripts load (the prefabs are made once).
	public static void Build()
	{
		// A restart calls Build again, and the prefabs and resource list from the first call are
		// reused.
		if (made == null)
			MakeAssets();
		scripted.Clear();
		foreach (KeyValuePair<string, Object> r in resources)
			Resources.Register(r.Key, r.Value);
		// Made first because each mode object's spec points at it with "^UI Root", which
		// GameObject.Find only resolves once it exists.
		Make("UI Root", ".:CUiManager(WarningUI=@WarningUI TitleUI=@TitleUI GameUI=@GameUI ResultUI=@ResultUI MiniMapUI=@MiniMapUI LobbyUI=@LobbyUI IntroUI=@IntroUI);" +
			"Camera:Camera,UICamera");
		// The type name GameObject sets the tag on the object itself instead of adding a
		// component.
		Make("Main Camera", ".:GameObject(tag=MainCamera),Camera").transform.position = new Vector3(0, 1.2f, -10);
		// "~." resolves to this object, and Comp returns the two components this entry has already
		// added, so both fields point at components on the same object.
		Make("AdsManager", ".:TapjoyAds,AppangAds(handlerName=HandlerAppangeAds),AdsManager(tapjotAds=~. appangAds=~.)");
		// This object's name equals the handlerName value given on the line above.
		Make("HandlerAppangeAds", ".:HandlerAppangeAds");
		foreach (string m in Modes)
		{
			string[] w = m.Split(' ');
			// For "TitleMode UM_TITLE" this gives ".:CScreenMode(screen=UM_TITLE uiManager=^UI
			// Root)"; for "GameMode" it gives ".:CGameMode( uiManager=^UI Root)".
			Make(w[0], ".:" + (w.Length > 1 ? "CScreenMode(screen=" + w[1] : "CGameMode(") + " uiManager=^UI Root)");
		}
		// Made last so that GameObject.Find sees every mode object; WarningMode is the only one
		// marked default.
		Make("ModeControl", ".:CModeControl").GetComponent<CModeControl>().modeObject = Modes.Select(m => m.Split(' ')[0])
			.Select(n => new CModeData { name = n, gameObject = GameObject.Find(n), isDefault = n == "WarningMode" }).ToArray();
	}

	/// <summary>
	/// The order matters: Attack precedes the players that reference it, and the mini-map prefabs
	/// precede GameUI, which names them with "@".
	/// </summary>
	static void MakeAssets()
	{
		made = new Dictionary<string, Object>();
		resources = new List<KeyValuePair<string, Object>>();
		AnimationClip clip = new AnimationClip { name = "attack", length = 0.5f };
		made["Attack"] = new RuntimeAnimatorController { name = "Attack", animationClips = new[] { clip } };
		// Makes eight mini-map prefabs; their names match the "@mini_" values in GameUI's
		// CGameMiniMap entry.
		foreach (string n in "base gate hero monster tower enemyTower boss neutral".Split(' '))
			Prefab("mini_" + n, ".:UISprite(spriteName=mini_" + n + ")", false);
		// Table order, so every "@" in a row names an earlier row or an asset made above.
		for (int i = 0; i < Prefabs.GetLength(0); i++)
			Prefab(Prefabs[i, 0], Prefabs[i, 1], true);
		// CIntro walks the servant and the heroes in from the right of the screen (x 1000, where they walk out to)
		foreach (string n in "servant heroGroup".Split(' '))
			((GameObject)made["IntroUI"]).transform.FindChild(n).localPosition = new Vector3(1000, 0, 0);
		// Only these three table prefabs get Resources paths; the others are reached through "@"
		// fields.
		foreach (string n in "HelpUI_Ko HelpUI_En EftPrefab_NewWave".Split(' '))
			Res("UI/Prefabs/" + n, made[n]);

		// {0} becomes "@Arrow"-style or "None", which Value turns into null; "layer=Player" ends
		// in a letter, so it becomes a layer number through LayerMask.NameToLayer.
		string hero = ".:GameObject(tag=Player layer=Player),BoxCollider2D(size=0.5|1),Rigidbody2D,SpriteRenderer,CPlayer(bullet={0}); spr:SpriteRenderer; atk:SpriteRenderer,Animator(runtimeAnimatorController=@Attack)";
		// "Archer:Arrow" makes Player_Archer with bullet=@Arrow; "Knight" makes Player_Knight with
		// no bullet.
		foreach (string n in "Knight Defender Dealer Healer Spearman Archer:Arrow Cannon:CannonBall Mage:MagicBolt".Split(' '))
		{
			string[] w = n.Split(':');
			Res("Prefabs/Player/Player_" + w[0], Prefab("Player_" + w[0], string.Format(hero, w.Length > 1 ? "@" + w[1] : "None"), false));
		}
		// {0} is the class, {1} its fields and {2} the collider size as "x|y".
		string monster = ".:GameObject(tag=Monster layer=Monster),BoxCollider2D(size={2}),Rigidbody2D,SpriteRenderer,{0}({1}); spr:SpriteRenderer";
		foreach (string g in Groups)
		{
			string[] w = g.Split(' ');
			foreach (string n in w.Skip(1))
			{
				// The letter picks the kind only when a "_" follows it: "D_golem_rock" is D with
				// speed 0.35, while "Vampire" and "Vampire_Hunter" fall back to N.
				string kind = Kinds[n[1] == '_' ? n[0] : 'N'];
				kind = kind.EndsWith("@") ? kind + (n.Contains("archer") ? "Arrow" : "Bolt") : kind;
				// For example "Prefabs/EnemyGroup/2/B_goblin_archer", which gets speed=0.4
				// bullet=@Arrow.
				Res("Prefabs/EnemyGroup/" + w[0] + "/" + n, Prefab(n, string.Format(monster, "CMonster", kind, "0.5|1"), false));
			}
		}
		Res("Prefabs/EnemyGroup/chest_trap", Prefab("chest_trap", string.Format(monster, "CMonster", "speed=0.8", "0.5|0.5"), false));
		foreach (string b in Bosses)
		{
			string[] w = b.Split(' ');
			for (int i = 1; i <= 2; i++)
			{
				string n = "boss_" + w[0] + (i == 2 ? "2" : "");
				// Gauge prepended gives the boss a CGaugeBase child with a bar beneath it; multi
				// is 15 times i.
				Res("Prefabs/EnemyGroup/Boss/" + n, Prefab(n, Gauge + ";" + string.Format(monster, "CBoss" + w[1], "multi=" + 15 * i + " bullet=@Bolt", "1.5|2"), false));
			}
		}

		string building = ".:GameObject(tag={0} layer={1}),BoxCollider2D(size={2}),SpriteRenderer";
		Res("Prefabs/GemStone", Prefab("GemStone", Gauge + ";" + string.Format(building, "Player", "Player", "1|2") + ",CGemStone", false));
		Res("Prefabs/SummonGate", Prefab("SummonGate", Gauge + ";" + string.Format(building, "Monster", "Monster", "1|2") + ",Rigidbody2D,CSummonGate", false));
		foreach (string n in "PlayerTowerArcher PlayerTowerCannon MonsterTowerArcher MonsterTowerCannon NeutralTowerArcher NeutralTowerCannon".Split(' '))
		{
			// The leading capitalised word: "PlayerTowerArcher" gives "Player",
			// "NeutralTowerCannon" gives "Neutral".
			string side = Regex.Match(n, "^[A-Z][a-z]+").Value;
			bool neutral = side == "Neutral";
			// Neutral towers get three tower sprites and three gauges, the Default layer and the
			// class CNeutralTower; the others get one gauge and CTower. The bool prints as "True"
			// or "False", which Convert.ChangeType reads back.
			Res("Prefabs/" + n, Prefab(n, (neutral ? "tower_*0-2:SpriteRenderer; Gauge_{summonGate,NeutralTower,Base}:CGaugeBase; Gauge_{summonGate,NeutralTower,Base}/bar:SpriteRenderer;" : Gauge + ";")
				+ string.Format(building, side, neutral ? "Default" : side, "1|2") + ",C" + (neutral ? side : "") + "Tower(bullet=@Bolt bCannon=" + n.EndsWith("Cannon") + ")", false));
		}
		foreach (string n in "GenStone_ruins SummonGate_ruins".Split(' '))
			Res("Prefabs/" + n, Prefab(n, ".:GameObject(tag=Ruins),SpriteRenderer", false));
		Res("Prefabs/shadow", made["shadow"]);
		foreach (string n in "bg_area_1 bg_area_2 bg_area_3 bg_area_5".Split(' '))
			Res("Prefabs/Bg/" + n, Prefab(n, ".:SpriteRenderer", false));
		// One effect prefab per enumEffect name plus four skill effects.
		foreach (string n in Enum.GetNames(typeof(enumEffect)).Concat("meteor iceFieldFloor tornado meteor_lich".Split(' ')))
			Res("effect/eftPrefab_" + n, Prefab("eftPrefab_" + n, ".:SpriteRenderer", false));
		// One sound prefab per enumSound name plus skillIceField.
		foreach (string n in Enum.GetNames(typeof(enumSound)).Append("skillIceField"))
			Res("Sound/sfxPrefab_" + n, Prefab("sfxPrefab_" + n, ".:AudioSource", false));
		foreach (string n in "bgm_game bgm_dungeon bgm_game_challange".Split(' '))
			Res("Sound/" + n, new AudioClip { name = n });
		// Sixteen sprites share each of the two paths, named with suffixes _0 to _15.
		for (int i = 0; i < 16; i++)
		{
			Res("player_icon", new Sprite { name = "player_icon_" + i });
			Res("artifact_icon", new Sprite { name = "artifact_icon_" + i });
		}
	}

	/// <summary>
	/// Only records the pair; Build does the registering.
	/// </summary>
	static void Res(string path, Object asset)
	{
		resources.Add(new KeyValuePair<string, Object>(path, asset));
	}

	/// <summary>
	/// Clearing added limits Fill to this prefab's components, and setting root makes "~" paths
	/// resolve inside it.
	/// </summary>
	static GameObject Prefab(string name, string spec, bool fill)
	{
		root = UnityHost.CreatePrefab(name);
		added.Clear();
		Apply(root, spec);
		if (fill)
			Fill();
		made[name] = root;
		return root;
	}

	/// <summary>
	/// Scene objects get no Fill, so every reference they need must be written in their spec.
	/// </summary>
	static GameObject Make(string name, string spec)
	{
		root = new GameObject(name);
		Apply(root, spec);
		return root;
	}

	/// <summary>
	/// Splits on ";", expands each entry, makes its path and applies each component and field. An
	/// entry without ":" only makes the path, as "unitInfo/{level,needMeat,...}" does for six
	/// children.
	/// </summary>
	static void Apply(GameObject at, string spec)
	{
		foreach (string entry in spec.Split(';').SelectMany(Expand))
		{
			int k = entry.IndexOf(':');
			string path = (k < 0 ? entry : entry.Substring(0, k)).Trim();
			// Skips blank entries, such as the one after a trailing ";".
			if (path.Length == 0)
				continue;
			GameObject go = path == "." ? at : Ensure(at, path);
			// Each match is a type name with an optional argument list that contains no ")"; the
			// commas between types are simply not matched. "UIButton,UISprite(spriteName=lang_kr)"
			// gives two matches.
			foreach (Match m in Regex.Matches(k < 0 ? "" : entry.Substring(k + 1), @"(\w+)(?:\(([^)]*)\))?"))
			{
				Type t = FindType(m.Groups[1].Value);
				object target = t == typeof(GameObject) ? go : Comp(go, t);
				// A value runs lazily up to the space before the next "word=" or to the end, so
				// "uiManager=^UI Root" keeps its space, but a value cannot contain " x=".
				foreach (Match v in Regex.Matches(m.Groups[2].Value, @"(\w+)=(.*?)\s*(?=\s\w+=|$)"))
					Set(target, v.Groups[1].Value, v.Groups[2].Value);
			}
		}
	}

	// "{a,b}" and "*A-B" / "*N" to one entry each; "#" is the number or the word
	static IEnumerable<string> Expand(string entry)
	{
		// Handles the first brace or range only, then recurses on each result, with "#" replaced
		// after the match by the item in lower case: "logo{Ko,En,Jp}:UISprite(spriteName=logo_#)"
		// gives "logoKo:UISprite(spriteName=logo_ko)", and so on.
		Match m = Regex.Match(entry, @"\{([^}]*)\}|\*(\d+)(?:-(\d+))?");
		if (!m.Success)
			return new[] { entry };
		IEnumerable<string> items = m.Groups[1].Success ? m.Groups[1].Value.Split(',') : Numbers(m);
		return items.SelectMany(i => Expand(entry.Substring(0, m.Index) + i + entry.Substring(m.Index + m.Length).Replace("#", i.ToLowerInvariant())));
	}

	static IEnumerable<string> Numbers(Match m)
	{
		// "*120" gives 1 to 120; "*0-5" gives 0 to 5.
		int a = m.Groups[3].Success ? int.Parse(m.Groups[2].Value) : 1, b = int.Parse(m.Groups[m.Groups[3].Success ? 3 : 2].Value);
		return Enumerable.Range(a, b - a + 1).Select(i => i.ToString());
	}

	/// <summary>
	/// Reuses the first child of each name or creates one, so repeated entries reach the same
	/// object, and this cannot make two siblings with the same name.
	/// </summary>
	static GameObject Ensure(GameObject at, string path)
	{
		foreach (string n in path.Split('/'))
		{
			Transform t = at.transform.FindChild(n);
			at = t != null ? t.gameObject : Child(at, n);
		}
		return at;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>
	/// Returning an existing component lets later entries add fields to it; new components go to
	/// added for Fill, and objects with a game script go to scripted.
	/// </summary>
	static Component Comp(GameObject go, Type t)
	{
		Component c = go.GetComponent(t);
		if (c != null)
			return c;
		c = go.AddComponent(t);
		added.Add(c);
		if (t.Assembly == game)
			scripted.Add(go);
		return c;
	}

	/// <summary>
	/// Nested types are skipped; an unknown name throws and is not cached.
	/// </summary>
	static Type FindType(string name)
	{
		Type t;
		if (!types.TryGetValue(name, out t))
			types[name] = t = game.GetTypes().Concat(engine.GetTypes()).FirstOrDefault(x => x.Name == name && !x.IsNested)
				?? throw new ArgumentException("no type " + name);
		return t;
	}

	/// <summary>
	/// DeclaredOnly, so Set and Fill walk the base types themselves.
	/// </summary>
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static void Set(object target, string name, string value)
	{
		if (name == "active")
		{
			((GameObject)target).SetActive(bool.Parse(value));
			return;
		}
		// From the most derived type upward, the first type declaring a field of that name wins,
		// and a field is chosen over a property; no match in any type throws.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, Members);
			PropertyInfo p = f == null ? t.GetProperty(name, Members) : null;
			if (f != null)
				f.SetValue(target, Value(f.FieldType, value));
			else if (p != null)
				p.SetValue(target, Value(p.PropertyType, value));
			if (f != null || p != null)
				return;
		}
		throw new ArgumentException("no member " + name + " in " + target.GetType().Name);
	}

	/// <summary>
	/// "None" gives null; enum names are parsed with case counting; anything left goes through
	/// Convert.ChangeType with the invariant culture.
	/// </summary>
	static object Value(Type t, string s)
	{
		if (s == "None")
			return null;
		if ("@~^".IndexOf(s[0]) >= 0)
		{
			string n = s.Substring(1);
			// '@' reads made and throws for a name not made yet; '^' searches the scene; '~' walks
			// below root ("." being root itself) and creates what is missing.
			Object o = s[0] == '@' ? made[n] : s[0] == '^' ? GameObject.Find(n) : n == "." ? root : Ensure(root, n);
			GameObject go = o as GameObject;
			// Non-objects such as the Attack controller, and fields that accept a GameObject, get
			// the object as it is. "~" adds the component when it is missing, while "@" and "^"
			// only look it up and can yield null.
			return go == null || t.IsAssignableFrom(typeof(GameObject)) ? o : s[0] == '~' ? Comp(go, t) : go.GetComponent(t);
		}
		if (t.IsEnum)
			return Enum.Parse(t, s);
		// "layer=Player" takes this path, while "multi=15" ends in a digit and is converted as a
		// number.
		if (t == typeof(int) && !char.IsDigit(s[s.Length - 1]))
			return LayerMask.NameToLayer(s);
		if (t == typeof(Vector2))
		{
			// "0.5|1" gives Vector2(0.5, 1).
			float[] v = s.Split('|').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			return new Vector2(v[0], v[1]);
		}
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// every serialized reference of the prefab's scripts that is still empty gets a blank child
	static void Fill()
	{
		// The loop reads Count on each pass, so components that Part adds during the loop are
		// filled in their turn.
		for (int i = 0; i < added.Count; i++)
		{
			Component c = added[i];
			// Stops at the first base type outside the game assembly, such as MonoBehaviour.
			for (Type t = c.GetType(); t.Assembly == game; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Members))
				{
					Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					// Only public or [SerializeField] fields whose type, or element type, is
					// GameObject or a Component.
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !(et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et)))
						continue;
					// "Class.field", the key into Hints and Sizes.
					string key = t.Name + "." + f.Name;
					if (!f.FieldType.IsArray)
					{
						// Unity's bool conversion of Object is false for null, so fields the spec
						// already set are left alone.
						if (!(f.GetValue(c) as Object))
							f.SetValue(c, Part(c.gameObject, f.Name, et, key));
						continue;
					}
					Array a = (Array)f.GetValue(c);
					// A null or empty array takes its length from Sizes, and a missing key throws.
					// CMiniMapUI.difficultModeBtn gets 4 items, named difficultModeBtn_0 to _3;
					// Below finds those toggles already made by the MiniMapUI spec.
					if (a == null || a.Length == 0)
						a = Array.CreateInstance(et, Sizes[key]);
					for (int j = 0; j < a.Length; j++)
						if (!(a.GetValue(j) as Object))
							a.SetValue(Part(c.gameObject, f.Name + "_" + j, et, key), j);
					// Written back because the array may be a new one.
					f.SetValue(c, a);
				}
			}
		}
	}

	static object Part(GameObject owner, string name, Type t, string key)
	{
		// A child of that name found below is used, or else a direct child of the owner is
		// created. For CWaveBtn.waveNum on each stageBtn, a waveNum child gets a UILabel from its
		// Hint before Comp returns the field's type.
		GameObject go = Below(owner.transform, name) ?? Child(owner, name);
		string hint;
		if (Hints.TryGetValue(key, out hint))
			Apply(go, hint);
		return t == typeof(GameObject) ? go : Comp(go, t);
	}

	// a child of that name below, not looking into the parts of other scripts
	static GameObject Below(Transform t, string name)
	{
		// Checks the direct children first, then searches depth first.
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).name == name)
				return t.GetChild(i).gameObject;
		for (int i = 0; i < t.childCount; i++)
		{
			// A scripted child can itself match by name, but its descendants are not searched, so
			// a field does not take a same-named object that belongs to a nested script.
			GameObject found = scripted.Contains(t.GetChild(i).gameObject) ? null : Below(t.GetChild(i), name);
			if (found != null)
				return found;
		}
		return null;
	}
}
