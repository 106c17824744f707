/*
 * Runs a 0.467 s melee swing with the sub weapon that hits NPCs in front of the owner. RunSkill
 * sets the animator flag, triggers the sub weapon and starts the countdown. While the countdown
 * runs, Update shows the sub weapon instead of the main one and swaps them back afterwards. The
 * SKILL_JungleHunter layer weight follows a ramp built from the elapsed time.
 */
using UnityEngine;

public class Skill_JungleHunter : SkillObject
{
	protected Animator _animator;
	private AttackAnimation _attackInfo;
	private int _index			= -1;
	//The layer we must check when hitting objects
	private int _groundMask             = -5;
	private int _layerMask             	= -5;
	
	// Use this for initialization
	void Start () 
	{
		base.Start();
		_animator 		= _gameObject.GetComponent<Animator>();
		_attackInfo 	= _gameObject.GetComponent<AttackAnimation>();
		if(_animator != null)
		{
			for(int i = 0; i < _animator.layerCount; ++i)
			{
				if(_animator.GetLayerName(i) == "SKILL_JungleHunter")
				{
					_index = i;
					break;
				}
			}
		}
	}
	
	void Awake()
	{
		_attackDist 				= 3.0f;
		_attackRange 				= 360.0f;

		_type						= (int)E_SKILL_TYPE.E_ATTACK;
		_dir 						= (int)E_SKILL_DIR.E_ROUND;
		_weaponType					= 1;
		
		_movement 					= false;

		_groundMask 				= 1 << LayerMask.NameToLayer("Background");
		_layerMask 					= 1 << LayerMask.NameToLayer("NPC");
	}
	
	// Update is called once per frame
	void Update () 
	{
		float fAttackPower = 0.0f;
		if(_runningTime > 0.0f)
		{
			_runningTime -= Time.deltaTime;
			if(_gameObject.GetComponent<CharController>().IsDead() == true)
			{
				_runningTime = 0.0f;
			}
			if(_runningTime < 0.0f)
			{
				_runningTime = 0.0f;
			}

			// Elapsed time since RunSkill, from 0 to 0.467.
			float fRunningTime = 0.467f - _runningTime;

			// The weight ramps up over the first 0.05 s, holds at 1, then ramps down over the last
			// 0.05 s; e.g. elapsed 0.02 gives 0.4 and elapsed 0.442 gives 0.5.
			if(fRunningTime < 0.05f)
			{
				fAttackPower = fRunningTime / 0.05f;
			}
			else if(fRunningTime > 0.417f)
			{
				fAttackPower = 1.0f - (fRunningTime - 0.417f) / 0.05f;
			}
			else
			{
				fAttackPower = 1.0f;
			}

			_attackInfo.GetMainWeapon().gameObject.SetActive(false);
			_attackInfo.GetSubWeapon().gameObject.SetActive(true);

			Ray r 							= new Ray(transform.position, _gameObject.transform.forward);
			
			RaycastHit groundHit;
			float dist 						= 3.0f;
			
			// The ray stops at the first Background hit within _attackDist (3 units); otherwise it
			// covers the full 3.
			if (Physics.Raycast(r, out groundHit, _attackDist, _groundMask))
			{
				dist 						= groundHit.distance;
			}
			
			RaycastHit[] hits 				= Physics.RaycastAll(r, dist, _layerMask);
			
			// Damage of 200 is applied on every frame the swing lasts, not once per swing.
			for(int i = 0; i < hits.Length; ++i)
			{
				NPCController controller 		= hits[i].collider.gameObject.GetComponent<NPCController>();
				if(null != controller)
				{
					controller.Hit(200.0f, 0.0f, false);
				}
			}
		}
		else if(_attackInfo != null)
		{
			_attackInfo.GetMainWeapon().gameObject.SetActive(true);
			_attackInfo.GetSubWeapon().gameObject.SetActive(false);
		}

		// Outside the skill fAttackPower stays 0, so the layer weight is reset to zero every
		// frame.
		if(_index != -1)
		{
			_animator.SetLayerWeight(_index, fAttackPower);
		}
	}
	
	public override void RunSkill()
	{
		base.RunSkill();
		_runningTime = 0.467f;
		_animator.SetBool("SKILL_1", true);
		_attackInfo.GetSubWeapon().Attack();
	}
	
	public override void Attack()
	{
	}

	public override void StopAttack()
	{
	}
}
