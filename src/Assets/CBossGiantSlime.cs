/*
 * Drives a slime boss that drifts left, summons 4 to 9 blue or red slimes every 13 to 17 seconds,
 * and swallows one touching object at a time. A swallowed object loses its rigidbody, box collider
 * and CPlayer script, turns grey and half transparent, and becomes a child of the boss. It is
 * destroyed after digestTime seconds. eatTime is counted down in Update_Custom and blocks another
 * swallow until that period ends. Bullet damage and status effects are halved, as in the other
 * bosses.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBossGiantSlime : CMonster {
	
	protected CGaugeBase gauge;
	
	private List<Object> res = new List<Object>();
	
	//먹은 시간이 계산되는 변수
	private float digestTime = 15;
	
	private float summonTime = 0;
	
	private float eatTime = 0;
	private GameObject eatObj = null;

	
	protected override void Start(){
		
		base.Start();
		
		speed = 0.2f;
        pushFactor = 0.25f;
		summonTime = 15;
		
		gauge = transform.GetChild(0).gameObject.GetComponent<CGaugeBase>();
		
		res.Add( Resources.Load("Prefabs/EnemyGroup/1/N_slime_blue") );
		res.Add( Resources.Load("Prefabs/EnemyGroup/1/N_slime_red") );
	}
	
	public override void SetDamage( CDamageData dd )
	{
		
		base.SetDamage( dd );
		
		gauge.UpdateGauge( (float)(hp/maxHp) );
	}
	
	
	protected override void Update_Custom(){
		
		position.x -= 1 * speed * Time.smoothDeltaTime;
		
		summonTime -= Time.smoothDeltaTime;
		// eatTime keeps falling below zero while idle; OnTriggerEnter2D only checks that it is not
		// positive.
		eatTime -= Time.smoothDeltaTime;
		if( summonTime <= 0 ){
			summonTime = Random.Range(13f, 17f);
			
			int monsterCount = Random.Range( 4, 10 );
			for(int i = 0; i < monsterCount; ++i ){
				
				float height = Random.Range( 0.8f, 1.2f );
				
				Vector3 pos = new Vector3(transform.position.x + Random.Range(0.0f, 1.0f), height, height-3 );
				Object.Instantiate( res[Random.Range(0, res.Count)], pos, Quaternion.identity);
			}
		}
	}
	
	protected override void OnTriggerEnter2D(Collider2D coll){
		
		base.OnTriggerEnter2D( coll );
		
		if( coll.gameObject.CompareTag("PlayerBullet") ){
            return;
        }else if( coll.gameObject.CompareTag("Untagged") ){
            return;
        }
		
		// While digesting, with digestTime at 15, an object that touches within 15 seconds of the
		// last swallow is left alone.
		if( eatTime > 0 ){
			return;
		}
		
		//젬스톤은 제외
		if( coll.gameObject.name.Equals("GemStone(Clone)") ){
			return;
		}
		
		// eatTime is set to the same value passed to Destroy, so the lockout lasts exactly as long
		// as the swallowed object.
		eatTime = digestTime;
		eatObj = coll.gameObject;
		

		//오브잭에 설정된 콜라이더와 스크립트, 강체 등을 없애줍니다.
		Destroy( eatObj.GetComponent<Rigidbody2D>() );
		Destroy( eatObj.GetComponent<BoxCollider2D>() );
		Destroy( eatObj.GetComponent<CPlayer>() );
		
		//음식의 색상을 바꿔회색처럼 하는데 , 알파를 줘 반투명하며
		SpriteRenderer sprite = eatObj.GetComponent<SpriteRenderer>();
		sprite.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		//머리뒤로 보이게 z값을 -0.1만큼뺀다.
		Vector3 pos = transform.position;
		pos.z += -0.1f;
		eatObj.transform.position = pos;
	    // Parenting makes the swallowed object move with the boss as it walks left.
	    eatObj.transform.parent = this.transform;
		

		//먹은 오브젝트를 digestTime만큼만 지난 후에 없애줍니다.
		Destroy( eatObj, digestTime );		
	}
	
	protected override void SetDamageByBullet( CDamageData damageData ){
		
		damageData.damage /= 2.0m;
		
		SetDamage( damageData );
	}
	
	protected override void Tornado( CDamageData dd ){
		dd.damage /= 2;
		base.Tornado( dd );
	}
	
	protected override void Frozen( CDamageData dd ){
		dd.damage /= 2;
		base.Frozen( dd );
	}
	
	protected override void Slow( CDamageData dd ){
		dd.damage /= 2;
		base.Slow( dd );
	}
	
	protected override void Curse( float _time = 6 ){
		base.Curse( _time / 2 );
	}
}
