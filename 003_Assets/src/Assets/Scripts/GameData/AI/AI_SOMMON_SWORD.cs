using UnityEngine;
using System.Collections;

// 소환수(사냥개) 근접 AI: 가장 가까운 좀비를 찾아 달려가 문다
public class AI_SOMMON_SWORD : AI_BASE
{
	protected override GameObject _FindAttackTarget(out float fDistance)
	{
		GameObject ret = null;
		fDistance = -1f;
		foreach (GameObject npc in GameObject.FindGameObjectsWithTag("NPC"))
		{
			CharController cc = npc.GetComponent<CharController>();
			if (!npc.activeSelf || cc == null || cc.IsDead() || (cc.ai && !cc.ai.isDamageable()))
				continue;
			float d = Vector2.Distance(new Vector2(npc.transform.position.x, npc.transform.position.z), new Vector2(transform.position.x, transform.position.z));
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
		if (_attackTarget == null || !_attackTarget.activeSelf) return false;
		CharController cc = _attackTarget.GetComponent<CharController>();
		return cc != null && !cc.IsDead();
	}

	protected virtual IEnumerator stateReady()
	{
		float fDistance;
		while (true)
		{
			GameObject target = _FindAttackTarget(out fDistance);
			if (target && fDistance <= _sightDistance)
			{
				_attackTarget = target;
				ChangeState(AISTATE.MOVETOTARGET);
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	protected virtual IEnumerator stateMoveToTarget()
	{
		if (!_controller) yield break;
		while (true)
		{
			if (!IsTargetAlive())
			{
				ChangeState(AISTATE.READY);
				yield break;
			}
			if (isAttackableToTarget())
			{
				ChangeState(AISTATE.ATTACK);
				yield break;
			}
			_controller.navMesh.enabled = true;
			_controller.navMesh.Resume();
			_controller.navMesh.speed = _controller.speed;
			_controller.navMesh.SetDestination(_attackTarget.transform.position);
			yield return new WaitForSeconds(0.1f);
		}
	}

	protected virtual IEnumerator stateAttack()
	{
		if (!_controller) yield break;
		_controller.navMesh.Stop();
		while (IsTargetAlive() && isAttackableToTarget())
		{
			transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
			if (_isAutoAttack)
				yield return StartCoroutine(_controller.AttackMode());
			yield return null;
		}
		ChangeState(AISTATE.READY);
	}
}
