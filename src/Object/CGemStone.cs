using UnityEngine;

public class CGemStone : MonoBehaviour
{
	private decimal hp;
	private decimal maxHp;
	private CGaugeBase gauge;
	
	void Start () 
	{
		hp = new decimal(100) + new decimal(100) * ((decimal)CCommon.upgrade[3].level * new decimal(10));
		maxHp = hp;
		
		Debug.Log( "GEMSTONE HP = " + hp );
		gauge = transform.GetChild( 0 ).gameObject.GetComponent<CGaugeBase>();
	}
	
	void Update () 
	{
	}
	
	void SetDamage( CDamageData damageData )
	{
		if( hp <= new decimal(0) )
			return;
		
		hp -= damageData.damage;
		
		if( hp <= new decimal(0) )
		{
			Destroy( gameObject );
			CGameMode.instance.GameOver();
			GameObject temp = (GameObject)Instantiate( Resources.Load( "Prefabs/GenStone_ruins" ), transform.position, Quaternion.identity );	
			Destroy( temp, 2.1f );
		}
		gauge.UpdateGauge( (float)(hp/maxHp) );
	}
	
	void SetDamageByBullet(CDamageData damageData)
	{
		damageData.damage /= new decimal(20)/new decimal(10);
		SetDamage( damageData );
	}
	
	public void OnTriggerEnter2D(Collider2D coll)
	{
	}
	
	void Recalc()
	{
		decimal newMaxHp = new decimal(100) + new decimal(100) * ((decimal)CCommon.upgrade[3].level * new decimal(10));
		decimal rate = newMaxHp / maxHp;
		maxHp = newMaxHp;
		hp *= rate;
	}
	
	void TurnVampire(){}
	void Tornado( CDamageData dd ){}
	void Frozen( CDamageData dd ){}
	void Curse( float _time=6 ){}
	void Slow( CDamageData dd ){}
}
