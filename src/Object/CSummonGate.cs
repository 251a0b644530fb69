/*
 * Models the enemy summon gate, whose health scales with the stage number. It takes no damage in
 * its first second, and never takes any in dungeon mode. Destroying it clears the wave and spawns
 * ruins that vanish after 2.1 seconds.
 */
using UnityEngine;

public class CSummonGate : MonoBehaviour
{
	private decimal hp;
	private decimal maxHp;
	private CGaugeBase gauge;
	/// <summary>
	/// Seconds of invulnerability left, counted down in Update.
	/// </summary>
	private float noDamage = 1f;
	
	void Start () 
	{
		hp = 100m;
		decimal factor = (decimal)CCommon.curStage;
		// Stage 5 gives 500 hp.
		hp *= factor;
		maxHp = hp;
		
		if( CCommon.isDungeonMode )
		{
			// In dungeon mode the gate loses its physics body and collider, so it stops taking
			// part in collisions.
			Rigidbody2D rigid = GetComponent<Rigidbody2D>();
			Destroy( rigid );
			BoxCollider2D col = GetComponent<BoxCollider2D>();
			Destroy( col );
		}
		
		gauge = transform.GetChild( 0 ).gameObject.GetComponent<CGaugeBase>();
	}
	
	void Update () 
	{
		if( noDamage > 0f)
		{
			noDamage -= Time.smoothDeltaTime;
		}
	}
	
	void SetDamage( CDamageData damageData )
	{
		if( hp <= 0m )
			return;
		
		if(CCommon.isDungeonMode)
			return;
		
		if( noDamage > 0f ) // reward to cannt kill in early
			return;

		
		hp -= damageData.damage;
		
		if( hp <= 0m )
		{
			Destroy( gameObject );
			GameObject temp = (GameObject)Instantiate( Resources.Load( "Prefabs/SummonGate_ruins" ), transform.position, Quaternion.identity );	
			Destroy( temp, 2.1f );
			CGameMode.instance.ClearWave();
		}
		gauge.UpdateGauge( (float)(hp/maxHp) );
	}
	
	void SetDamageByBullet(CDamageData damageData)
	{
		damageData.damage /= 2m;
		SetDamage( damageData );
	}
	
	public void OnTriggerEnter2D(Collider2D coll)
	{
	}
	
	void TurnVampire(){}
	void Tornado( CDamageData dd ){}
	void Frozen( CDamageData dd ){}
	void Curse( float _time=6 ){}
	void Slow( CDamageData dd ){}
}
