/*
 * Drives a lizard king boss that walks left and runs three countdowns. Every 13 to 17 seconds it
 * summons a wave of 5 to 11 minions. Every few seconds it fires a burst of up to four guided shots
 * at random enemies. Every 40 to 60 seconds it sends a tornado to each player-tagged object.
 * Bullet damage and incoming tornado, freeze and slow damage are halved, curse time is halved, and
 * hits refresh the gauge on the first child.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBossLizardKing : CMonster {
	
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
		
		res.Add( Resources.Load("Prefabs/EnemyGroup/7/B_lizardman_archer") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/7/B_lizardman_shaman") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/7/B_lizardman_shaman2") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/7/D_lizardman_captain") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/7/D_warewolf_captain") );
        res.Add( Resources.Load("Prefabs/EnemyGroup/7/E_warewolf2") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/7/H_warewolf_chief") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/7/N_lizardman") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/7/N_warewolf") );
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
			
			int monsterCount = Random.Range( 5, 12 );
			for(int i = 0; i < monsterCount; ++i ){
				
				float height = Random.Range( 0.8f, 1.2f );
				
				Vector3 pos = new Vector3(transform.position.x + Random.Range(0.0f, 1.0f), height, height-3 );
				Object.Instantiate( res[Random.Range(0, res.Count)], pos, Quaternion.identity);
			}
		}
		
		arrowTime -= Time.smoothDeltaTime;
		if( arrowTime <= 0 ){
			// The first volley waits 5 to 7 seconds from Start; later ones come every 3 to 5.
			arrowTime = Random.Range(3f, 5f);
			
			GameObject[] enemyArray = CContainerUtil.FindGameObjectsWithTag( enemyTag );
			if(enemyArray.Length > 0){
				for( int i = 0; i < 4; ++i ){
					// Targets are drawn with replacement, so one enemy may take several shots in a
					// volley.
					int index = Random.Range(0, enemyArray.Length);
					// A drawn enemy left of x -3 uses up a try without firing, so a volley can
					// launch anywhere from zero to four shots.
					if( enemyArray[index].transform.position.x < -3 ){
						continue;
					}
					
					Vector3 pos = transform.position;
					GameObject attack = (GameObject)Instantiate(bullet, pos, Quaternion.identity);
					// CGuideBullet is added at runtime to the bullet prefab instance, and Init
					// configures it with the chosen target and this boss's level, damage and
					// direction.
					CGuideBullet param = (CGuideBullet)attack.AddComponent( typeof( CGuideBullet ) );
					
					param.Init( enemyArray[index], level, damage, direction, -45, 0.1f, 1.5f, false );
				}
			}
		}
		
		skillTime -= Time.smoothDeltaTime;
		if( skillTime <= 0 ){
			skillTime = Random.Range(40f, 60f);
			
			GameObject skill = null;
			GameObject[] playerArray = CContainerUtil.FindGameObjectsWithTag("Player");
			
			Vector3 skillPos = Camera.main.transform.position;
			skillPos.z = -9;
			skill = (GameObject)Instantiate(Resources.Load("effect/eftPrefab_tornado"), skillPos, Quaternion.identity);
			Destroy(skill, 2);
			
			for( int i = 0; i < playerArray.Length; ++i ){
				// Every player-tagged object gets the tornado; there is no GemStone filter like
				// the one in the lich's meteor.
				playerArray[i].SendMessage( "Tornado" );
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
