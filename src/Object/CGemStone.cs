/*
 * Holds the base's health, which scales with the base upgrade level. Reaching zero ends the game
 * and leaves a short-lived ruins object. The empty handlers give messages sent to every target a
 * receiver here.
 */
using UnityEngine;

public class CGemStone : MonoBehaviour
{
	private decimal hp;
	private decimal maxHp;
	private CGaugeBase gauge;
	
	void Start () 
	{
		// Level 2 gives 100 + 100 × 20 = 2100 hp.
		hp = 100m + 100m * ((decimal)CCommon.upgrade[(int)enumUpgrade.baseUp].level * 10m);
		maxHp = hp;
		
		Debug.Log( "GEMSTONE HP = " + hp );
		gauge = transform.GetChild( 0 ).gameObject.GetComponent<CGaugeBase>();
	}
	
	void Update () 
	{
	}
	
	void SetDamage( CDamageData damageData )
	{
		if( hp <= 0m )
			return;
		
		hp -= damageData.damage;
		
		if( hp <= 0m )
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
		damageData.damage /= 2m;
		SetDamage( damageData );
	}
	
	public void OnTriggerEnter2D(Collider2D coll)
	{
	}
	
	/// <summary>
	/// Keeps the same health percentage when the upgrade changes: 1050 of 2100 at level 3 becomes
	/// 1550 of 3100.
	/// </summary>
	void Recalc()
	{
		decimal newMaxHp = 100m + 100m * ((decimal)CCommon.upgrade[(int)enumUpgrade.baseUp].level * 10m);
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
