/*
 * Runs one play session in which the player's units march from the left while monsters pour out of
 * a gate on the right. SetWave tears down the previous field, picks stage data (generated for
 * dungeon mode, looked up by stage number otherwise), and places the gem stone, gate, towers and
 * background; Init calls it once and later waves rebuild it. Each frame Update runs the end-game
 * or end-wave timers if armed, or else the normal or dungeon spawning loop, and always ticks food,
 * cooldowns and game time. ClearWave and GameOver only arm two-second timers that later fire
 * DoEndWave or DoEndGame. Almost all shared state lives in CCommon static fields.
 */
using UnityEngine;

public class CGameMode : CModeObject 
{
	public CUiManager uiManager;
	
	private Vector3 playerSpawnPos;
	private Object skillIceFieldSnd;
	
	/// <summary>
	/// Filled by Start at slots 0–4, 6, 8 and 9; CreatePlayer indexes it by the unit's class cast
	/// to int.
	/// </summary>
	Object[] unitObject = new Object[10];
	
	/// <summary>
	/// Prefabs loaded from the folder named after monsterGroup; CreateMonster reads it only when
	/// monsterGroup is non-zero.
	/// </summary>
	Object[] enemyGroup = null;
	Object[] vampireObj = new Object[3];
	Object[] witchObj = new Object[2];
	Object treasureEnemyObj;
	/// <summary>
	/// Slots 1, 2 and 3 hold the meteor, ice field and tornado effects used by UseSkill.
	/// </summary>
	Object[] skillRes = new Object[4];
	
	private Object shadowObj;
	
	private Vector3 enemySpawnPos;
	
	/// <summary>
	/// Seconds left until the next CreateMonster attempt; SetWave resets it to 3 so the first
	/// monster of a wave comes three seconds in.
	/// </summary>
	float curMonsterCreateDelay = 3.0f;
	
	/// <summary>
	/// While positive, the game is between waves: Update_Normal counts it down to start the next
	/// stage, and CreatePlayer and Pause do nothing.
	/// </summary>
	float waveReadyTime = 0;
	/// <summary>
	/// Armed to 2 by ClearWave; Update counts it down and calls DoEndWave at zero.
	/// </summary>
	float doEndWaveTime = 0;
	/// <summary>
	/// Armed to 2 by GameOver; it takes priority over the end-wave timer in Update.
	/// </summary>
	float doEndGameTime = 0;
	
	/// <summary>
	/// True while the wave result window is open; it freezes the waveReadyTime countdown and
	/// gameTime.
	/// </summary>
	bool nextWaveWndPopUp = false;
	
	/// <summary>
	/// Dungeon mode raises difficulty each time this 15-second countdown runs out.
	/// </summary>
	float dungeonWaveUpTime = 0;
	
	/// <summary>
	/// Successful dungeon monster spawns left before a boss is forced; starts at 200.
	/// </summary>
	int dungeonModeBossCnt = 0;
		
	#region [ singleton ]
	private static CGameMode _instance = null;
	/// <summary>
	/// Finds the object named "GameMode" lazily and caches its component; if none exists it returns
	/// null and searches again on the next call. The setter ignores its value.
	/// </summary>
	public static CGameMode instance
	{
	    get { 
			if (_instance != null) return _instance;
			
			GameObject gameObj = GameObject.Find("GameMode");
			if (gameObj)
			{
	        	_instance = gameObj.GetComponent<CGameMode>();
				return _instance;
			}
			
			return null;
		}
		set {  }
	}
	#endregion
	
	// Use this for initialization
	void Start () 
	{	
		unitObject[0] = Resources.Load("Prefabs/Player/Player_Knight");
		unitObject[1] = Resources.Load("Prefabs/Player/Player_Archer");
		unitObject[2] = Resources.Load("Prefabs/Player/Player_Defender");
		unitObject[3] = Resources.Load("Prefabs/Player/Player_Dealer");
		unitObject[4] = Resources.Load("Prefabs/Player/Player_Healer");
		unitObject[6] = Resources.Load("Prefabs/Player/Player_Spearman");
		unitObject[8] = Resources.Load("Prefabs/Player/Player_Cannon");
		unitObject[9] = Resources.Load("Prefabs/Player/Player_Mage");
		
		treasureEnemyObj = Resources.Load("Prefabs/EnemyGroup/chest_trap");
		
		shadowObj = Resources.Load("Prefabs/shadow");
		
		skillRes[1] = Resources.Load("effect/eftPrefab_meteor");	
		skillRes[2] = Resources.Load("effect/eftPrefab_iceFieldFloor");
		skillRes[3] = Resources.Load("effect/eftPrefab_tornado");
		
		skillIceFieldSnd = Resources.Load("Sound/sfxPrefab_skillIceField");
		
		vampireObj[0] = Resources.Load("Prefabs/EnemyGroup/VampireClan/Vampire");
		vampireObj[1] = Resources.Load("Prefabs/EnemyGroup/VampireClan/Vampire_Captain");
		vampireObj[2] = Resources.Load("Prefabs/EnemyGroup/VampireClan/Vampire_Hunter");
		
		witchObj[0] = Resources.Load("Prefabs/EnemyGroup/VampireClan/B_Witch_Blue");
		witchObj[1] = Resources.Load("Prefabs/EnemyGroup/VampireClan/B_Witch_Dark");
	}
	
	public void UseSkill(enumSkillType skillType)
	{
		// Skill enum values are one-based while the skill array is zero-based, hence the -1. The
		// cooldown is restarted before any effect.
		CCommon.skill[(int)skillType-1].coolTime = CCommon.skill[(int)skillType-1].coolTimeMax;
				
		GameObject effectObj = null;
		
		GameObject[] obsList = CContainerUtil.FindGameObjectsWithTag("Monster");
		int i;
		
		// Only the camera's x is kept, so the effect appears over whatever part of the field is on
		// screen.
		Vector3 skillPos = Camera.main.transform.position;
		skillPos.y =  -0.3f;
		skillPos.z =  -9f;
		
		CDamageData damageSkill = new CDamageData();
		// Skill level 3, for example, gives a damage level of 30.
		damageSkill.level = CCommon.skill[(int)skillType-1].level * 10;
		damageSkill.damage = CCommon.skill[(int)skillType-1].value;
		
		if (skillType == enumSkillType.ST_METEOR)
		{
			Debug.Log("USE METEOR");
			
			effectObj = (GameObject)Instantiate(skillRes[1], skillPos, Quaternion.identity);
			Destroy(effectObj, 2.0f);
			
			for (i = 0 ; i < obsList.Length ; i ++)
			{
				// The summon gate carries the Monster tag but is skipped so skills never hit it.
				if (obsList[i].name.StartsWith("SummonGate")) continue;
				obsList[i].SendMessage("SetDamage",  damageSkill);
			}
		}
		
		if (skillType == enumSkillType.ST_ICEFIELD)
		{
			Debug.Log("USE ICEFIELD");
			
			for (i = 0 ; i < obsList.Length ; i ++)
			{
				if (obsList[i].name.StartsWith("SummonGate")) continue;
				obsList[i].SendMessage("Frozen",  damageSkill);
			}
			
			effectObj = (GameObject)Instantiate(skillRes[2], skillPos, Quaternion.identity);
			Destroy(effectObj, 3.0f);
			
			effectObj = (GameObject)Instantiate(skillIceFieldSnd, skillPos, Quaternion.identity);
			Destroy(effectObj, 1.0f);
			
			// CreateMonster refuses to spawn while this is positive, and Update counts it down, so
			// monster spawning stops for four seconds.
			CCommon.frozenTimeForMonsterCreate = 4.0f;
		}
		
		if (skillType == enumSkillType.ST_TORNADO)
		{
			Debug.Log("USE TORNADO");
			
			effectObj = (GameObject)Instantiate(skillRes[3], skillPos, Quaternion.identity);
			Destroy(effectObj, 2.0f);
			
			for (i = 0 ; i < obsList.Length ; i ++)
			{
				if (obsList[i].name.StartsWith("SummonGate")) continue;
				obsList[i].SendMessage("Tornado",  damageSkill);
			}
		}
		
		// Counted once for each skill use, whatever the type.
		CCommon.IncDailyQuest(2);
	}
	
	/// <summary>
	/// Tells the gem stone and each player tower to recalculate. It matches the names Instantiate
	/// gives clones, so renaming those prefabs would stop the message.
	/// </summary>
	public void CalcBaseAndTower()
	{
		GameObject[] obsList = CContainerUtil.FindGameObjectsWithTag("Player");
		for(int i = 0 ; i < obsList.Length; i ++)
		{			
			if (obsList[i].name.Equals("GemStone(Clone)")
				||obsList[i].name.Equals("PlayerTowerArcher(Clone)")
				|| obsList[i].name.Equals("PlayerTowerCannon(Clone)"))
			{
				obsList[i].SendMessage("Recalc");
			}
		}
	}
	
	void SetWave()
	{
		// Clearing first ensures that units, bullets and ruins from the previous wave never
		// overlap the new one.
		DestroyAllPlayer();
		DestroyAllMonster();
		DestroyAllBullet();
		DestroyAllRuins();
		
		CCommon.curMonsterCnt = 0;
		
		CItemManager.instance.CalcBuyGoldData();
		
		// setting vectors
		playerSpawnPos.x = -6;
		playerSpawnPos.y =  1.63f;
		playerSpawnPos.z =  0;
		
		// The gem stone is the player's base at x = -6, the same x CreatePlayer spawns units at.
		Object.Instantiate(Resources.Load("Prefabs/GemStone"), playerSpawnPos, Quaternion.identity);

		InitAchievement();
		
		if (CCommon.isDungeonMode)
		{
			// Dungeon mode builds its own stage: 40 monsters max, 0.5 s spawn delay, level 50,
			// group 1, no towers and no starting boss; Update_Dungeon escalates it from there.
			CCommon.curStageData = new CStageData();
			CCommon.curStageData.maxMonster = 40;
			CCommon.curStageData.monsterCreateDelay = 0.5f;
			CCommon.curStageData.monsterLevel = 50;
			CCommon.curStageData.monsterGroup = 1;
			CCommon.curStageData.monsterObjectType[0] = 0;
			CCommon.curStageData.monsterObjectType[1] = 0;
			
			CCommon.curStageData.playerObjectType[0] = 0;
			CCommon.curStageData.playerObjectType[1] = 0;
			
			CCommon.curStageData.neuObjectType[0] = 0;
			CCommon.curStageData.neuObjectType[1] = 0;
			
			CCommon.curStageData.stageSize = 1.0f;
			CCommon.curStageData.bossPrefabName = string.Empty;
			
			string[] areaList = new string[4] {"bg_area_1", "bg_area_2", "bg_area_3", "bg_area_5"};
			CCommon.curStageData.bgPrefabName = areaList[UnityEngine.Random.Range(0, areaList.Length)];
			
			CCommon.curStage = 1;
			
			CCommon.dungeonScore = 0;
			
			dungeonWaveUpTime = 15.0f;
			
			// Two hundred successful spawns before the first dungeon boss.
			dungeonModeBossCnt = 200;
		}
		else
		{
			CCommon.curStageData = CDataBase.GetStageData(CCommon.curStage);
		}
		
		// Invoke by name lets Close cancel the pending boss with CancelInvoke.
		if (CCommon.curStageData.bossPrefabName.Length > 0) 
		{
			enemyGroup = null;
			Invoke("CreateBoss", 3);
		}

		if (CCommon.curStageData.monsterGroup > 0)
		{
			enemyGroup = Resources.LoadAll("Prefabs/EnemyGroup/" + CCommon.curStageData.monsterGroup);
		}
		
		// Frees prefabs from the previous group once the new group has been loaded.
		Resources.UnloadUnusedAssets();
		
		// Gold per kill scales with stage and the gold upgrade. Example: stage 5 with upgrade
		// level 2 gives (20 + 4) × 1.2 = 28.8, then doubled on normal to 57.6.
		CCommon.goldDrop = (4 * CCommon.curStage + 4) * (1.0m + (1.0m * CCommon.upgrade[(int)enumUpgrade.goldGet].level * 0.1m));
		
		if (CCommon.difficulty == enumDifficulty.normal)
		    CCommon.goldDrop *= 2;		
		
		if (CCommon.difficulty == enumDifficulty.hard)
		    CCommon.goldDrop *= 4;
		
		if (CCommon.difficulty == enumDifficulty.challenge)
		    CCommon.goldDrop *= 6;
		
		CCommon.curMeat = CCommon.maxMeat;
		
		// A stage size of 1 puts the gate at x = 10; larger stages push it further right.
		enemySpawnPos.x = -6.0f + (16.0f * CCommon.curStageData.stageSize);
		enemySpawnPos.y =  1.8f;
		enemySpawnPos.z =  0;
		
		Object.Instantiate(Resources.Load("Prefabs/SummonGate"), enemySpawnPos, Quaternion.identity);
		
		// create player tower and enemy tower
		Vector3 tPos = new Vector3();
		// Each side has two tower slots; type 1 is an archer tower, 2 a cannon tower, 0 leaves the
		// slot empty.
		for(int i = 0 ; i < 2 ; i ++)
		{
			if (CCommon.curStageData.playerObjectType[i] != 0)
			{
				tPos.x = CCommon.curStageData.playerObjectX[i];
				tPos.y = 2;
				tPos.z = 1;

				if (CCommon.curStageData.playerObjectType[i] == 1)
					Object.Instantiate(Resources.Load("Prefabs/PlayerTowerArcher"), tPos, Quaternion.identity);
				if (CCommon.curStageData.playerObjectType[i] == 2)
					Object.Instantiate(Resources.Load("Prefabs/PlayerTowerCannon"), tPos, Quaternion.identity);
			}
			
			if (CCommon.curStageData.monsterObjectType[i] != 0)
			{
				tPos.x = CCommon.curStageData.monsterObjectX[i];
				tPos.y = 2;
				tPos.z = 1;

				if (CCommon.curStageData.monsterObjectType[i] == 1)
					Object.Instantiate(Resources.Load("Prefabs/MonsterTowerArcher"), tPos, Quaternion.identity);
				if (CCommon.curStageData.monsterObjectType[i] == 2)
					Object.Instantiate(Resources.Load("Prefabs/MonsterTowerCannon"), tPos, Quaternion.identity);
			}

			if (CCommon.curStageData.neuObjectType[i] != 0)
			{
				tPos.x = CCommon.curStageData.neuObjectX[i];
				tPos.y = 2;
				tPos.z = 1;

				if (CCommon.curStageData.neuObjectType[i] == 1)
					Object.Instantiate(Resources.Load("Prefabs/NeutralTowerArcher"), tPos, Quaternion.identity);
				if (CCommon.curStageData.neuObjectType[i] == 2)
					Object.Instantiate(Resources.Load("Prefabs/NeutralTowerCannon"), tPos, Quaternion.identity);
			}
		}
		
		// The camera's right drag limit; a gate at x = 10 allows the camera to reach x = 4.
		CCommon.stageRange = enemySpawnPos.x - 6;
	
		
		// setting camera
		Camera.main.transform.position = new Vector3(0, 1.2f, -10.0f);
		
		for(int i = 0 ; i < CCommon.unitList.Count ; i ++)	
		{
			CCommon.unitList[i].coolTime = 0;
		}
		
		for(int i = 0 ; i < CCommon.skill.Length ; i ++)
		{
			CCommon.skill[i].coolTime = 0;
		}
		
		// Double speed plays at 1.6× rather than 2×; Pause applies the same values when it
		// resumes.
		if (CCommon.isDoubleSpeed)
			Time.timeScale = 1.6f;
		else
			Time.timeScale = 1.0f;
		
		CCommon.foodTime = 0;
		
		CCommon.gameTime = 0;
		
		curMonsterCreateDelay = 3.0f;
		
		GameObject panelObj = GameObject.Find("Panel_minimap");
		if (panelObj != null)
		{
			CGameMiniMap gameMinimap = panelObj.GetComponent<CGameMiniMap>();
			if (gameMinimap != null)
				gameMinimap.Init();
		}
		
		CBGManager.instance.SetBG( "Prefabs/Bg/" + CCommon.curStageData.bgPrefabName);
	}
	
	void Update_Normal()
	{
		// The countdown is frozen while the result window is open, so the next stage starts only
		// after SetEndWave closes it.
		if (waveReadyTime > 0)
		{
			if (!nextWaveWndPopUp )
				waveReadyTime -= Time.smoothDeltaTime;
			if (waveReadyTime <= 0)
			{
				CCommon.curStage ++;
				
				// The stage number is raised before SetWave so the new stage data and gold rate
				// follow it.
				SetWave();
				
				CCommon.Save();
			}
		}
		else
		{
			curMonsterCreateDelay -= Time.smoothDeltaTime;
			if (curMonsterCreateDelay <= 0)
			{
				// Jitters the delay by ±20%: a 2 s stage delay gives 1.6 to 2.4 s.
				curMonsterCreateDelay = UnityEngine.Random.Range(CCommon.curStageData.monsterCreateDelay * 0.8f, CCommon.curStageData.monsterCreateDelay * 1.2f);
				
				CreateMonster();
			}
		}
		
		// Challenge difficulty ends the game once 180 seconds of play time have passed; GameOver
		// ignores repeat calls while its timer is armed.
		if (CCommon.difficulty == enumDifficulty.challenge)
		{	
		    if (CCommon.gameTime >= 180.0f)
			    GameOver();
		}
	}
	
	void Update_Dungeon()
	{
		// Every 15 s, monsters grow by one up to 100 and gain a level, and the spawn delay shrinks
		// by 0.05 down to 0. The stage number rises by one and the gold rate is recomputed without
		// the difficulty multiplier.
		dungeonWaveUpTime -= Time.smoothDeltaTime;
		if (dungeonWaveUpTime <= 0)
		{
			dungeonWaveUpTime = 15.0f;
			
			CCommon.curStageData.maxMonster ++;
			if (CCommon.curStageData.maxMonster > 100) CCommon.curStageData.maxMonster = 100;
				
			CCommon.curStageData.monsterGroup ++;
			// Groups go 1 to 8 and then cycle 4 to 8, so groups 1–3 are used only once.
			if (CCommon.curStageData.monsterGroup > 8) CCommon.curStageData.monsterGroup = 4;
			
			
			CCommon.curStageData.monsterLevel ++;
			
			CCommon.curStageData.monsterCreateDelay -= 0.05f;
		    if (CCommon.curStageData.monsterCreateDelay < 0) CCommon.curStageData.monsterCreateDelay = 0;
			
			CCommon.curStage ++;
			CCommon.goldDrop = (4 * CCommon.curStage + 4) * (1.0m + (1.0m * CCommon.upgrade[(int)enumUpgrade.goldGet].level * 0.1m));
		
			enemyGroup = Resources.LoadAll("Prefabs/EnemyGroup/" + CCommon.curStageData.monsterGroup);
			Resources.UnloadUnusedAssets();
		}
		
		curMonsterCreateDelay -= Time.smoothDeltaTime;
		if (curMonsterCreateDelay <= 0)
		{
			// Unlike normal mode the delay is not jittered; once it reaches 0, a spawn is tried
			// every frame, limited only by maxMonster.
			curMonsterCreateDelay = CCommon.curStageData.monsterCreateDelay;
			
			if (CreateMonster())
			{
				// Only spawns that succeed count toward the boss, so frozen or capped frames do
				// not advance it.
				dungeonModeBossCnt --;
				if (dungeonModeBossCnt <= 0)
				{
					dungeonModeBossCnt = 200;
					
					// Picks one of twelve boss prefabs uniformly and spawns it at once, without
					// the three-second delay SetWave uses.
					switch(UnityEngine.Random.Range(0,12))
					{
						case 0: CCommon.curStageData.bossPrefabName = "boss_giant_slime"; break;
						case 1: CCommon.curStageData.bossPrefabName = "boss_giant_slime2"; break;
							
						case 2: CCommon.curStageData.bossPrefabName = "boss_beast_master"; break;
						case 3: CCommon.curStageData.bossPrefabName = "boss_beast_master2"; break;
							
						case 4: CCommon.curStageData.bossPrefabName = "boss_lich"; break;
						case 5: CCommon.curStageData.bossPrefabName = "boss_lich2"; break;
							
						case 6: CCommon.curStageData.bossPrefabName = "boss_lizardman"; break;
						case 7: CCommon.curStageData.bossPrefabName = "boss_lizardman2"; break;
							
						case 8: CCommon.curStageData.bossPrefabName = "boss_darkarmor"; break;
						case 9: CCommon.curStageData.bossPrefabName = "boss_darkarmor2"; break;
							
						case 10: CCommon.curStageData.bossPrefabName = "boss_orcking"; break;
						case 11: CCommon.curStageData.bossPrefabName = "boss_orcking2"; break;
					}
					
					CreateBoss();
				}
			}
		}
	}
		
	/// <summary>
	/// Despite its name, enemyMaxX ends up as the smallest x among monsters. It is 99 when there
	/// are none, and it runs every frame.
	/// </summary>
	void CheckEnemyPos()
	{
		GameObject[] monsterList = CContainerUtil.FindGameObjectsWithTag("Monster");
		
		CCommon.enemyMaxX = 99;
         
		for(int i = 0; i < monsterList .Length; i ++)
		{			
			if (CCommon.enemyMaxX > monsterList[i].transform.position.x)
			    CCommon.enemyMaxX = monsterList[i].transform.position.x;
		}
	}
	
	float heroPosCheckTime;
	
	/// <summary>
	/// Stores the largest x among Player-tagged objects, which include the gem stone and towers, or
	/// -99 if there are none. Update calls it once a second.
	/// </summary>
	void heroPosCheck()
	{
		GameObject[] playerList = CContainerUtil.FindGameObjectsWithTag("Player");
		
		CCommon.playerMaxX = -99;
         
		for(int i = 0; i < playerList .Length; i ++)
		{			
			if (CCommon.playerMaxX < playerList[i].transform.position.x)
			    CCommon.playerMaxX = playerList[i].transform.position.x;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{	
		heroPosCheckTime += Time.smoothDeltaTime;
		if (heroPosCheckTime > 1) 
		{
			heroPosCheckTime = 0;
			heroPosCheck();
		}
		
		CheckEnemyPos();
		
		// While either end timer runs, no monsters spawn and the normal wave countdown does not
		// run.
		if (doEndGameTime > 0)
		{
			doEndGameTime -= Time.smoothDeltaTime;
			if (doEndGameTime <= 0)
				DoEndGame();
		}
		else if (doEndWaveTime > 0)
		{
			doEndWaveTime -= Time.smoothDeltaTime;
			if (doEndWaveTime <= 0)
				DoEndWave();
		}
		else
		{
			if (CCommon.isDungeonMode == false)
				Update_Normal();
			else
				Update_Dungeon();
		}
		
		// Food regains one point each maxFoodTime seconds and stops at the cap.
		if (CCommon.curMeat < CCommon.maxMeat)
		{
			CCommon.foodTime -= Time.smoothDeltaTime;
			if (CCommon.foodTime <= 0)
			{
				CCommon.curMeat ++;
				CCommon.foodTime = CCommon.maxFoodTime;
			}
		}
		
		for (int i = 0 ; i < CCommon.unitList.Count ; i ++)
		{
			if (CCommon.unitList[i].coolTime > 0)
				CCommon.unitList[i].coolTime -= Time.smoothDeltaTime;
		}
		
		for (int i = 0 ; i < CCommon.skill.Length ; i ++)
		{
			if (CCommon.skill[i].coolTime > 0)
				CCommon.skill[i].coolTime -= Time.smoothDeltaTime;
		}
		
		if (CCommon.frozenTimeForMonsterCreate > 0)
			CCommon.frozenTimeForMonsterCreate -= Time.smoothDeltaTime;
		
		// Play time, which drives star rating and the challenge limit, excludes the result window
		// and the end-of-wave delay.
		if (nextWaveWndPopUp == false && doEndWaveTime <= 0) 
			CCommon.gameTime += Time.smoothDeltaTime;
		
		UpdateDrag();
	}
	
	/// <summary>
	/// Dungeon mode restarts the run from its first stage with all timers cleared. Normal mode goes
	/// through SetEndWave, whose 0.3 s timer leads Update_Normal to raise curStage and rebuild.
	/// </summary>
	public void Retry()
	{
		if (CCommon.isDungeonMode)
		{
			SetWave();
			
			waveReadyTime = 0;
			doEndWaveTime = 0;
			doEndGameTime = 0;
			
			nextWaveWndPopUp = false;
			CADManager.mode = enumBannerMode.none;
		}
		else
		{
			SetEndWave();
		}
	}
	
	public void SetEndWave()
	{
		GameObject gameUiObj = GameObject.Find("GameUI(Clone)");
    	if (gameUiObj != null)
    	{
	        CGameUI gameUI = gameUiObj.GetComponent<CGameUI>();
			// Closing the window unfreezes the waveReadyTime countdown in Update_Normal.
			gameUI.SetActivePopNextWnd(false, CCommon.curStage, 1);
			nextWaveWndPopUp = false;
			
        	CADManager.mode = enumBannerMode.none;
    	}
	CADManager.instance.ShowCount(3);
	
	    // Update_Normal starts the next stage when these 0.3 s run out.
	    waveReadyTime = 0.3f;
		
		// Clears any pause or double speed; SetWave sets the speed again for the next stage.
		Time.timeScale = 1;
		CCommon.frozenTimeForMonsterCreate = 0;
		
		GameObject newWaveEft = (GameObject)Instantiate(Resources.Load("UI/Prefabs/EftPrefab_NewWave"));
		GameObject panelObj = GameObject.Find("UI Root/Camera");
		newWaveEft.transform.parent = panelObj.transform;
		newWaveEft.transform.localPosition = Vector3.zero;
		newWaveEft.transform.localScale = new Vector3(1, 1, 1);
		// Labelled curStage + 1 because the stage number is raised only when the ready timer
		// expires.
		newWaveEft.SendMessage("SetText", CCommon.curStage + 1);
		
		Destroy(newWaveEft, 3);
	}
	
	void DoEndWave()
	{	
		// Ignored while the game is already between waves.
		if (waveReadyTime > 0) return;
		
		GameObject gameUiObj = GameObject.Find("GameUI(Clone)");
    	if (gameUiObj != null)
    	{
			int star = 1;
			
			// Stars by play time: up to 90 s gives 3, up to 120 s gives 2, and anything longer
			// gives 1. For example, 100 s earns 2.
			if (CCommon.gameTime <= 90.0f)
				star = 3;
			else if (CCommon.gameTime <= 120.0f)
				star = 2;
			
			Debug.Log("star : " + star);
			CCommon.SetStageStar(star);
		
	        CGameUI gameUI = gameUiObj.GetComponent<CGameUI>();
			gameUI.SetActivePopNextWnd(true, CCommon.curStage, star);
			CCommon.playCnt ++;
			
			nextWaveWndPopUp = true;
			
			// Record the next stage as the highest reached and unlock each world achievement past
			// every tenth stage. Clearing stage 25 sets 26 and unlocks the first two.
			if (CCommon.maxStage[(int)CCommon.difficulty] <= CCommon.curStage + 1)
			{
				CCommon.maxStage[(int)CCommon.difficulty] = CCommon.curStage + 1;
				if (CCommon.maxStage[(int)CCommon.difficulty] > 10) CGameCenter.UnlockAchievement(enumAchievement.Clear1World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 20) CGameCenter.UnlockAchievement(enumAchievement.Clear2World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 30) CGameCenter.UnlockAchievement(enumAchievement.Clear3World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 40) CGameCenter.UnlockAchievement(enumAchievement.Clear4World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 50) CGameCenter.UnlockAchievement(enumAchievement.Clear5World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 60) CGameCenter.UnlockAchievement(enumAchievement.Clear6World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 70) CGameCenter.UnlockAchievement(enumAchievement.Clear7World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 80) CGameCenter.UnlockAchievement(enumAchievement.Clear8World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 90) CGameCenter.UnlockAchievement(enumAchievement.Clear9World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 100) CGameCenter.UnlockAchievement(enumAchievement.Clear10World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 110) CGameCenter.UnlockAchievement(enumAchievement.Clear11World);
				if (CCommon.maxStage[(int)CCommon.difficulty] > 120) CGameCenter.UnlockAchievement(enumAchievement.Clear12World);
			}
			CADManager.mode = enumBannerMode.pause;
    	}
		
		// Set even if the UI is missing; the window flag then stays false and the next stage
		// follows after 0.3 s.
		waveReadyTime = 0.3f;
		UpdateAchievement();
		CCommon.IncDailyQuest(0);
	}
	
	/// <summary>
	/// Zeroes the per-wave counters that UpdateAchievement reports.
	/// </summary>
	private void InitAchievement()
	{
		for(int i = 0; i < CCommon.ar_createUnit.Length; i ++)
			CCommon.ar_createUnit[i] = 0;
		CCommon.ar_killMonster = 0;
		CCommon.ar_killBoss = 0;
	}

	private void UpdateAchievement()
	{

		// Android gets raw counts; other platforms get scaled values: 250 kills is sent as 2.5,
		// and 40 boss kills as 2.0.
		bool bCheckByInt = Application.platform == RuntimePlatform.Android;
		if(CCommon.ar_createUnit[0] > 0)
		{
			if(bCheckByInt)
				CGameCenter.IncreaseAchievement(enumAchievement.HireKnight10000, CCommon.ar_createUnit[0]);
			else
				CGameCenter.IncreaseAchievement(enumAchievement.HireKnight10000, CCommon.ar_createUnit[0]/100.0f);
		}
		if(CCommon.ar_createUnit[1] > 0)
		{
			if(bCheckByInt)
				CGameCenter.IncreaseAchievement(enumAchievement.HireArcher10000, CCommon.ar_createUnit[1]);
			else
				CGameCenter.IncreaseAchievement(enumAchievement.HireArcher10000, CCommon.ar_createUnit[1]/100.0f);
		}
		if(CCommon.ar_createUnit[2] > 0)
		{
			if(bCheckByInt)
				CGameCenter.IncreaseAchievement(enumAchievement.HireDefender10000, CCommon.ar_createUnit[2]);	
			else
				CGameCenter.IncreaseAchievement(enumAchievement.HireDefender10000, CCommon.ar_createUnit[2]/100.0f);	
		}
		if(CCommon.ar_createUnit[3] > 0)
		{
			if(bCheckByInt)
				CGameCenter.IncreaseAchievement(enumAchievement.HireDealer10000, CCommon.ar_createUnit[3]);
			else
				CGameCenter.IncreaseAchievement(enumAchievement.HireDealer10000, CCommon.ar_createUnit[3]/100.0f);	
		}
		if(CCommon.ar_createUnit[4] > 0)
		{
			if(bCheckByInt)
				CGameCenter.IncreaseAchievement(enumAchievement.HireHealer10000, CCommon.ar_createUnit[4]);
			else
				CGameCenter.IncreaseAchievement(enumAchievement.HireHealer10000, CCommon.ar_createUnit[4]/100.0f);
		}
		if(CCommon.ar_createUnit[5] > 0)
		{
			if(bCheckByInt)
				CGameCenter.IncreaseAchievement(enumAchievement.HireSpearman10000, CCommon.ar_createUnit[5]);
			else
				CGameCenter.IncreaseAchievement(enumAchievement.HireSpearman10000, CCommon.ar_createUnit[5]/100.0f);
		}
		if(CCommon.ar_createUnit[6] > 0)
		{
			if(bCheckByInt)
				CGameCenter.IncreaseAchievement(enumAchievement.HireCannon10000, CCommon.ar_createUnit[6]);
			else
				CGameCenter.IncreaseAchievement(enumAchievement.HireCannon10000, CCommon.ar_createUnit[6]/100.0f);
		}
		if(CCommon.ar_killMonster > 0)
		{
			if(bCheckByInt)
				CGameCenter.IncreaseAchievement(enumAchievement.KillMonster10000, CCommon.ar_killMonster);
			else
				CGameCenter.IncreaseAchievement(enumAchievement.KillMonster10000, CCommon.ar_killMonster/100.0f);
		}
		if(CCommon.ar_killBoss > 0)
		{
			if(bCheckByInt)
				CGameCenter.IncreaseAchievement(enumAchievement.KillBoss2000, CCommon.ar_killBoss);
			else
				CGameCenter.IncreaseAchievement(enumAchievement.KillBoss2000, CCommon.ar_killBoss/20.0f);		
		}
		
		// Resetting after reporting keeps each report to only the new progress.
		InitAchievement();
	}
	
	public void ClearWave()
	{
		// Repeat calls while the timer is pending do not restart the two-second delay.
		if (doEndWaveTime > 0) return;
		
		doEndWaveTime = 2;
	}
	
	public void GameOver()
	{
		if (doEndGameTime > 0) return;
		
		doEndGameTime = 2;
	}
	
	private void DoEndGame()
	{
		// Turns double speed off through the UI's own button handler before switching to the
		// result screen.
		if (CCommon.isDoubleSpeed)
		{
			GameObject gameUiObj = GameObject.Find("GameUI(Clone)");
			if (gameUiObj != null)
			{
				gameUiObj.SendMessage("OnSpeedBtn");
			}
		}
		
		GameObject modeObj = GameObject.Find("ModeControl");
		
		if (modeObj != null)
		    modeObj.SendMessage("Set", "ResultMode");
		
		if (CCommon.isDungeonMode)
		{
			CCommon.IncDailyQuest(1);
		}
	}
	
	void CreateBoss()
	{
		// Bosses use a fixed height and depth rather than the random lane that normal monsters
		// get, and a shadow at twice normal size. They are not counted in curMonsterCnt.
		Vector3 bossOri = new Vector3(enemySpawnPos.x, 1.2f, -1.5f);

		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/EnemyGroup/Boss/" + CCommon.curStageData.bossPrefabName), bossOri, Quaternion.identity);
					
		Vector3 tPos = bossOri;
		tPos.y += 0.14f;
		tPos.z += 0.1f;
		GameObject shadowObj = (GameObject)Instantiate(this.shadowObj, tPos, Quaternion.identity);
		shadowObj.transform.parent = obj.transform;
		Vector3 tScale = shadowObj.transform.localScale;
		tScale *= 2;
		shadowObj.transform.localScale = tScale;
	}

	private bool CreateMonster()
	{	
		// Returns false without spawning while frozen, with no monster group, or at the monster
		// cap; Update_Dungeon counts only true results toward a boss.
		if (CCommon.frozenTimeForMonsterCreate > 0) return false;
		if (CCommon.curStageData.monsterGroup == 0) return false;
		if (CCommon.curMonsterCnt >= CCommon.curStageData.maxMonster) return false;
		
		float zPos = UnityEngine.Random.Range(0.8f, 1.2f);
		// One random value sets both height and depth, so monsters lower on screen are drawn in
		// front.
		Vector3 spawnPos = new Vector3(enemySpawnPos.x, zPos, zPos - 3);
		
		// Normal difficulty and above add a 20% chance of a bonus vampire, and hard and above a
		// 20% chance of a witch. These extras are not counted toward the cap and get no shadow.
		if (CCommon.difficulty >= enumDifficulty.normal && UnityEngine.Random.value < 0.2f)
			Instantiate(vampireObj[UnityEngine.Random.Range(0, vampireObj.Length)], spawnPos, Quaternion.identity);
		if (CCommon.difficulty >= enumDifficulty.hard && UnityEngine.Random.value < 0.2f)
			Instantiate(witchObj[UnityEngine.Random.Range(0, witchObj.Length)], spawnPos, Quaternion.identity);
		
		GameObject monObj = null;
		
		// A 0.9% chance replaces the regular monster with a treasure chest.
		if (UnityEngine.Random.value < 0.009f)
		{
			monObj = (GameObject)Instantiate(treasureEnemyObj, spawnPos, Quaternion.identity);
			monObj.SendMessage("SetTreasure");
		}
		else
		{
			monObj = (GameObject)Instantiate(enemyGroup[UnityEngine.Random.Range(0, enemyGroup.Length)], spawnPos, Quaternion.identity);
		}
		
		CCommon.curMonsterCnt ++;
		
		Vector3 tPos = spawnPos;
		tPos.y -= 0.144f;
		// The shadow sits just below and slightly behind the unit and follows it as a child.
		tPos.z += 0.1f;
		GameObject shadowObj = (GameObject)Instantiate(this.shadowObj, tPos,Quaternion.identity);
		shadowObj.transform.parent = monObj.transform;
		
		return true;
	}
	
	public void CreatePlayer(int idx)
	{
		// Nothing is spawned between waves or when the unit's food cost exceeds current food.
		if (waveReadyTime > 0) return;
		
		if (CCommon.unitList[idx].food > CCommon.curMeat) return;
		
		CCommon.IncDailyQuest(3);
		
		CCommon.curMeat-= CCommon.unitList[idx].food;
		
		// Counted by the unit list position idx, which UpdateAchievement reads as slots 0–6.
		CCommon.ar_createUnit[idx] ++;
		float zPos = UnityEngine.Random.Range(0.8f, 1.2f);
		Vector3 spawnPos = new Vector3(playerSpawnPos.x, zPos, zPos - 3);
		GameObject unitObj = (GameObject)Instantiate(unitObject[(int)CCommon.unitList[idx].unitClass], spawnPos, Quaternion.identity);
		CPlayer unit = (CPlayer)unitObj.GetComponent(typeof(CPlayer));
		unit.SetData(CCommon.unitList[idx].unitClass, 
					CCommon.unitList[idx].level, 
					CCommon.unitList[idx].damage, 
					CCommon.unitList[idx].defense,
					CCommon.unitList[idx].hp,
					CCommon.unitList[idx].speed,
					CCommon.unitList[idx].pushFactor );
		
		// double chance

		if (UnityEngine.Random.value < CCommon.GetArtifactValue("doublechance") / 100.0f)
		{
			// the first unit's shadow; the second one's follows below
			GameObject firstShadow = (GameObject)Instantiate(this.shadowObj, new Vector3(spawnPos.x, spawnPos.y - 0.144f, spawnPos.z + 0.1f), Quaternion.identity);
			firstShadow.transform.parent = unitObj.transform;
			zPos = UnityEngine.Random.Range(0.8f, 1.2f);
			spawnPos = new Vector3(playerSpawnPos.x + UnityEngine.Random.Range(-0.2f, 0.2f), zPos, zPos - 3);
			unitObj = (GameObject)Instantiate(unitObject[(int)CCommon.unitList[idx].unitClass], spawnPos, Quaternion.identity);
			unit = (CPlayer)unitObj.GetComponent(typeof(CPlayer));
			unit.SetData(CCommon.unitList[idx].unitClass, 
						CCommon.unitList[idx].level, 
						CCommon.unitList[idx].damage, 
						CCommon.unitList[idx].defense,
						CCommon.unitList[idx].hp,
						CCommon.unitList[idx].speed,
						CCommon.unitList[idx].pushFactor );
		}

		// This shadow belongs to the last unit created: the only one, or the second of a double.
		Vector3 tPos = spawnPos;
		tPos.y -= 0.144f;
		tPos.z += 0.1f;
		GameObject shadowObj = (GameObject)Instantiate(this.shadowObj, tPos, Quaternion.identity);
		shadowObj.transform.parent = unitObj.transform;
	}
	
	#region [ parent ]
	public override void Init()
	{	
		// Dungeon runs always use easy difficulty, so gold gets no multiplier and no vampires or
		// witches spawn.
		if (CCommon.isDungeonMode)
		    CCommon.difficulty = enumDifficulty.easy;
		
		uiManager.SetUI(UiMode.UM_GAME);
		
		SetWave();
		
		// Cleared after SetWave so the new session starts spawning without a pending ready,
		// end-wave or end-game timer.
		waveReadyTime = 0;
		doEndWaveTime = 0;
		doEndGameTime = 0;
		
		nextWaveWndPopUp = false;
	}
	
	private bool isDrag = false;
	private float startDragX = 0.0f;
	
	void UpdateDrag()
	{
		// Input over any UI element other than the UI manager's root is left to that element.
		if (UICamera.hoveredObject != null && UICamera.hoveredObject != uiManager.gameObject) 
			return;
		
		if (Input.GetMouseButtonDown(0))
		{
			isDrag = true;
			startDragX = Input.mousePosition.x;
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			isDrag = false;
		}
		
		if (isDrag)
		{
			// Dragging left moves the camera right. Pixels are divided by 16, then by dpi/250,
			// then by 4: a 64 px drag at 250 dpi moves 1 unit, and at 500 dpi 0.5 units.
			float cDis = (startDragX - Input.mousePosition.x) / 16.0f;
			
			float backScale = Screen.dpi / 250.0f;
			
			// A screen reporting 0 dpi would otherwise cause a division by zero.
			if (backScale == 0) backScale = 1;
			
			Vector3 tPos = Camera.main.transform.position;
			tPos.x += cDis / backScale / 4f;
			startDragX = Input.mousePosition.x;
			
			// Keeps the camera between the player's side at 0 and the stageRange set by SetWave.
			if (tPos.x < 0) tPos.x = 0;
			if (tPos.x > CCommon.stageRange ) tPos.x = CCommon.stageRange;
					
			Camera.main.transform.position = tPos;
		}
	}
	
	void DestroyAllPlayer()
	{
		GameObject[] objList = CContainerUtil.FindGameObjectsWithTag("Player");
		foreach (GameObject obj in objList)
		{
			Destroy(obj);
		}
		
		// Neutral towers are cleared along with player objects.
		objList = CContainerUtil.FindGameObjectsWithTag("Neutral");
		foreach (GameObject obj in objList)
		{
			Destroy(obj);
		}
	}
	
	void DestroyAllMonster()
	{
		GameObject[] objList = CContainerUtil.FindGameObjectsWithTag("Monster");
		foreach (GameObject obj in objList)
		{
			Destroy(obj);
		}
	}
	
	void DestroyAllBullet()
	{
		GameObject[] objList = CContainerUtil.FindGameObjectsWithTag("MonsterBullet");
		foreach (GameObject obj in objList)
		{
			Destroy(obj);
		}
		
		objList = CContainerUtil.FindGameObjectsWithTag("PlayerBullet");
		foreach (GameObject obj in objList)
		{
			Destroy(obj);
		}
		
		objList = CContainerUtil.FindGameObjectsWithTag("NeutralBullet");
		foreach (GameObject obj in objList)
		{
			Destroy(obj);
		}
	}
	
	void DestroyAllRuins()
	{
		GameObject[] objList = CContainerUtil.FindGameObjectsWithTag("Ruins");
		foreach (GameObject obj in objList)
		{
			Destroy(obj);
		}
	}
		
	public override void Close()
	{		
		DestroyAllPlayer();
		DestroyAllMonster();
		DestroyAllBullet();
		DestroyAllRuins();
		// Stops a boss queued by SetWave from appearing after leaving the mode.
		CancelInvoke("CreateBoss");
		
		CADManager.mode = enumBannerMode.none;
	}
	
	public override void Pause(bool isPause)
	{
		GameObject gameUiObj = GameObject.Find("GameUI(Clone)");
    	if (gameUiObj != null)
    	{
	        CGameUI gameUI = gameUiObj.GetComponent<CGameUI>();
			// The bottom UI is refreshed even when the pause request is then ignored.
			gameUI.RefreshBottomUI();
    	}
		
		// Pausing is ignored between waves, when SetEndWave has already set the time scale.
		if (waveReadyTime > 0) return;
		
		CCommon.isPaused = isPause;
		
		Debug.Log("pause " + CCommon.isPaused);
		
		if (isPause)
		{
			// A time scale of 0 makes smoothDeltaTime zero, which halts every countdown in Update.
			Time.timeScale = 0;
			
			CADManager.mode = enumBannerMode.pause;
		}
		else
		{
			if (CCommon.isDoubleSpeed)
				Time.timeScale = 1.6f;
			else
				Time.timeScale = 1;
			
			CADManager.mode = enumBannerMode.none;
		}
		
		// Progress is saved on every pause and resume.
		CCommon.Save();
	}
	#endregion // [ parent ]
}
