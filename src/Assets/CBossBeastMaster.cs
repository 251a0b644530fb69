/*
 * Drives a boss that walks left at a fixed slow speed and summons a random pack of minions every
 * 13 to 17 seconds. Each pack is drawn from the prefab list that Start fills. When it touches
 * anything other than a player bullet, it has an even chance to sweep a spear strike across nearby
 * enemies. Each hit it takes refreshes the health gauge on its first child, and tornado, freeze,
 * slow and curse effects reach the base logic at half strength.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBossBeastMaster : CMonster {
	
	protected CGaugeBase gauge;

	private float summonTime = 0;
	
	private float eatTime = 0;
    
    /// <summary>
    /// Duplicate entries weight the draw: with ten slots the vet has 1 in 10 odds and each wolf
    /// colour 3 in 10.
    /// </summary>
    private List<Object> res = new List<Object>();
	
	
	protected override void Start(){
		
		base.Start();
		
		speed = 0.2f;
        pushFactor = 0.25f;
		summonTime = 15;
		
		gauge = transform.GetChild(0).gameObject.GetComponent<CGaugeBase>();
		
		res.Add( Resources.Load("Prefabs/EnemyGroup/5/H_vet") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/5/N_wolf_black") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/5/N_wolf_black") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/5/N_wolf_black") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/5/N_wolf_brown") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/5/N_wolf_brown") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/5/N_wolf_brown") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/5/N_wolf_gray") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/5/N_wolf_gray") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/5/N_wolf_gray") );
	}
	
	public override void SetDamage( CDamageData dd )
	{
		
		base.SetDamage( dd );
		
		gauge.UpdateGauge( (float)(hp/maxHp) );
	}

	protected override void Update_Custom(){
		
		position.x -= 1 * speed * Time.smoothDeltaTime;
		
		summonTime -= Time.smoothDeltaTime;
		if( summonTime <= 0 ){
			summonTime = Random.Range(13f, 17f);
			
			// Integer Random.Range excludes its maximum, so a wave is 4 to 7 monsters.
			int monsterCount = Random.Range( 4, 8 );
			for(int i = 0; i < monsterCount; ++i ){
				
				float height = Random.Range( 0.8f, 1.2f );
				
				// Depth follows height, so a spawn at height 1.0 gets z -2.0, and the height range
				// 0.8 to 1.2 maps to z -2.2 to -1.8.
				Vector3 pos = new Vector3(transform.position.x + Random.Range(0.0f, 1.0f), height, height-3 );
				Object.Instantiate( res[Random.Range(0, res.Count)], pos, Quaternion.identity);
			}
		}
	}
	
	protected override void OnTriggerEnter2D(Collider2D coll){
		
		base.OnTriggerEnter2D( coll );
		
		if( coll.gameObject.CompareTag("PlayerBullet") ){
            return;
        }
		
		// The integer range 0 to 2 yields only 0 or 1, so the spear fires on about half of the
		// contacts that pass the bullet check.
		if( Random.Range(0, 2) == 0 ){
			SpearAttackBoss();
		}
	}
	
	void SpearAttackBoss(){
		Vector3 pos = transform.position;
		pos.x -= 0.8f; pos.y += 0.7f;
		CEffectManager.instance.CreateEffect( enumEffect.spear, pos, new Vector3(direction, 2, 1), 1.5f, null );
		
		GameObject[] enemyArray = CContainerUtil.FindGameObjectsWithTag(enemyTag);
		for( int i = 0; i < enemyArray.Length; ++i ){
			// Only horizontal distance counts, so an enemy 2.4 units away at any height is hit.
			if( Mathf.Abs( enemyArray[i].transform.position.x - transform.position.x ) < 2.5f ){
				// One damageData instance is filled from the boss's own stats and sent to every
				// enemy in reach.
				damageData.damage = damage;
				damageData.level = level;
				damageData.direction = direction;
				
				enemyArray[i].SendMessage( "SetDamage", damageData );
			}
		}
	}
	
	protected override void Tornado( CDamageData dd ){
		dd.damage /= 2;
		base.Tornado( dd );
	}
	
	protected override void Frozen( CDamageData dd ){
		dd.damage /= 2;
		base.Frozen( dd );
	}
	
	protected override void Slow( CDamageData dd ){
		dd.damage /= 2;
		base.Slow( dd );
	}
	
	/// <summary>
	/// The default 6 seconds becomes 3.
	/// </summary>
	protected override void Curse( float _time = 6 ){
		base.Curse( _time / 2 );
	}
}
