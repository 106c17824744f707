/*
 * Runs a three-state chase loop. READY polls for the nearest live zombie within sight,
 * MOVETOTARGET walks the navmesh toward it, and ATTACK turns to face it and runs the controller's
 * attack coroutine. When the target dies or leaves attack reach, control returns to READY or
 * ATTACK.
 */
using UnityEngine;
using System.Collections;

// 소환수(사냥개) AI: 시야 안의 가장 가까운 좀비에게 달려가 컨트롤러의 AttackMode 로 문다 (무는 것은 HunterDogController.eventHit).
// 수명이 다하면 HunterDogController 가 DEAD 로 바꾼다 (AI_BASE.stateDead)
public class AI_SOMMON_SWORD : AI_BASE
{
	/// <summary>
	/// Each NPC-tagged object must carry a CharController. Distance is measured on the XZ plane
	/// only.
	/// </summary>
	protected override GameObject _FindAttackTarget(out float fDistance)
	{
		GameObject ret = null;
		fDistance = -1f;
		foreach (GameObject npc in GameObject.FindGameObjectsWithTag("NPC"))
		{
			if (npc.GetComponent<CharController>().IsDead()) continue;
			float d = Vector2.Distance(new Vector2(npc.transform.position.x, npc.transform.position.z), new Vector2(transform.position.x, transform.position.z));
			// The -1 start value lets the first live NPC win outright. For distances 5, 3 and 7
			// the pick goes 5 then 3, and 7 is skipped. With no live NPC the method returns null
			// with distance -1.
			if (d < fDistance || fDistance < 0)
			{
				fDistance = d;
				ret = npc;
			}
		}
		return ret;
	}

	bool IsTargetAlive()
	{
		return _attackTarget && _attackTarget.activeSelf && !_attackTarget.GetComponent<CharController>().IsDead();
	}

	protected virtual IEnumerator stateReady()
	{
		float fDistance;
		GameObject target;
		// The loop waits 0.5 s and retries while there is no target or the nearest one is beyond
		// _sightDistance.
		while (!(target = _FindAttackTarget(out fDistance)) || fDistance > _sightDistance)
			yield return new WaitForSeconds(0.5f);
		_attackTarget = target;
		ChangeState(AISTATE.MOVETOTARGET);
	}

	protected virtual IEnumerator stateMoveToTarget()
	{
		while (IsTargetAlive() && !isAttackableToTarget())
		{
			// The navmesh is enabled and resumed on every 0.1 s pass, and the destination is reset
			// each time, so a moving target is tracked.
			_controller.navMesh.enabled = true;
			_controller.navMesh.Resume();
			_controller.navMesh.speed = _controller.speed;
			_controller.navMesh.SetDestination(_attackTarget.transform.position);
			yield return new WaitForSeconds(0.1f);
		}
		ChangeState(IsTargetAlive() ? AISTATE.ATTACK : AISTATE.READY);
	}

	protected virtual IEnumerator stateAttack()
	{
		while (IsTargetAlive() && isAttackableToTarget())
		{
			transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
			// Each attack cycle runs to completion before reach and life are checked again.
			yield return StartCoroutine(_controller.AttackMode());
		}
		ChangeState(AISTATE.READY);
	}
}
