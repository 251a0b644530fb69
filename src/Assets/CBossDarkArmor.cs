/*
 * Drives a boss that creeps left at a fixed slow speed and spawns 7 to 11 minions, drawn at random
 * from eight preloaded prefabs, on a timer set to 13 to 17 seconds in Start and reset to the same
 * range each time it fires. Bullet hits and tornado, freeze and slow effects arrive with half
 * damage, curses last half as long, and every hit refreshes the health gauge on the first child.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBossDarkArmor : CMonster {
	
	protected CGaugeBase gauge;

	private float summonTime = 0;

	private float arrowTime = 0;

	private float skillTime = 0;
	
    private List<Object> res = new List<Object>();
    
	protected override void Start(){
		
		base.Start();
		
		speed = 0.2f;
        pushFactor = 0.25f;
		
		summonTime = Random.Range( 13f, 17f );
		arrowTime = Random.Range( 5f, 7f );
		skillTime = Random.Range( 40f, 60f );
		
		gauge = transform.GetChild(0).gameObject.GetComponent<CGaugeBase>();
		
		res.Add( Resources.Load("Prefabs/EnemyGroup/8/B_darkmage") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/8/D_armorknight_blue") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/8/D_armorknight_red") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/8/D_armorknight_yellow") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/8/H_DarkHealer") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/8/N_gargoyle") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/8/N_gargoyle_chief") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/8/N_gargoyle_red") );
	}
	
	public override void SetDamage( CDamageData dd )
	{
		
		base.SetDamage( dd );
		
		// The gauge is fed the ratio of current to maximum health.
		gauge.UpdateGauge( (float)(hp/maxHp) );
	}
	
	protected override void Update_Custom(){
		
		position.x -= 1 * speed * Time.smoothDeltaTime;
		
		summonTime -= Time.smoothDeltaTime;
		if( summonTime <= 0 ){
			summonTime = Random.Range(13f, 17f);
			
			// The upper bound is exclusive, so a wave is 7 to 11 spawns.
			int monsterCount = Random.Range( 7, 12 );
			for(int i = 0; i < monsterCount; ++i ){
				
				float height = Random.Range( 0.8f, 1.2f );
				
				Vector3 pos = new Vector3(transform.position.x + Random.Range(0.0f, 1.0f), height, height-3 );
				Object.Instantiate( res[Random.Range(0, res.Count)], pos, Quaternion.identity);
			}
		}
	}
	
	protected override void SetDamageByBullet( CDamageData damageData ){
		
		// The damage is halved before SetDamage runs, so the gauge update in this class's
		// SetDamage sees the reduced value; base.SetDamageByBullet is not called.
		damageData.damage /= 2.0m;
		
		SetDamage( damageData );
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
	
	protected override void Curse( float _time = 6 ){
		base.Curse( _time / 2 );
	}
}
