/*
 * Drives a summoned dog that hunts the nearest living NPC-tagged object on the nav mesh. Awake
 * sets fixed stats and walkable layers. OnEnable resets health and flags and starts Spawn, which
 * snaps the dog onto the nav mesh, faces it toward its target and fades it in. Update feeds the
 * agent's speed to the animator and counts down _LifeTime, after which the AI_SOMMON_SWORD
 * component is switched to DEAD. Dead records the kill, plays blood and dissolve effects and
 * destroys the object.
 */
using System.Collections;
using UnityEngine;

public class HunterDogController : CharController
{
	Transform _Target;
	float _targetAngle;

	/// <summary>
	/// Holds the animator hash of SPEED once Awake has run, and -1 before that.
	/// </summary>
	int _speedFlag = -1;
	/// <summary>
	/// When this is true, OnEnable does not start the Spawn coroutine.
	/// </summary>
	bool _retuenPos;

	#region Skill
	public float _attackRange = 2;
	#endregion

	#region COMPONENTS

	public float _perAtt;
	public float _LifeTime;
	public float _perAttack;

	protected void Awake()
	{
		base.Awake();

		_navMesh = GetComponent<NavMeshAgent>();

		if (_navMesh == null)
		{
			_navMesh = gameObject.AddComponent<NavMeshAgent>() as NavMeshAgent;

		}

		// The agent may walk only on the Default and NPC_WALK layers: each layer index is shifted
		// into its own bit and the two bits are ORed into one mask.
		_navMesh.walkableMask = 1 << NavMesh.GetNavMeshLayerFromName("Default") | 1 << NavMesh.GetNavMeshLayerFromName("NPC_WALK");

		_speedFlag = Animator.StringToHash("SPEED");

		// These are fixed stats for this summon, and _orgSpeed records the starting speed of 7.
		_speedValue = 7f;
		_orgSpeed = _speedValue;
		_attackValue = 4;
		_healthValue = 250;
		_maxHealth = 250;
		_defenseValue = 0;

		_type = 0;
		_score = 0;

		_isCheckDist = true;
	}
	protected void Start()
	{
		base.Start();
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
	}

	void OnDestroy()
	{
	}

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	public override void Update()
	{
		base.Update();

		if (_animator && _navMesh)
		{
			// SPEED receives the squared agent velocity, so moving at 3 units per second reads as
			// 9.
			_animator.SetFloat("SPEED", _navMesh.velocity.sqrMagnitude);
		}

		if (_targetAngle > 0)
		{
			_animator.SetFloat("SPEED", _targetAngle);
		}

		// Once _LifeTime reaches zero or less, ChangeState(DEAD) is called on every frame until
		// the object goes away.
		_LifeTime -= Time.deltaTime;

		if (_LifeTime <= 0)
		{
			this.gameObject.GetComponent<AI_SOMMON_SWORD>().ChangeState(AI_BASE.AISTATE.DEAD);
		}

	}

	void OnDisable()
	{
		// Ends any coroutine running on this component, such as the Spawn started by OnEnable.
		StopAllCoroutines();
	}

	void OnEnable()
	{
		// The agent stays off here, and Spawn turns it back on after placing the dog on the nav
		// mesh.
		_navMesh.enabled = false;
		_controller.enabled = true;

		if (_hitMesh != null)
		{
			_hitMesh.sharedMaterial = _orgMaterial;
		}

		_healthValue = _maxHealth;

		_isHit = false;
		_isAttack = false;

		// Steps the animator once by one frame's time, so that it is evaluated straight after
		// enabling.
		_animatorPleyTime = 0.0f;
		if (_animator)
		{
			_animatorPleyTime += Time.deltaTime;
			_animator.Update(Time.deltaTime);
		}

		if (_retuenPos == false)
			StartCoroutine("Spawn");
	}

	#endregion

	#region BASIC ACTION
	IEnumerator Attack()
	{
		// Hits only targets within 1.5 units, with a fixed power of 1, and clears _isAttack
		// whether or not it hit.
		if (_Target && Vector3.Distance(_Target.position, _transform.position) < 1.5f)
		{

			CharController pThing = _Target.gameObject.GetComponent<CharController>();
			pThing.Hit(1.0f, 0f, false);
		}

		_isAttack = false;
		yield return null;
	}

	protected void AttackTarget()
	{
	}

	protected void AttackDir(float minDist)
	{
	}

	protected void AttackRange()
	{
	}

	/// <summary>
	/// Scans every NPC-tagged object, skips dead ones, and keeps the nearest by ground-plane (x, z)
	/// distance, ignoring height. For example, NPCs at (3,0,4) and (1,9,1) seen from the origin
	/// give 5 and about 1.41, so the second is chosen. With no living NPC, target stays null and
	/// float.MaxValue is returned.
	/// </summary>
	protected float GetTarget(out UnityEngine.Transform target)
	{
		target = null;
		float fMinDist = float.MaxValue;
		float fDist;

		GameObject[] npc = GameObject.FindGameObjectsWithTag("NPC");

		foreach (GameObject obj in npc)
		{
			if (obj.GetComponent<CharController>().IsDead())
				continue;

			fDist = Vector2.Distance(new Vector2(obj.transform.position.x, obj.transform.position.z), new Vector2(_transform.position.x, _transform.position.z));
			if (fDist < fMinDist)
			{
				fMinDist = fDist;
				target = obj.transform;
			}
		}

		return fMinDist;
	}


	public override IEnumerator AttackModeFar()
	{
		yield break;
	}

	/// <summary>
	/// 공격 애니메이션 켜기
	/// 에이전트와 공격 타입에 따라 대쉬 워프 
	/// 몬스터 공격 이펙트 출력을 위해 가상 함수 사용
	/// </summary>

	/// 몬스터 공격 이펙트 출력
	protected virtual void AttackMode_Effect()
	{

	}

	public override IEnumerator AttackMode()
	{
		_navMesh.enabled = false;
		_navMesh.enabled = true;

		_animator.SetBool(_attackFlag, true);


		/// ON UPPER_BODY ATTACK ANI
		if (ai)
		{
			// With a positive _moveForwardAtAttack, the dog lunges that many units along its
			// facing at 1.5 times its speed. Otherwise the agent stops where it is.
			if (ai._moveForwardAtAttack > 0)
			{
				_navMesh.SetDestination(transform.position + transform.forward * ai._moveForwardAtAttack);
				_navMesh.speed = speed * 1.5f;
			}
			else
			{
				_navMesh.Stop();
			}
		}

		AttackMode_Effect();

		/// WE NEED TO CHECK ANIMATION END	
		bool bHit = false;
		// Polls every 0.1 s. The loop ends when an ATTACK-tagged state reaches normalizedTime 1,
		// or when the animator leaves ATTACK after having been in it. If no ATTACK state is ever
		// entered, it keeps waiting.
		while (true)
		{
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);

			if (_info.IsTag("ATTACK"))
			{
				bHit = true;
				if (_info.normalizedTime >= 1)
					break;
			}
			else
			{
				if (bHit)
					break;
			}

			yield return new WaitForSeconds(.1f);
		}

		_animator.SetBool(_attackFlag, false);

		yield break;
	}

	protected virtual bool IsAttackAngle()
	{
		return true;
	}

	/// <summary>
	/// Hides every mesh and the controller for one frame. It then moves the dog to the nearest nav
	/// mesh point within 5 units and turns it toward the nearest living NPC. Finally it shows the
	/// dog again and runs _HideValue down from 2 to 1 over about one second before resetting it to
	/// 0.
	/// </summary>
	protected virtual IEnumerator Spawn()
	{
		/// RE_ALLANGE
		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mesh in meshes)
        {
            mesh.enabled = false;
        }

        SkinnedMeshRenderer[] skinmeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer skinmesh in skinmeshes)
        {
            skinmesh.enabled = false;
        }

        if (_controller != null)
		{
			_controller.enabled = false;
		}

		yield return null;

		// Meshes are only re-enabled inside this branch, so without both an agent and a controller
		// the dog stays hidden.
		if (_navMesh && _controller)
		{
			_navMesh.enabled = false;

			NavMeshHit nearesthit;
			if (NavMesh.SamplePosition(transform.position, out nearesthit, 5, NavMesh.AllAreas))
			{
				transform.position = nearesthit.position;
			}

			GetTarget(out _Target);
			if (_Target != null)
			{
				// With no target, the current rotation is kept.
				transform.rotation = Quaternion.LookRotation((_Target.position - transform.position).normalized);
			}

			yield return null;

            Vector3 kStartPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);

            foreach (MeshRenderer mesh in meshes)
            {
                mesh.enabled = true;
            }

            foreach (SkinnedMeshRenderer skinmesh in skinmeshes)
            {
                skinmesh.enabled = true;
            }
            _navMesh.enabled = true;

			_navMesh.angularSpeed = 240.0f;
			_navMesh.speed = speed;
			_animator.SetBool(_idleFlag, false);
			float fEffectTime = 2.0f;
             
            while (fEffectTime > 1.0f)
            {

				fEffectTime -= Time.deltaTime;
                foreach (SkinnedMeshRenderer skinmesh in skinmeshes)
                {
                    skinmesh.material.SetFloat("_HideValue", fEffectTime);
                }
                  yield return null;
            }

            foreach (SkinnedMeshRenderer skinmesh in skinmeshes)
            {
                skinmesh.material.SetFloat("_HideValue", 0f);
            }

            if (_controller != null)
			{
				_controller.enabled = true;
			}
		}

		yield return null;
	}

	/// 좀비 죽음
	/// 몬스터 마다 다름
	/// 각 몬스터 死 액션은 이 함수를 오버라이드 하여 구현
	public override IEnumerator Dead()
	{
        // Counts the kill in the user's play data, spawns a blood effect, waits a frame, then
        // starts the death animation and turns off movement.
        MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[44]++;   /// nDogCountKill
        MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[11]++;    /// nAllCountKill

        GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
        GameObject effectClon = Instantiate(effect) as GameObject;
        effectClon.transform.localPosition = _transform.localPosition + new Vector3(0.0f, 0.1f, 0.0f);

        yield return null;

        _animator.SetBool(_deadFlag, true);

        _navMesh.enabled = false;
        _controller.enabled = false;

        // The first wait lasts until the animator's next state is tagged END. The second waits
        // until the current END state has finished, after which _HideValue rises from 0 to about 2
        // over two seconds, is reset to 0, and the object is destroyed.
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

				/// REMOVE 
				Destroy(gameObject);
                break;
            }

            yield return null;
        }
	}
	#endregion
	public override int GetAttck()
	{
		// Attack grows by 10% of its base per level, truncated. For example, base 4 at level 3
		// gives 4 + (int)(4 * 0.1 * 3) = 4 + 1 = 5.
		return _attackValue + (int)(_attackValue * 0.1f * (_level));
	}

	/// Attack_Target     범위 DETECT
	public virtual void eventHit(int n){
		// Damage is a percentage of the target's max energy, not of this dog's attack: with
		// _perAttack 20 and max energy 500, the hit is 100. It applies only when the AI reports
		// the target as attackable and the target's own AI reports it as damageable.
		if(ai && ai.isAttackableToTarget()){
			CharController objectScript = ai.attackTarget.GetComponent<CharController>();
			if(objectScript && objectScript.ai && objectScript.ai.isDamageable())
			{
				float fDamage = objectScript.GetMaxEnergy() * _perAttack * 0.01f;
				objectScript.Hit(fDamage, 0f, this.IsCritical());
			}
		}
	}

	/// Attack_Start
	public virtual void eventStart(int n){
	}
}
