/*
 * Runs a capturable tower that starts neutral at half health and fires at both sides. Each
 * faction's hits push health toward its side. Crossing zero or max health hands the tower to the
 * side that dealt the hit. On capture, Reset changes its layer, tag, visible model and health, and
 * SetDamage swaps which gauge is shown. Update and FireBullet share fireDelay, so the tower fires
 * at most one shot per 1.5 seconds per side it targets.
 */
using UnityEngine;

public class CNeutralTower : CTower
{
	/// <summary>
	/// Indices 0 to 2 are tower models; 3, 4 and 5 are the gauges used for monster-owned, neutral
	/// and player-owned states.
	/// </summary>
	private GameObject[] child = new GameObject[6];
	private CGaugeBase neutralGauge;
	private CGaugeBase monsterGauge;

	protected override void Start () 
	{
		base.Start();
		
		child[0] = transform.FindChild( "tower_0" ).gameObject;
		child[1] = transform.FindChild( "tower_1" ).gameObject;
		child[2] = transform.FindChild( "tower_2" ).gameObject;
		child[3] = transform.FindChild( "Gauge_summonGate" ).gameObject;
		child[4] = transform.FindChild( "Gauge_NeutralTower" ).gameObject;
		child[5] = transform.FindChild( "Gauge_Base" ).gameObject;
		
		monsterGauge = child[5].GetComponent<CGaugeBase>();
		gauge = child[3].GetComponent<CGaugeBase>();
		neutralGauge = child[4].GetComponent<CGaugeBase>();
		
		// Half health means a net maxHp/2 of one side's damage is needed to capture it.
		hp = maxHp / 2m;
		
		child[3].SetActive(false);
		child[5].SetActive(false);
		
		child[0].SetActive(false);
		child[1].SetActive(false);
		
		bNeutral = true;
	}
	
	protected override void Update () 
	{
		if( fireDelay > 0f )
		{
			fireDelay -= Time.smoothDeltaTime;
			return;
		}
		
		// While neutral, it tries both directions in the same frame; either one finding a target
		// sets the shared delay.
		if( bNeutral )
		{
			direction = 1f;
			FireBullet("Monster");
			direction = -1f;
			FireBullet("Player");
		}
		else if( direction > 0f )
		{
			FireBullet("Monster");
		}
		else
		{
			FireBullet("Player");
		}
	}
	
	void FireBullet(string tag)
	{
		GameObject[] targets = CContainerUtil.FindGameObjectsWithTag( tag );
		
		for( int i=0; i<targets.Length; i++ )
		{
			// Only horizontal distance is tested, and the first target within 6 units in search
			// order is shot.
			float dist = Mathf.Abs( targets[i].transform.position.x - transform.position.x );

			if( dist < 6f)
			{
				Vector3 pos = transform.position;
				pos.y += 0.8f;
				pos.z = 1.1f;
				GameObject temp = (GameObject)Instantiate( bullet, pos, Quaternion.identity );

				if(!bCannon)
				{
					CGuideBullet bul = (CGuideBullet)temp.AddComponent( typeof(CGuideBullet) );
					bul.Init( targets[i], CCommon.curStageData.monsterLevel, damage, direction, 0, 0.1f, 1.5f, bNeutral );
				}
				else
				{
					CCannonBullet bul = temp.AddComponent<CCannonBullet>();
					bul.Init( targets[i].transform.position.x, CCommon.curStageData.monsterLevel, damage, direction, 0.1f, 1.5f, 0f, bNeutral );
				}
			
				fireDelay = 1.5f;
				break;
			}
		}
	}
	
	protected override void SetDamage( CDamageData damageData )
	{
		// Damage is scaled by attacker level against stage monster level: level 20 gives cut 200,
		// and monsterLevel 10 gives 1 - 60/200 = 0.7, clamped to 0.1 to 1.
		decimal cut = damageData.level * 100m/10m;
		decimal reduceDamage = 1m - 6m * CCommon.curStageData.monsterLevel / cut;
		if(reduceDamage < 0.1m)
			reduceDamage = 0.1m;
		if(reduceDamage > 1m)
			reduceDamage = 1m;
		
		decimal totalDamage = damageData.damage*reduceDamage;
		
		// Every hit moves health by at least 1.
		if(totalDamage <= 0m)
			totalDamage = 1m;
			
		if (bNeutral)
		{
			// Player-side hits (positive direction) raise health and monster hits lower it.
			if (damageData.direction > 0f )
				hp += totalDamage;
			else
				hp -= totalDamage;
		}
		else
		{
			hp -= totalDamage;
		}
				
		// Either bound captures the tower, and the hit's direction decides the new owner.
		if( hp <= 0m || (bNeutral && hp > maxHp))
		{
			bNeutral = false;
			direction = damageData.direction;
			Reset();
			
			child[3].SetActive(false);
			child[4].SetActive(false);
			child[5].SetActive(false);
			
			if (direction > 0f)
			{
				child[5].SetActive( true );
			}
			else
			{
				child[3].SetActive( true );
			}
			
			CEffectManager.instance.CreateEffect( enumEffect.destroyBuilding, transform.position, new Vector3( 4f,4f,4f ),1.5f);
		}
		
		gauge.UpdateGauge( (float)(hp/maxHp) );
		neutralGauge.UpdateGauge( (float)(hp/maxHp) );
		monsterGauge.UpdateGauge( (float)(hp/maxHp) );
	}
	
	void Reset()
	{
		child[0].SetActive(false);
		child[1].SetActive(false);
		child[2].SetActive(false);
		
		if( direction > 0f )
		{
			gameObject.layer = LayerMask.NameToLayer("Player");
			gameObject.tag = "Player";
			child[0].SetActive(true);
		}
		else
		{
			gameObject.layer = LayerMask.NameToLayer("Monster");
			gameObject.tag = "Monster";
			child[1].SetActive(true);
		}
		
		// Owned health ignores maxHp, e.g. monsterLevel 3 gives 80 + 80 × 60 = 4880.
		hp = 80m + 80m * ( 20m * CCommon.curStageData.monsterLevel );
	}
}
