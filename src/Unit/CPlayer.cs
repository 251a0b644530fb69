/*
 * Sets up and runs player-side units. Start assigns tags, faces right, and finds the idle and
 * attack sprite children, taking the attack duration from the first animation clip. SetData loads
 * the stats and applies artifact bonuses. Attacks swap the sprites for one clip length, and
 * RestoreMotion switches them back. Units with no bullet also play the attack animation when they
 * close to within 1 unit of the front-most enemy.
 */
using UnityEngine;

public class CPlayer : CUnit
{
	GameObject atkMotion;
	GameObject idleMotion;
	
	float atkTime;
	bool isAtkMode;
	
	protected override void Start () 
	{
		gameObject.tag = "Player";
		enemyTag = "Monster";
		enemyBulletTag = "MonsterBullet";
		ourTag = "Player";
		
		base.Start();
		
		direction = 1f;
		
		Transform t = transform.FindChild( "spr" );
		
		if( t )
		{
			idleMotion = t.gameObject;	
		}
		
		t = transform.FindChild( "atk" );
		
		if( t )
		{
			atkMotion = t.gameObject;
			
			Animator anim = atkMotion.GetComponent<Animator>();
			RuntimeAnimatorController myController = anim.runtimeAnimatorController;
			
			if( myController.animationClips.Length > 0 )
			{
				// With no clips, atkTime stays 0 and the attack animation code below never runs.
				atkTime = myController.animationClips[0].length;
			}
			
			atkMotion.SetActive( false );
		}
	}
	
	public void SetData( enumUnit _unitClass, decimal _level, decimal _damage, decimal _defense, decimal _hp, float _speed, float _pushFactor )
	{
		// Base stats are stored first because the artifact steps below multiply speed and replace
		// the crit values.
		unitClass = _unitClass;
		level = _level;
		damage = _damage;
		defense = _defense;
		hp = _hp;
		maxHp = _hp;
		speed = _speed;
		pushFactor = _pushFactor;
		
		//Artifact------
		SpeedUp_ByArtifact( "movingspeed" );
		CriticalRate_ByArtifact( "crirate" );
		CriticalDamage_ByArtifact( "cridmg" );
		//Artifact-----
	}
	
	void SpeedUp_ByArtifact( string effect )
	{
		float factor = CCommon.GetArtifactValue( effect );
		// An artifact value of 20 makes speed 1.2 times faster.
		speed *= 1f + factor/100f;
	}
	
	void CriticalRate_ByArtifact( string effect )
	{
		float factor = CCommon.GetArtifactValue( effect );
		// The base crit chance is 5%, and a value of 10 gives 0.15.
		criticalRate = factor / 100f + 0.05f;
	}
	
	void CriticalDamage_ByArtifact( string effect )
	{
		float factor = CCommon.GetArtifactValue( effect );
		// Crits deal at least 1.5 times damage.
		criticalDamage = 1.5f + factor / 100f;
	}
	
	public override void SetDamage( CDamageData damageData )
	{
		if( hp <= 0m )
			return;
		
		base.SetDamage( damageData );
		
		if( hp <= 0m ) 
		{
			CSoundManager.instance.Create( enumSound.diePlayer, transform.position, 0.5f);
		}
	}
	
	protected override bool CheckEndOfLine()
	{
		// In dungeon mode the unit is held at x = 8 and never reaches the end of the line.
		if(CCommon.isDungeonMode)
		{
			if(position.x > 8f)
			{
				position.x = 8f;
				return false;
			}
		}
		
		return position.x > CCommon.stageRange+10f;
	}
	
	void RestoreMotion()
	{
		idleMotion.SetActive( true );
		atkMotion.SetActive( false );
		
		isAtkMode = false;
	}
	
	protected override void BulletFireAnimation()
	{
		if( atkTime > 0f )
		{
			// Cancels any pending RestoreMotion so the idle sprite returns one clip length after
			// the latest attack.
			CancelInvoke();
			
			idleMotion.SetActive( false );
			atkMotion.SetActive( true );
			
			Invoke( "RestoreMotion", atkTime );
			isAtkMode = true;
		}
	}
	
	public override void Update()
	{
		base.Update();
		
		// Uses horizontal distance to the shared front-most enemy position, and isAtkMode stops
		// the animation from restarting every frame.
		float dist = Mathf.Abs( position.x - CCommon.enemyMaxX);
		if( atkTime > 0f && bullet == null && !isAtkMode && dist < 1f )
		{
			CancelInvoke();
			
			idleMotion.SetActive( false );
			atkMotion.SetActive( true );
			
			Invoke( "RestoreMotion", atkTime );
			isAtkMode = true;
		}
	}
}
