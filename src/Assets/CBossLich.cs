/*
 * Drives a lich boss that walks left and runs three independent countdowns each frame: a wave of 4
 * to 9 minions every 13 to 17 seconds, a curse volley every 5 to 7 seconds, and a screen-wide
 * meteor every 40 to 60 seconds. Each timer is randomised in Start and re-rolled when it fires.
 * Incoming bullet damage and status effects are halved, and every hit refreshes the gauge on the
 * first child.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBossLich : CMonster {
	
	protected CGaugeBase gauge;

	private float summonTime = 0;

	private float curseTime = 0;

	private float skillTime = 0;
    
	private List<Object> res = new List<Object>();
	
	protected override void Start(){
		
		base.Start();
		
		speed = 0.2f;
        pushFactor = 0.25f;
		
		summonTime = Random.Range( 13f, 17f );
		curseTime = Random.Range( 5f, 7f );
		skillTime = Random.Range( 40f, 60f );
		
		gauge = transform.GetChild(0).gameObject.GetComponent<CGaugeBase>();
		
		res.Add( Resources.Load("Prefabs/EnemyGroup/6/B_lich") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/6/D_golem_rock") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/6/E_godofdeath") );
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
			
			int monsterCount = Random.Range( 4, 10 );
			for(int i = 0; i < monsterCount; ++i ){
				
				float height = Random.Range( 0.8f, 1.2f );
				
				Vector3 pos = new Vector3(transform.position.x + Random.Range(0.0f, 1.0f), height, height-3 );
				Object.Instantiate( res[Random.Range(0, res.Count)], pos, Quaternion.identity);
			}
		}
		
		curseTime -= Time.smoothDeltaTime;
		if( curseTime <= 0 ){
			curseTime = Random.Range(5f, 7f);
			
			GameObject[] enemyArray = CContainerUtil.FindGameObjectsWithTag( enemyTag );
			// The guard avoids Random.Range(0, 0) on an empty array. The five picks are
			// independent, so one target can be cursed more than once.
			if(enemyArray.Length > 0){
				for( int i = 0; i < 5; ++i ){
					enemyArray[ Random.Range(0, enemyArray.Length) ].SendMessage( "Curse", 6 );
					
					Vector3 pos = transform.position;
					pos.y += 1.2f;
					// Each pick also spawns one curse effect above the lich, so five effects
					// appear per volley no matter who was hit.
					CEffectManager.instance.CreateEffect( enumEffect.curse, pos, Vector3.one, 0.7f, null );
				}
			}
		}
		
		skillTime -= Time.smoothDeltaTime;
		if( skillTime <= 0 ){
			skillTime = Random.Range(40f, 60f);
			
			GameObject skill = null;
			GameObject[] hpPlayers = CContainerUtil.FindGameObjectsWithTag("Player");
			
			Vector3 skillPos = Camera.main.transform.position;
			// The meteor effect is placed at the camera position pulled to z -9 and removed after
			// 2 seconds; it is visual only, and the loop below deals the damage.
			skillPos.z = -9;
			skill = (GameObject)Instantiate(Resources.Load("effect/eftPrefab_meteor_lich"), skillPos, Quaternion.identity);
			Destroy(skill, 2);
			
			// Each player-tagged object receives a fifth of the lich's damage, and the same
			// damageData instance is sent to all of them.
			damageData.damage = damage/5m;
			damageData.level = level;
			for( int i = 0; i < hpPlayers.Length; ++i ){
				// Objects whose names start with GemStone carry the Player tag but are skipped.
				if( hpPlayers[i].name.StartsWith( "GemStone" ) ){
					continue;
				}
				
				hpPlayers[i].SendMessage( "SetDamage", damageData );
			}
		}
	}
	
	protected override void SetDamageByBullet( CDamageData damageData ){
		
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
