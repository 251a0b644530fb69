/*
 * A battle unit walks along x toward the enemy, halts while a target is in reach, and once a
 * second hits, shoots or heals. Its x lives in the position field, copied from the transform in
 * Start and written back at the end of each Update, so knockback edits that field. Hits arrive by
 * SendMessage with CDamageData.
 */
using UnityEngine;

public class CUnit : MonoBehaviour
{
	public enumUnit unitClass;
	public decimal level;
	public decimal damage;
	public decimal defense;
	public decimal hp;
	public decimal maxHp;
	public float speed = 1f;
	public float pushFactor = 0.2f;		// how far a hit of this unit throws the enemy back (less a big one)
	public float multi = 1f;
	public float criticalRate;
	public float criticalDamage = 1.5f;
	public GameObject bullet;
	
	protected Vector3 position;
	protected float direction;
	protected string enemyTag;
	protected string enemyBulletTag;
	protected string ourTag;
	protected CDamageData damageData = new CDamageData();
	
	GameObject target;
	float atkDelay;
	float stopTime;
	float slowTime;
	float curseTime;
	
	protected virtual void Start ()
	{
		position = transform.position;
		
		if( ourTag == "Monster" )
		{
			// Level 2, multi 1 gives damage 8, defense 2, hp 70; multi scales damage and hp but
			// not defense.
			decimal m = (decimal)multi;
			damage = ( 4m + 2m * level ) * m;
			defense = level;
			hp = ( 30m + 20m * level ) * m;
			maxHp = hp;
		}
		
		// A random first delay staggers units spawned on the same frame.
		atkDelay = Random.Range( 0f, 0.5f );
	}
	
	public virtual void Update()
	{
		if( hp <= 0m )
			return;
		
		float dt = Time.smoothDeltaTime;
		atkDelay -= dt;
		slowTime -= dt;
		curseTime -= dt;
		
		// While stopped nothing targets, attacks or walks, yet the position is still written back.
		if( stopTime > 0f )
		{
			stopTime -= dt;
		}
		else
		{
			bool healer = unitClass == enumUnit.healer;
			// Reach is 3 for a healer, 5 with a bullet, 1 for melee, which alone searches neutral
			// towers too.
			target = FindTarget( healer ? 3f : ( bullet != null ? 5f : 1f ) );
			
			if( target != null && atkDelay <= 0f )
			{
				atkDelay = 1f;
				
				decimal dmg = damage;
				if( curseTime > 0f )
					dmg /= 2m;
				
				if( healer )
					Heal( dmg );
				else if( bullet != null )
					FireBullet( dmg );
				else
					Hit( dmg );
			}
			
			Update_Custom();
			
			if( CheckEndOfLine() )
				Destroy( gameObject );
		}
		
		transform.position = position;
	}
	
	// the walk: stops while an enemy is in reach
	protected virtual void Update_Custom()
	{
		// Speed 1 at 60 frames a second moves 1/60 unit a frame, half while slowed.
		if( target == null )
			position.x += direction * speed * ( slowTime > 0f ? 0.5f : 1f ) * Time.smoothDeltaTime;
	}
	
	void Hit( decimal dmg )
	{
		if( Random.value < criticalRate )
		{
			dmg *= (decimal)criticalDamage;
			CEffectManager.instance.CreateEffect( enumEffect.criticalhit, target.transform.position, Vector3.one, 0.3f );
		}
		
		damageData.damage = dmg;
		damageData.level = level;
		damageData.direction = direction;
		target.SendMessage( "SetDamage", damageData );
		
		CUnit unit = target.GetComponent<CUnit>();
		// pushFactor 0.2 throws a boss of multi 2 back 0.1, through its position field.
		if( unit != null )
			unit.position.x += direction * pushFactor / ( unit.multi > 1f ? unit.multi : 1f );
	}
	
	// melee units also fight for the neutral towers
	GameObject FindTarget( float reach )
	{
		GameObject found = null;
		float best = reach;
		
		for( int n=0; n<( reach > 1f ? 1 : 2 ); n++ )
		{
			GameObject[] list = CContainerUtil.FindGameObjectsWithTag( n == 0 ? enemyTag : "Neutral" );
			
			for( int i=0; i<list.Length; i++ )
			{
				// Only x distance counts; strictly nearer wins across both passes.
				float dist = Mathf.Abs( list[i].transform.position.x - position.x );
				
				// a neutral tower is fought for once its Start has made it neutral
				if( dist < best && list[i].GetComponent<Collider2D>() != null && ( n == 0 || list[i].GetComponent<CTower>().bNeutral ) )
				{
					best = dist;
					found = list[i];
				}
			}
		}
		
		return found;
	}
	
	void Heal( decimal amount )
	{
		GameObject[] list = CContainerUtil.FindGameObjectsWithTag( ourTag );
		CUnit weakest = null;
		
		for( int i=0; i<list.Length; i++ )
		{
			CUnit unit = list[i].GetComponent<CUnit>();
			
			// Living, hurt allies within 3 in x qualify; the lowest hp ratio wins, so 40/100 beats
			// 30/50.
			if( unit == null || unit.hp <= 0m || unit.hp >= unit.maxHp || Mathf.Abs( unit.position.x - position.x ) > 3f )
				continue;
			
			if( weakest == null || unit.hp/unit.maxHp < weakest.hp/weakest.maxHp )
				weakest = unit;
		}
		
		if( weakest != null )
		{
			weakest.hp += amount;
			if( weakest.hp > weakest.maxHp )
				weakest.hp = weakest.maxHp;
		}
	}
	
	void FireBullet( decimal dmg )
	{
		BulletFireAnimation();
		
		GameObject obj = (GameObject)Instantiate( bullet, transform.position, Quaternion.identity );
		CCannonBullet cannon = obj.GetComponent<CCannonBullet>();
		CBullet bul = obj.GetComponent<CBullet>();
		
		// The shot follows the prefab's component: a cannon aims at the target's x, a CBullet gets
		// 2 for a mage, else a guided bullet.
		if( cannon != null )
		{
			cannon.Init( target.transform.position.x, level, dmg, direction, criticalRate, criticalDamage );
		}
		else if( bul != null )
		{
			bul.Init( level, dmg, direction, criticalRate, criticalDamage, unitClass == enumUnit.mage ? 2f : 0f );
		}
		else
		{
			CGuideBullet guide = obj.GetComponent<CGuideBullet>();
			if( guide == null )
				guide = obj.AddComponent<CGuideBullet>();
			guide.Init( target, level, dmg, direction, 0f, criticalRate, criticalDamage );
		}
	}
	
	protected virtual bool CheckEndOfLine()
	{
		return false;
	}
	
	protected virtual void BulletFireAnimation()
	{
	}
	
	public float GetMulti()
	{
		return multi;
	}
	
	// defense and a level above the attacker's cut the damage; dies at 0 hp
	public virtual void SetDamage( CDamageData dd )
	{
		if( hp <= 0m )
			return;
		
		decimal reduce = 1m;
		// Defender level 5 against attacker 10: reduce = 1 - 30/100 = 0.7, floored at 0.1;
		// attacker level 0 skips it.
		if( dd.level > 0m )
			reduce -= 6m * level / ( dd.level * 10m );
		if( reduce < 0.1m )
			reduce = 0.1m;
		
		// Damage 20, reduce 0.7, defense 5: 20*0.7*100/105 ≈ 13.3; at least 1 lands.
		decimal total = dd.damage * reduce * 100m / ( 100m + defense );
		if( total < 1m )
			total = 1m;
		
		hp -= total;
		
		if( hp <= 0m )
		{
			// Pinned to 0, so later hits and Updates return early until Destroy takes effect;
			// multi above 1 counts a boss.
			hp = 0m;
			
			if( ourTag == "Monster" )
			{
				CCommon.ar_killMonster++;
				if( GetMulti() > 1f )
					CCommon.ar_killBoss++;
			}
			
			Destroy( gameObject );
		}
	}
	
	protected virtual void SetDamageByBullet( CDamageData dd )
	{
		SetDamage( dd );
	}
	
	// thrown back toward its own side; the lizard king's tornado carries no data and does not hurt
	protected virtual void Tornado( CDamageData dd )
	{
		position.x -= direction * 3f;
		// Stopped one second here, three when Frozen.
		stopTime = 1f;
		
		if( dd != null )
			SetDamage( dd );
	}
	
	protected virtual void Frozen( CDamageData dd )
	{
		stopTime = 3f;
		SetDamage( dd );
	}
	
	// the damage field carries the time of the slow
	protected virtual void Slow( CDamageData dd )
	{
		slowTime = (float)dd.damage;
	}
	
	protected virtual void Curse( float _time = 6 )
	{
		curseTime = _time;
	}
	
	protected virtual void OnTriggerEnter2D( Collider2D coll )
	{
	}
}
