/*
 * A homing projectile that turns toward its target at a bounded rate and flies along its own local
 * x axis at 8 units per second. It is destroyed when the target is gone, when it drops below y =
 * 0.4, after 3 seconds, or on its first trigger contact, which sends damage with an optional crit.
 * Direction sets its layer, tag and mirrored scale, and neutral shots use a separate layer and
 * tag.
 */
using UnityEngine;

public class CGuideBullet : MonoBehaviour
{
	private decimal 	damage;
	private decimal 	level;
	private float 	criticalRate;
	private float 	criticalDamage;
	CDamageData 	damageData = new CDamageData();
	private float 	direction;
	private float 	curAngle;
	private GameObject targetObj;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		// The target can be destroyed mid-flight, so the bullet removes itself rather than reading
		// a missing transform.
		if( targetObj == null )
		{
			Destroy( gameObject );
			return;
		}
		
		Vector3 diff = targetObj.transform.position - transform.position;
		diff.Normalize();
		
		// Vector2.Angle is unsigned (0 to 180), so the cross product's sign picks the side,
		// turning it into a 0 to 360 heading.
		float curveAngle = Vector2.Angle( new Vector2(direction,0f), new Vector2(diff.x, -diff.y) );
		
		Vector3 cross = Vector3.Cross(new Vector2(direction,0f), new Vector2(diff.x, -diff.y));
		if( cross.z > 0.0f )
			curveAngle = 360.0f - curveAngle;

		// LerpAngle takes the short way around 360 and closes the gap by about 4 × deltaTime per
		// frame, which produces the curve.
		curAngle = Mathf.LerpAngle( curAngle, curveAngle, 4f*Time.smoothDeltaTime );
		transform.rotation = Quaternion.Euler( new Vector3( 0f, 0f, curAngle ) );	
	
		// Moves along the rotated local axis, so the current heading sets the path and not the
		// straight line to the target.
		Vector3 trans = transform.TransformDirection( new Vector3( direction, 0f, 0f ) );
		transform.position += trans * Time.smoothDeltaTime * 8f;
		
		if( transform.position.y < 0.4f )
		{
			Destroy( gameObject );
			return;
		}
	}
	
	public void Init( GameObject target, decimal _level, decimal _damage, float _direction, float startAngle=.0f, float cr=.0f, float cd=.0f, bool neutral = false )
	{
		targetObj = target;
		level = _level;
		damage = _damage;
		criticalDamage = cd;
		criticalRate = cr;
		direction = _direction;
		curAngle = startAngle;
		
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
		
		Invoke( "DoDestroy", 3f );
	}
	
	void DoDestroy()
	{
		Destroy( gameObject );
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
				// As in CBullet, a crit scales only this hit.
				hitDamage *= (decimal)criticalDamage;
				CEffectManager.instance.CreateEffect( enumEffect.criticalhit, coll.gameObject.transform.position, Vector3.one, 0.3f );
			}
		}
		
		damageData.damage = hitDamage;
		damageData.level = level;
		damageData.direction = direction;
		coll.gameObject.SendMessage( "SetDamageByBullet", damageData );
		
		Destroy( gameObject );
	}
}
