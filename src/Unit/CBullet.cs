/*
 * A straight-flying projectile at 15 units per second. Its direction sets its layer, tag and
 * mirrored scale. On its first trigger contact it optionally sends a slow, then damage, and
 * destroys itself. It also self-destructs once it leaves the stage bounds.
 */
using UnityEngine;

public class CBullet : MonoBehaviour
{
	private decimal 	damage;
	private decimal 	level;
	private float 	criticalRate;
	private float 	criticalDamage;
	private float 	slowTime;
	CDamageData 	damageData = new CDamageData();
	private float 	direction;
	
	void Start () 
	{
	}
	
	
	void Update () 
	{
		if( transform.position.x < -10f || transform.position.x > (CCommon.stageRange+10f) )
			Destroy( gameObject );
	}
	
	public void Init( decimal _level, decimal _damage, float _direction, float cr=.0f, float cd=.0f, float _slowTime = 0 )
	{
		level = _level;
		damage = _damage;
		criticalDamage = cd;
		criticalRate = cr;
		slowTime = _slowTime;
		direction = _direction;
		
		Rigidbody2D rigid = (Rigidbody2D)GetComponent( typeof(Rigidbody2D) );
		
		if( direction > 0f )
		{
			rigid.velocity = new Vector2( 15f, 0f );
			
			gameObject.layer = LayerMask.NameToLayer("PlayerBullet");
			gameObject.tag = "PlayerBullet";
			gameObject.transform.localScale = new Vector3( 3f, 3f, 1f );
		}
		else
		{
			rigid.velocity = new Vector2( -15f, 0f );
			gameObject.layer = LayerMask.NameToLayer("MonsterBullet");
			gameObject.tag = "MonsterBullet";
			gameObject.transform.localScale = new Vector3( -3f, 3f, 1f );
		}
	}
		
	void SetDamage( CDamageData damageData )
	{
	}
	
	public void OnTriggerEnter2D(Collider2D coll)
	{
		decimal hitDamage = damage;
		if( criticalRate > 0f )
		{
			if( Random.value < criticalRate )
			{
				// A crit multiplies only this hit, e.g. 100 × 1.5 = 150, and leaves the stored
				// damage unchanged.
				hitDamage *= (decimal)criticalDamage;
				CEffectManager.instance.CreateEffect( enumEffect.criticalhit, coll.gameObject.transform.position, Vector3.one, 0.3f );
			}
		}
		
		damageData.level = level;
		damageData.direction = direction;

		if( slowTime > 0f )
		{
			// The same data object carries the slow duration in its damage field. SendMessage runs
			// synchronously, so the receiver reads it before the next line overwrites it with the
			// real damage.
			damageData.damage = (decimal)slowTime;
			coll.gameObject.SendMessage( "Slow", damageData );
		}
		
		damageData.damage = hitDamage;
		coll.gameObject.SendMessage( "SetDamageByBullet", damageData );
		Destroy( gameObject );
	}
}
