using UnityEngine;

// a tower of the stage: tagged "Player" it fires at monsters, else at heroes
public class CTower : MonoBehaviour
{
	public GameObject bullet;
	public bool bCannon;
	public bool bNeutral;
	public float fireDelay;
	protected float direction;
	
	protected CGaugeBase gauge;
	protected decimal hp;
	protected decimal maxHp;
	protected decimal damage;
	
	protected virtual void Start () 
	{
		if( transform.childCount > 0 )
			gauge = transform.GetChild( 0 ).gameObject.GetComponent<CGaugeBase>();
		
		direction = gameObject.tag == "Player" ? 1f : -1f;
		Recalc();
		hp = maxHp;
	}
	
	protected virtual void Update () 
	{
		if( fireDelay > 0f )
		{
			fireDelay -= Time.smoothDeltaTime;
			return;
		}
		
		GameObject[] targets = CContainerUtil.FindGameObjectsWithTag( direction > 0f ? "Monster" : "Player" );
		GameObject target = null;
		float best = 6f;
		
		for( int i=0; i<targets.Length; i++ )
		{
			float dist = Mathf.Abs( targets[i].transform.position.x - transform.position.x );
			if( dist < best )
			{
				best = dist;
				target = targets[i];
			}
		}
		
		if( target == null )
			return;
		
		Vector3 pos = transform.position;
		pos.y += 0.8f;
		pos.z = 1.1f;
		GameObject temp = (GameObject)Instantiate( bullet, pos, Quaternion.identity );
		
		if( bCannon )
			temp.AddComponent<CCannonBullet>().Init( target.transform.position.x, CCommon.curStageData.monsterLevel, damage, direction, 0.1f, 1.5f, 0f );
		else
			temp.AddComponent<CGuideBullet>().Init( target, CCommon.curStageData.monsterLevel, damage, direction, 0f, 0.1f, 1.5f );
		
		fireDelay = 1.5f;
	}
	
	protected virtual void SetDamage( CDamageData damageData )
	{
		if( hp <= new decimal(0) )
			return;
		
		hp -= damageData.damage;
		
		if( hp <= new decimal(0) )
		{
			Destroy( gameObject );
			CEffectManager.instance.CreateEffect( enumEffect.destroyBuilding, transform.position, new Vector3( 4f,4f,4f ), 1.5f );
		}
		
		if( gauge != null )
			gauge.UpdateGauge( (float)(hp/maxHp) );
	}
	
	protected void SetDamageByBullet( CDamageData damageData )
	{
		damageData.damage /= new decimal(20)/new decimal(10);
		SetDamage( damageData );
	}
	
	// hp and damage by the monster level; a player tower's grow with the bow tower upgrade
	protected void Recalc()
	{
		decimal up = new decimal(1);
		if( direction > 0f )
			up += (decimal)CCommon.upgrade[(int)enumUpgrade.bowTower].level / new decimal(10);
		
		decimal newMaxHp = ( new decimal(80) + new decimal(80) * ( new decimal(20) * CCommon.curStageData.monsterLevel ) ) * up;
		damage = ( new decimal(10) + new decimal(5) * CCommon.curStageData.monsterLevel ) * up;
		
		if( maxHp > new decimal(0) )
			hp *= newMaxHp / maxHp;
		maxHp = newMaxHp;
	}
	
	protected void Tornado( CDamageData dd ){}
	protected void Frozen( CDamageData dd ){}
	protected void Slow( CDamageData dd ){}
	protected void Curse( float _time=6 ){}
}
