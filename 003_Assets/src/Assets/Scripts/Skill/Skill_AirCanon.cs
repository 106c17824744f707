/*
 * Drops Cannon effects at random points above the owner for three seconds. RunSkill sets the
 * countdown and _IsRunning and starts Skill, which spawns one effect every 0.3 s while _IsRunning
 * holds. Update counts down and clears the flag on expiry or the owner's death, which ends the
 * loop. Attack and StopAttack do nothing.
 */
using UnityEngine;
using System.Collections;
using System;

public class Skill_AirCanon : SkillObject
{
	// 스킬이 실행중인지
	protected bool _runAttack 	= false;
	
	private bool _IsRunning 	= false;
	
	private AttackAnimation _attackInfo;
	// Use this for initialization
	void Start () 
	{
		base.Start();
		_attackInfo = _gameObject.GetComponent<AttackAnimation>();
	}
	// Update is called once per frame
	void Update () 
	{
		if(_runningTime > 0)
		{
			_runningTime -= Time.deltaTime;
			
			if(_gameObject.GetComponent<CharController>().IsDead() == true)
			{
				_runningTime = 0.0f;
			}
			
			if(_runningTime <= 0.0f)
			{
				_runningTime = 0.0f;
				_runAttack = false;
				_IsRunning = false;
                
			}
		}
	}
	
	public override void RunSkill()
	{
		// Fixed at 3 s instead of the table duration; at one drop per 0.3 s this gives about ten
		// effects.
		_runningTime = 3.0f;
		_IsRunning = true;
		StartCoroutine(Skill());
	}
	
	public override void Attack()
	{
	}
	
	public override void StopAttack()
	{
	}
	
	IEnumerator Skill()
	{
		while(_IsRunning)
		{
			
			GameObject effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate("Cannon");
			
			// When the preload pool returns null, the prefab is loaded and instantiated directly.
			if(effectClon == null)
			{
				GameObject effect = Resources.Load("Prefab/Cannon") as GameObject;
				effectClon = MonoBehaviour.Instantiate(effect) as GameObject;
			}
			
			effectClon.transform.parent = _attackInfo.gameObject.transform;
			effectClon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			
			Vector3 temp_pos;
			
			temp_pos.x = UnityEngine.Random.Range(-10.0f,10.0f);                              
			temp_pos.y = 10;                              
			temp_pos.z = UnityEngine.Random.Range(-10.0f,10.0f);
			
			effectClon.transform.localPosition = temp_pos;
			
			yield return new WaitForSeconds(0.3f);
		}

		yield return null;
	}
}
