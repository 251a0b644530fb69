/*
 * Drives a slow boss that walks left and runs three timed abilities: summoning random
 * reinforcements, firing homing arrows, and cursing enemies. Each ability has its own countdown,
 * which Update_Custom reduces each frame and re-rolls when it fires. Start must run before
 * Update_Custom because it loads the summon prefab list and finds the health gauge. The
 * damage-path overrides halve incoming damage or status strength before handing off to the
 * CMonster base behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBossOrcBoss : CMonster
{
	/// <summary>
	/// Seconds left until the next summon, arrow volley and curse, counted down with
	/// smoothDeltaTime.
	/// </summary>
	private float summonTime;
	private float arrowTime;
	private float curseTime;
	protected CGaugeBase gauge;
	/// <summary>
	/// Prefabs loaded once in Start; each summoned unit is a random pick from this list, so adding
	/// an entry widens the pool.
	/// </summary>
	private List<UnityEngine.Object> res = new List<UnityEngine.Object>();
	
	protected override void Start () 
	{
		base.Start();
		
		speed = 0.2f;
		pushFactor = 0.25f;
		summonTime = Random.Range( 13f, 17f );
		// The first volley waits 5 to 7 seconds, but Update_Custom re-rolls later volleys to 3 to
		// 5 seconds.
		arrowTime = Random.Range( 5f, 7f );
		curseTime = Random.Range( 5f, 7f );
		gauge = transform.GetChild( 0 ).gameObject.GetComponent<CGaugeBase>();
		
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/B_orc_archer" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/D_cyclops" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/D_cyclops_dark" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/D_orge_green" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/D_orge_red" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/E_darkorc_captain" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/E_orc_captain" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/E_orc_king" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/H_darkorc_elder" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/H_orc_elder" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/N_darkorc_fighter" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/N_orc_fighter" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/N_tauren" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/N_tauren_chief" ) );
		res.Add( Resources.Load( "Prefabs/EnemyGroup/9/N_tauren2" ) );
	}
	
	public override void SetDamage(CDamageData dd)
	{
		base.SetDamage( dd );
		// Refresh the gauge after the base applies damage so it shows the remaining fraction, e.g.
		// hp 300 of 1200 gives 0.25.
		gauge.UpdateGauge( (float)(hp/maxHp) );
	}
	
	protected override void Update_Custom()
	{
		position.x -= 1f * speed * Time.smoothDeltaTime;
			
		summonTime -= Time.smoothDeltaTime;
		if( summonTime <= 0f )
		{
			summonTime = Random.Range( 13f, 17f );
			// The integer Random.Range excludes its upper bound, so each wave spawns 8 to 11
			// units.
			int cnt = Random.Range( 8, 12 );
			
			for( int i=0; i<cnt; i++ )
			{
				float height = Random.Range( 0.8f, 1.2f );
				// Depth is tied to height (z = height - 3), so units spawned lower sit further
				// forward.
				Vector3 pos = new Vector3( transform.position.x + Random.Range( 0f, 1f ), height, height-3f );
				Instantiate( res[Random.Range( 0, res.Count )], pos, Quaternion.identity );
			}
		}
		
		arrowTime -= Time.smoothDeltaTime;
		if( arrowTime <= 0f )
		{
			arrowTime = Random.Range( 3f, 5f );
			GameObject[] targets = CContainerUtil.FindGameObjectsWithTag( enemyTag );
			
			// Random index picks below need at least one target, so an empty search skips the
			// volley.
			if( targets.Length > 0 )
			{
				for( int i=0; i<4; i++ )
				{
					int index = Random.Range( 0, targets.Length );
					// A target at x < -3 is skipped, and the skip still uses one of the four
					// shots, so a volley can fire fewer than four.
					if( targets[index].transform.position.x < -3f )
						continue;
					
					Vector3 pos = transform.position;
					GameObject temp = (GameObject)Instantiate( bullet, pos, Quaternion.identity );
					CGuideBullet bul = (CGuideBullet)temp.AddComponent( typeof(CGuideBullet) );
					bul.Init( targets[index], level, damage, direction, -45f, 0.1f, 1.5f );
				}
			}
		}
		
		curseTime -= Time.smoothDeltaTime;
		if( curseTime <= 0f )
		{
			curseTime = Random.Range( 5f, 7f );
			
			GameObject[] targets = CContainerUtil.FindGameObjectsWithTag( enemyTag );
			if( targets.Length > 0 )
			{
				for( int i=0; i<5; i++ )
				{
					// Each of the five picks is independent, so one target can be cursed more than
					// once per cast.
					targets[Random.Range( 0, targets.Length)].SendMessage( "Curse", 6 );
					
					Vector3 pos = transform.position;
					pos.y += 1.2f;
					CEffectManager.instance.CreateEffect( enumEffect.curse, pos, Vector3.one, 0.7f);
				}
			}
		}
	}
	
	protected override void SetDamageByBullet(CDamageData damageData)
	{
		// Halved bullet damage goes through this class's SetDamage so the gauge is updated as
		// well.
		damageData.damage /= 2m;
		SetDamage( damageData );
	}
	
	protected override void Tornado(CDamageData dd)
	{
		dd.damage /= 2m;
		base.Tornado( dd );
	}
	
	protected override void Frozen(CDamageData dd)
	{
		dd.damage /= 2m;
		base.Frozen( dd );
	}
	
	protected override void Slow(CDamageData dd)
	{
		// CBullet sends the slow duration in the damage field, so halving it also halves the slow,
		// e.g. 2 seconds becomes 1.
		dd.damage /= 2m;
		base.Slow( dd );
	}
	
	protected override void Curse(float _time = 6)
	{
		// A default 6-second curse lasts 3 seconds on this boss.
		base.Curse( _time/2f );
	}
}
