/*
 * Extends the shared NPC behaviour for a worker zombie with a dash attack and a thrown-spanner
 * attack. Awake builds a pool of ten inactive spanner objects. AttackMode2 plays the throw
 * animation, takes a free spanner from GetNextObject and activates it at _firePos. Dead and
 * RunDisappear share one sequence: blood effect, death animation, item drop and a dissolve fade,
 * ending with the object deactivated rather than destroyed. Only Dead records the kill.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// 일반 인간형 좀비
/// 원거리 스패너 던지기 공격은 2번째 공격패턴
public class WorkerController : NPCController
{
	GameObject[] _spannerObjects;
	protected int _spannerIndex;

	public GameObject _spanner;
	public GameObject _firePos;
	int _spannerCount = 10;

	#region COMPONENTS

	protected void Awake()
	{
		_nID = 152;
		base.Awake();

		if (_spanner)
		{
			/// Init Spanner Pool
			_spannerObjects = new GameObject[_spannerCount];

			// The pool is built only when a _spanner prefab is assigned, and every spanner is
			// given a 0.3 lifetime through its SpannerScript.
			float fLifeTime = 0.3f;
			for (int i = 0; i < _spannerCount; ++i)
			{
				_spannerObjects[i] = Instantiate(_spanner) as GameObject;

				SpannerScript pSpanner = _spannerObjects[i].GetComponent<SpannerScript>();
				pSpanner.SetLifeTime(fLifeTime);

				_spannerObjects[i].SetActive(false);
			}
		}
	}

	protected void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Searches round-robin from _spannerIndex for an inactive spanner, checking at most
	/// _spannerCount slots, and the index always moves one past the slot just checked. For example,
	/// with 10 slots, index 8, slot 8 active and slot 9 inactive, slot 9 is returned and the index
	/// wraps to 0.
	/// </summary>
	public GameObject GetNextObject()
	{
		if (_spannerCount < 1)
			return null;

		if (_spanner == null)
			return null;

		GameObject prefab = null;
		for (int i = 0; i < _spannerCount; ++i)
		{
			prefab = _spannerObjects[_spannerIndex];
			if (prefab.activeSelf == false)
			{
				_spannerIndex = (++_spannerIndex) % _spannerCount;
				break;
			}
			_spannerIndex = (++_spannerIndex) % _spannerCount;
		}

		// After a full loop with no free slot, prefab is the last active spanner checked, so this
		// test turns that case into null.
		if (prefab.activeSelf)
			return null;

		return prefab;
	}

	#endregion

	#region BASIC ACTION

	/// <summary>
	/// Sends the agent toward the target's position at speed 5 without turning. It also parents a
	/// pooled eff_worker effect one unit above the worker, so the effect follows it.
	/// </summary>
	protected override void AttackMode_Effect()
	{
		if (ai == null || ai.attackTarget == null)
			return;

		Vector3 vTargetPos = new Vector3(ai.attackTarget.transform.position.x, ai.attackTarget.transform.position.y, ai.attackTarget.transform.position.z);
		_navMesh.SetDestination(vTargetPos);
		_navMesh.speed = 5f;
		_navMesh.avoidancePriority = 49;
		_navMesh.angularSpeed = 0f;
		_navMesh.Resume();
		_animator.SetBool(_attackFlag, true);

		/// EFFECT
		GameObject trialEffect = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_worker");
		trialEffect.transform.parent = transform;
		trialEffect.transform.localPosition = new Vector3(0, 1, 0);
		trialEffect.transform.localRotation = Quaternion.identity;
	}

	public override IEnumerator AttackMode2()
	{
		// The agent is off during the throw, so the worker stays in place. The spanner is released
		// one second into THROW, and movement resumes 0.2 s later. If the pool has no free
		// spanner, the animation plays without a throw.
		_navMesh.enabled = false;

		_attack_pattern = 2;
		_animator.SetBool("THROW", true);

		yield return new WaitForSeconds(1f);

		GameObject spanner = GetNextObject();
		if (spanner != null) {
			spanner.transform.position = _firePos.transform.position;
			spanner.transform.rotation = transform.rotation;
			spanner.SetActive(true);
		}

		yield return new WaitForSeconds(0.2f);

		_animator.SetBool("THROW", false);
		_navMesh.enabled = true;

		yield break;
	}

	/// <summary>
	/// Follows the same sequence as Dead but without the kill counters or the AddKill report.
	/// </summary>
	public override IEnumerator RunDisappear()
	{
		GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
		GameObject effectClon = Instantiate(effect) as GameObject;
		effectClon.transform.localPosition = _transform.localPosition + new Vector3(0.0f, 0.1f, 0.0f);


		yield return null;

		if (_weaponObject)
		{
			_weaponObject.SetActive(false);
		}

		_animator.SetBool(_deadFlag, true);

		_navMesh.enabled = false;
		_controller.enabled = false;

		// First waits until the next animator state is tagged END, then until the current END
		// state has reached normalizedTime 1.
		while (true)
		{
			AnimatorStateInfo state = _animator.GetNextAnimatorStateInfo(0);
			if (state.IsTag("END"))
			{
				_animator.SetBool(_deadFlag, false);
				break;
			}
			yield return null;
		}

		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();

		while (true)
		{
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);

			// ItemDropp runs once, when the END animation finishes and before the fade starts.
			if (_info.IsTag("END") && _info.normalizedTime >= 1)
			{
				/// DROP
				ItemDropp();
				float fEffectTime = 0f;
				while (fEffectTime < 2.0f)
				{
					fEffectTime += Time.deltaTime;
					foreach (SkinnedMeshRenderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue", fEffectTime);
					}
					yield return null;

				}

				_animator.SetBool(_deadFlag, false);

				// _HideValue is reset to 0 before deactivation, so the materials are not left
				// faded if the object is enabled again.
				foreach (SkinnedMeshRenderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue", 0f);
				}

				gameObject.SetActive(false);

				break;
			}

			yield return null;
		}
	}

	public override IEnumerator Dead()
	{
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[47]++;   /// nManCountKill
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[11]++;    /// nAllCountKill

		// Event NPCs still update the play counters but are not reported to MainLogic.AddKill.
		if (_IsEventNPC == false)
		{
			/// ADD KILL DATA
			MonoSingleton<MainLogic>.instance.AddKill(gameObject, _score);
		}

		GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
		GameObject effectClon = Instantiate(effect) as GameObject;
		effectClon.transform.localPosition = _transform.localPosition + new Vector3(0.0f, 0.1f, 0.0f);

		yield return null;

		if (_weaponObject)
		{
			_weaponObject.SetActive(false);
		}

		_animator.SetBool(_deadFlag, true);

		_navMesh.enabled = false;
		_controller.enabled = false;

		while (true)
		{
			AnimatorStateInfo state = _animator.GetNextAnimatorStateInfo(0);
			if (state.IsTag("END"))
			{
				_animator.SetBool(_deadFlag, false);
				break;
			}
			yield return null;
		}

		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();

		while (true)
		{
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);

			if (_info.IsTag("END") && _info.normalizedTime >= 1)
			{
				/// DROP
				ItemDropp();
				float fEffectTime = 0f;
				while (fEffectTime < 2.0f)
				{
					fEffectTime += Time.deltaTime;
					foreach (SkinnedMeshRenderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue", fEffectTime);
					}
					yield return null;

				}

				_animator.SetBool(_deadFlag, false);

				foreach (SkinnedMeshRenderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue", 0f);
				}

				gameObject.SetActive(false);

				break;
			}

			yield return null;
		}
	}
	#endregion

	/// <summary>
	/// Holds HIT for a fixed 0.733 s regardless of fDelay, then clears _isHit.
	/// </summary>
	protected override IEnumerator Hit(float fDelay)
	{
		_animator.SetBool("HIT", true);

		yield return new WaitForSeconds(0.733f);

		_animator.SetBool("HIT", false);
		_isHit = false;
	}
}
