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
		// The first child must carry a CGaugeBase, because every hit updates it.
		gauge = transform.GetChild( 0 ).gameObject.GetComponent<CGaugeBase>();
		
		// +1 fires at "Monster" and -1 at "Player".
		direction = gameObject.tag == "Player" ? 1f : -1f;
		// maxHp is still 0 on this first Recalc, so hp is not scaled and then starts full.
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
		// Only targets within 6 units along x count, and the nearest one wins.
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
		// A tower already at 0 hp ignores hits, so the destroy effect is made only once.
		if( hp <= 0m )
			return;
		
		hp -= damageData.damage;
		
		if( hp <= 0m )
		{
			Destroy( gameObject );
			CEffectManager.instance.CreateEffect( enumEffect.destroyBuilding, transform.position, new Vector3( 4f,4f,4f ), 1.5f );
		}
		
		gauge.UpdateGauge( (float)(hp/maxHp) );
	}
	
	// a bullet hurts half; a cannon blast hands the same data to every target, so it is given back unchanged
	protected void SetDamageByBullet( CDamageData damageData )
	{
		decimal full = damageData.damage;
		damageData.damage = full / 2m;
		SetDamage( damageData );
		damageData.damage = full;
	}
	
	// hp by the monster level; a monster tower hits harder with it, a player tower with the bow tower upgrade
	protected void Recalc()
	{
		// With monsterLevel 2 this gives 80 + 80 * 40 = 3280.
		decimal newMaxHp = 80m + 80m * ( 20m * CCommon.curStageData.monsterLevel );
		
		// a player tower hits as the bow tower upgrade shows it (CGameUI.UpdateUI)
		if( direction > 0f )
			damage = 5m + 5m * ( (decimal)CCommon.upgrade[(int)enumUpgrade.bowTower].level * 10m );
		else
			damage = 10m + 5m * CCommon.curStageData.monsterLevel;
		
		// Later recalcs keep the hp fraction, so 50 of 100 becomes 1640 of 3280.
		if( maxHp > 0m )
			hp *= newMaxHp / maxHp;
		maxHp = newMaxHp;
	}
	
	protected void Tornado( CDamageData dd ){}
	protected void Frozen( CDamageData dd ){}
	protected void Slow( CDamageData dd ){}
	protected void Curse( float _time=6 ){}
}
