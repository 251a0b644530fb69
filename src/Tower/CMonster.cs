/*
 * Sets up and resolves enemy units. Start fixes the tags and stage level before the base setup,
 * then scales the stats by difficulty. The death handler pays out rewards once and updates the
 * shared counters. Movement is clamped on the right, and the unit reaches its end of line past x =
 * -10.
 */
using UnityEngine;

public class CMonster : CUnit
{
	bool isTreasure;
	
	protected override void Start () 
	{
		gameObject.tag = "Monster";
		enemyTag = "Player";
		enemyBulletTag = "PlayerBullet";
		ourTag = "Monster";
		
		// Set before base.Start so it is in place when the base setup runs.
		level = CCommon.curStageData.monsterLevel;
		base.Start();
		
		decimal diffFactor = 1m;
		
		if( CCommon.difficulty == enumDifficulty.normal )
		{
			diffFactor = 2m;
		}
		else if( CCommon.difficulty == enumDifficulty.hard )
		{
			diffFactor = 4m;
		}
		else if( CCommon.difficulty == enumDifficulty.challenge )
		{
			diffFactor = 6m;
		}
		
		// Hard mode multiplies by 4, so 300 base hp becomes 1200, and maxHp is reset to match.
		damage *= diffFactor;
		defense *= diffFactor;
		hp *= diffFactor;
		maxHp = hp;
		
		direction = -1f;
	}
	
	void SetTreasure()
	{
		isTreasure = true;
	}
	
	public override void SetDamage(CDamageData damageData)
	{
		// Already-dead units return early, so rewards and counters are not repeated.
		if( hp <= 0m )
			return;
		
		base.SetDamage( damageData );
		
		if( hp <= 0m )
		{
			CSoundManager.instance.Create( enumSound.dieMonster, transform.position, 0.5f);
			
			if(isTreasure)
			{
				// Treasure units drop a gem 9% of the time, and otherwise ten times the normal
				// gold.
				if(Random.value <= 0.09f)
				{
					CItemManager.instance.CreateGem( transform.position );
				}
				else
				{
					CItemManager.instance.CreateGold( transform.position, CCommon.goldDrop * 10m );
				}
				
			}
			else
			{
				CItemManager.instance.CreateGold( transform.position, CCommon.goldDrop );
			}
			
			CCommon.curMonsterCnt--;
			
			CCommon.IncDailyQuest( 4 );
			
			if(CCommon.isDungeonMode)
			{
				CCommon.dungeonScore += (int)level*(int)multi;
			}

		}
	}

	protected override bool CheckEndOfLine()
	{
		return position.x < -10f;
	}
	
	public override void Update()
	{
		base.Update();
		
		// Keeps units from drifting more than 12 units past the stage range.
		if( position.x > CCommon.stageRange+12f )
			position.x = CCommon.stageRange+12f;
	}
}
