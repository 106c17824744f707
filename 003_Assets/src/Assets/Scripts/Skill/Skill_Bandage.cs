/*
 * Heals every living player by a percentage of their maximum energy and plays the bandage
 * animation. RunSkill sets _bRunning and _bStart and starts Skill, which sets SKILL_38, attaches
 * effects and applies the heal in the same frame, then clears _bStart after 1.8 s. While _bStart
 * holds, Update keeps the SKILL_BANDAGE layer at full weight; once it clears, Update zeroes the
 * weight, clears SKILL_38 and resets the state.
 */
using UnityEngine;
using System.Collections;

public class Skill_Bandage : SkillObject
{
	protected Animator _animator;
	
	private AttackAnimation _attackInfo;

	// 스킬이 실행중인지
	private bool _bRunning 		= false;
	private bool _bStart		= false;
	/// <summary>
	/// -1 means the animator has no SKILL_BANDAGE layer, so layer weights are left untouched.
	/// </summary>
	private int _index			= -1;
	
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
				if(_animator.GetLayerName(i) == "SKILL_BANDAGE")
				{
					_index = i;
					break;
				}
			}
		}
	}
	
	void Awake()
	{
		_uID 	= 481;

		InitData();
	}
	

	// Update is called once per frame
	void Update () 
	{
		if(_bRunning)
		{
			if(!_bStart)
			{
				_bRunning 				= false;
				_runningTime 			= 0.0f;
				if(_index != -1)
				{
					_animator.SetLayerWeight(_index, 0);
				}
				_animator.SetBool("SKILL_38", false);
			}
			else if(_index != -1)
			{
				_animator.SetLayerWeight(_index, 1);
			}
		}
	}
	
	public override void RunSkill()
	{
		base.RunSkill();
		// This value is not counted down in this class; Update ends the skill from _bStart and
		// then resets it to zero.
		_runningTime 			= 0.467f;
		StartCoroutine(Skill());
		_bRunning 				= true;
		_bStart					= true;
	}

	public override void Attack()
	{
	}

	public override void StopAttack()
	{
	}

	IEnumerator Skill()
	{
		// 이펙트 부착

		_animator.SetBool("SKILL_38", true);		
		
		GameObject effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_nurse");
		effectClon.transform.parent = _attackInfo.gameObject.transform;
		effectClon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		GameObject[] players = MonoSingleton<MainLogic>.instance.GetPlayers();
		float fEnergy = 0.0f;
		float fMaxEnergy = 0.0f;
		
		foreach(GameObject pc in players)
		{
			if(pc == null)
				continue;
			
			PlayerController ctr = pc.GetComponent<PlayerController>();
			if(ctr == null || ctr.IsDead() == true)
				continue;

			// Only the caster gets the extra heal effect; other players are healed without one.
			if(_attackInfo.gameObject == pc)
			{
				effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_heal_nurse");
				effectClon.transform.parent = _attackInfo.gameObject.transform;
				effectClon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			}
			
			fMaxEnergy 	= ctr.GetMaxEnergy();
			// Example: max 200, energy 150 and _nAmount 30 give 150 + 60 = 210, which is clamped
			// to 200.
			fEnergy 	= ctr.GetEnergy() + fMaxEnergy * _nAmount * 0.01f;

			if(fEnergy > fMaxEnergy)
			{
				fEnergy = fMaxEnergy;
			}

			ctr.SetEnergy(fEnergy);
		}
		
		yield return new WaitForSeconds(1.8f);
		
		_bStart 	= false;
	}
}
