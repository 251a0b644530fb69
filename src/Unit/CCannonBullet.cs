/*
 * An arcing cannon shell aimed at a target's x. It climbs and falls under its own gravity and
 * explodes on contact, on hitting the ground or after 3 seconds. The explosion damages every
 * opposing unit within 1 unit horizontally. Neutral shells get their own layer and tag, but
 * direction still chooses which side is hit.
 */
using UnityEngine;

public class CCannonBullet : MonoBehaviour
{
	private decimal 	damage;
	private decimal 	level;
	private float 	criticalRate;
	private float 	criticalDamage;
	CDamageData 	damageData = new CDamageData();
	private float 	direction;
	private float 	upForce;
	private float 	forwardForce;
	private bool 	bExploded;
	
	void Start () 
	{
	}
	
	/// <summary>
	/// The flag stops the explosion from running twice, since contact and the timed Invoke can both
	/// call it.
	/// </summary>
	void Boom()
	{
		//터짐
		if( bExploded )
			return;
		bExploded = true;
		GameObject[] targets;
		if( direction > 0f )
		{
			targets = CContainerUtil.FindGameObjectsWithTag( "Monster" );
		}
		else
		{
			targets = CContainerUtil.FindGameObjectsWithTag( "Player" );
		}
		
		damageData.damage = damage;
		damageData.level = level;
		damageData.direction = direction;

		for( int i=0; i<targets.Length; i++ )
		{
			float dist = Mathf.Abs( targets[i].transform.position.x - transform.position.x );

			// The blast uses only horizontal distance, so height does not matter.
			if( dist < 1f )
			{
				targets[i].SendMessage( "SetDamageByBullet", damageData );
			}
		}
		
		CEffectManager.instance.CreateEffect( enumEffect.boom, transform.position, Vector3.one, 1.5f );
		Destroy( gameObject );
	}
	
	void Update () 
	{
		Vector3 trans = transform.position;
		// upForce is added per frame, not scaled by time, while the gravity below subtracts 0.2
		// per second.
		trans.y += upForce;
		trans.x += forwardForce * Time.smoothDeltaTime;
		upForce -= 0.2f*Time.smoothDeltaTime;
		
		transform.position = trans;
		
		if( transform.position.y < 0.4f )
		{
			Boom();
		}
	}
	
	public void Init( float targetX, decimal _level, decimal _damage, float _direction, float cr=.0f, float cd=.0f, float _upForce = 0.12f, bool neutral = false )
	{
		level = _level;
		damage = _damage;
		criticalDamage = cd;
		criticalRate = cr;
		direction = _direction;
		upForce = _upForce;
		// Horizontal speed covers the gap in 1.25 seconds: a target 5 units ahead gives 4 units
		// per second.
		forwardForce = ( targetX-transform.position.x ) / 1.25f;
		
		if( direction > 0f )
		{
			gameObject.layer = LayerMask.NameToLayer("PlayerBullet");
			gameObject.tag = "PlayerBullet";
			gameObject.transform.localScale = new Vector3( 3f, 3f, 1f );
		}
		else
		{
			gameObject.layer = LayerMask.NameToLayer("MonsterBullet");
			gameObject.tag = "MonsterBullet";
			gameObject.transform.localScale = new Vector3( -3f, 3f, 1f );
		}
		
		if( neutral )
		{
			gameObject.layer = LayerMask.NameToLayer("NeutralBullet");
			gameObject.tag = "NeutralBullet";
		}
		
		// A fallback explosion after 3 seconds, in case the shell never lands or touches anything.
		Invoke( "Boom", 3f );
	}
		
	void SetDamage( CDamageData damageData )
	{
	}
	
	public void OnTriggerEnter2D(Collider2D coll)
	{
		if( criticalRate > 0f )
		{
			if( Random.value < criticalRate )
			{
				// A crit changes the stored damage, which the blast then applies to every target
				// it catches.
				damage *= (decimal)criticalDamage;
				CEffectManager.instance.CreateEffect( enumEffect.criticalhit, coll.gameObject.transform.position, Vector3.one, 0.3f );
			}
		}
		Boom();
		Destroy( gameObject );
	}
}
