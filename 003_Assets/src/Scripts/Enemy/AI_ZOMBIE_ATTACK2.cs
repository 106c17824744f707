/*
 * Zombie AI with a second, longer-reach attack that is gated by a random cooldown. Update counts
 * the cooldown down each frame. stateMoveToTarget chases the target until it is within melee
 * range, or within _attack2Range once the cooldown is spent. stateAttack prefers melee, falls back
 * to the second attack and then restarts the cooldown. attackState records which attack was last
 * chosen, and isAttackableToTarget checks range against it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_ZOMBIE_ATTACK2 : AI_ZOMBIE_NORMAL
{
	/// <summary>
	/// Seconds left until the second attack is allowed again; starts at zero, so that attack is
	/// ready at once.
	/// </summary>
	protected float _attack2Cooltime = 0.0f;
	public float _attack2Range = 8.0f;
	public float _attack2CooltimeMin = 5.0f;
	public float _attack2CooltimeMax = 8.0f;
	
	/// <summary>
	/// 1 means melee and 2 means the second attack; stateAttack sets it and isAttackableToTarget
	/// reads it.
	/// </summary>
	protected int attackState = 1;
	
	protected void Awake()
	{
		_type = AITYPE.ZOMBIE_ATK2;
		SetZombieType();
	}
	
	// 전역적으로 선처리되야하는 state
	protected override void stateGlobal()
	{
		base.stateGlobal();
	}	
	
	protected override void SetZombieType()
	{
		base.SetZombieType();
	}
	
	public override void Update()
	{
		base.Update();
		
		// Counting stops once the value is below zero, so it ends slightly negative: 0.01 minus a
		// 0.016 frame gives -0.006, which still passes the <= 0 checks.
		if (_attack2Cooltime >= 0.0f)
			_attack2Cooltime -= Time.deltaTime;
	}
	
	public override bool isAttackableToTarget()
	{
		if(_attackTarget == null)
			return false;
		
		// Distance is measured on the XZ plane, so height differences are ignored.
		float distance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
		
		if(attackState == 1)
		{
			if(distance <= _attackRange)
				return true;
		}
		else if(attackState == 2)
		{
			if(distance <= _attack2Range)
				return true;
		}
		
		return false;
	}
	
	// 공격 대상까지 이동
	protected override IEnumerator stateMoveToTarget()
	{
		if (!_controller) yield break;
		
		_controller.navMesh.enabled = true;
		_controller.navMesh.Resume();
		
		while (true)
		{
			if (!_attackTarget)
			{
				ChangeState(AISTATE.READY);
				break;
			}
			
			
			float fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
			if (fDistance <= _attackRange)
			{
				ChangeState(AISTATE.ATTACK);
				yield break;
			}
			
			// Melee range is tested first, so this branch only fires when the target is beyond
			// _attackRange but closer than _attack2Range.
			if (fDistance < _attack2Range && _attack2Cooltime <= 0.0f )
			{
				ChangeState(AISTATE.ATTACK);
				yield break;
			}
			
			_controller.navMesh.enabled = true;
			_controller.navMesh.speed = _controller.speed * _controller.speedFactor;
			_controller.navMesh.SetDestination(_attackTarget.transform.position);
			yield return new WaitForSeconds(0.1f);
			
			if (keepTarget == false)
			{
				ChangeState(AISTATE.READY);
			}

			yield return null;
		}
		
		yield return null;
	}
	
	// 공격
	protected virtual IEnumerator stateAttack()
	{
		if (!_controller) yield break;

		_controller.navMesh.enabled = true;
		_controller.navMesh.Stop();

		while (true)
		{
			if (_attackTarget == null)
			{
				ChangeState(AISTATE.READY);
				yield break;
			}
			
			// 거리 재기
			float fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
			if (fDistance <= _attackRange)
			{
				transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
				if (_isAutoAttack == true)
				{
					attackState = 1;
					yield return StartCoroutine(_controller.AttackMode());
				}
			}
			else if (fDistance < _attack2Range && _attack2Cooltime <= 0.0f )
			{
				transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
				
				if (_isAutoAttack == true)
				{
					attackState = 2;
					yield return StartCoroutine(_controller.AttackMode2());
				}
				
				// After each second-attack branch, a fresh cooldown is drawn between min and max,
				// for example 5 to 8 seconds.
				_attack2Cooltime = Random.Range(_attack2CooltimeMin, _attack2CooltimeMax);
			}
			else
			{
				ChangeState(AISTATE.READY);
				yield break;
			}
			
			yield return null;
		}
	}
}
