/*
 * Base state machine for AI characters. ChangeState only records the state and sets a pending
 * flag; the next Update stops the running coroutine and starts the one named for that state, so of
 * several calls in one frame only the last counts. Subclasses supply the state coroutines by name
 * and stateGlobal, which runs each frame while the AI is in progress and not dead.
 */
using UnityEngine;
using System.Collections;

// AI 공통: 상태 머신. 상태 루틴은 하위 클래스가 이름으로 선언한다 (stateReady, stateMoveToTarget, forciblyAttack ...)
public class AI_BASE : MonoBehaviour
{
	public enum AITYPE
	{
		ZOMBIE_ATK1,
		ZOMBIE_ATK2,
		ZOMBIE_ATK3,
		ZOMBIE_SUICIDEBOMB,
		SQARD_GUN,
		SQARD_SWORD,
	}

	public enum AISTATE
	{
		READY,
		STAY,
		DEAD,
		ATTACK,
		MOVEATTACK,
		MOVEFOLLOW,
		MOVE,
		STAYATTACK,
		PAUSE,
		MOVETOTARGET,
		RETURN,
		FORCIBLYATTACK,
		FORCIBLYMOVEATTACK,
		AVOID,
	}

	protected AITYPE _type;
	public CharController _controller;
	protected PCController _PcController;
	protected ZOMBIETYPE _zombieType = ZOMBIETYPE.NONE;

	protected GameObject _attackTarget;
	protected GameObject _attackTargetForce;

	public float _attackRange = 1.5f;
	public float _sightDistance = 15.0f;
	public float _moveForwardAtAttack = 0.0f;
	public float pauseTime = 0.0f;
	protected float _untouchCurTime = 0.0f;

	public bool _isAutoAttack = true;
	public bool _IsAttackFirst = true;
	protected bool _dontattackLock = false;
	protected bool _IsFarawayDie = false;

	public bool _IsAttackPress = false;
	public bool _IsLeader = false;
	public bool _IsProgress = false;

	protected Vector3 _vOffsetFollow = Vector3.zero;

	AISTATE _state = AISTATE.READY;
	bool _pending;		// ChangeState 는 다음 Update 에서 루틴을 바꾼다
	string _routine;	// 돌고 있는 상태 루틴

	public AISTATE state { get { return _state; } }
	public AITYPE type { get { return _type; } }
	public GameObject attackTarget { get { return _attackTarget; } }
	public PCController PcController { get { return _PcController; } set { _PcController = value; _IsLeader = value != null; } }	// 분대장의 AI 만 PCController 를 가진다
	public Vector3 vOffsetFollow { get { return _vOffsetFollow; } set { _vOffsetFollow = value; } }

	protected void Start()
	{
		if (_controller == null) _controller = GetComponentInChildren<CharController>();
		if (_PcController == null) _PcController = GetComponent<PCController>();
		StartAI();
	}

	public virtual void Update()
	{
		if (_untouchCurTime > 0.0f) _untouchCurTime -= Time.deltaTime;
		if (_IsProgress && !isDead()) stateGlobal();
		// This runs after stateGlobal, so a state change queued there takes effect in the same
		// frame.
		if (_pending) ChangeStateImmediate(_state);
	}

	public void ChangeState(AISTATE newState)
	{
		// A repeated DEAD is ignored so stateDead is not restarted; any other state is taken, even
		// while dead.
		if (newState == AISTATE.DEAD && isDead()) return;
		_state = newState;
		_pending = true;
	}

	public void ChangeStateImmediate(AISTATE newState)
	{
		// StopCoroutine with a string only stops coroutines started with that same string, which
		// is why the routine is also started by name.
		if (_routine != null) StopCoroutine(_routine);
		_state = newState;
		_pending = false;
		_routine = StateRoutine(newState);
		StartCoroutine(_routine);
	}

	static string StateRoutine(AISTATE s)
	{
		switch (s)
		{
		case AISTATE.FORCIBLYATTACK: return "forciblyAttack";
		case AISTATE.FORCIBLYMOVEATTACK: return "forciblyMoveAttack";
		case AISTATE.MOVEATTACK: return "stateMoveAttack";
		case AISTATE.MOVEFOLLOW: return "stateMoveFollow";
		case AISTATE.STAYATTACK: return "stateStayAttack";
		case AISTATE.MOVETOTARGET: return "stateMoveToTarget";
		// READY gives "stateReady", DEAD "stateDead" and PAUSE "statePause"; two-word states such
		// as MOVETOTARGET need the explicit cases above.
		default: return "state" + s.ToString().Substring(0, 1) + s.ToString().Substring(1).ToLower();
		}
	}

	public bool isDead() { return _state == AISTATE.DEAD; }
	public bool isUntouchable() { return _untouchCurTime > 0.0f; }
	public bool isDamageable() { return !isDead() && !isUntouchable(); }

	public virtual bool isAttackableToTarget()
	{
		if (_attackTarget == null) return false;
		Vector3 a = _attackTarget.transform.position, b = transform.position;
		// Range is measured on the x-z plane, so height is ignored: 1.2 apart in x and 0.9 in z
		// gives 1.5, still in range at the default.
		return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z)) <= _attackRange;
	}

	public void ChangeAttackTarget(GameObject target)
	{
		if (isDead() || target == null) return;
		_attackTarget = _attackTargetForce = target;
		// Leaders go to FORCIBLYATTACK and others to MOVETOTARGET; either one starts on the next
		// Update.
		ChangeState(_IsLeader ? AISTATE.FORCIBLYATTACK : AISTATE.MOVETOTARGET);
	}

	public void StopAttack(bool bStop) { _dontattackLock = bStop; }

	public void StartAI()
	{
		_IsProgress = true;
		ChangeState(AISTATE.READY);
	}

	public void StopAI()
	{
		_IsProgress = false;
		// With _pending cleared and all coroutines stopped, Update only counts down the
		// untouchable timer.
		_pending = false;
		StopAllCoroutines();
	}

	/// <summary>
	/// Leaves _IsProgress as it is, so even after StopAI the queued READY starts on the next
	/// Update.
	/// </summary>
	public void Reset()
	{
		_attackTarget = _attackTargetForce = null;
		_untouchCurTime = 0.0f;
		pauseTime = 0.0f;
		ChangeState(AISTATE.READY);
	}

	protected virtual void stateGlobal() { }

	// 랜덤 미션은 미션 타입의 npcAIType 을 따른다
	protected virtual void SetZombieType()
	{
		_zombieType = ZOMBIETYPE.NONE;
		// Outside random missions the type stays NONE; in one, a mission type id missing from the
		// table throws KeyNotFoundException.
		if (MonoSingleton<Zombie>.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_RANDOMMISSION)
			_zombieType = (ZOMBIETYPE)CSVLoader<MissionTypeTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionTypeID].npcAIType;
	}

	protected virtual GameObject _FindAttackTarget(out float fDistance)
	{
		fDistance = -1f;
		return null;
	}

	protected virtual IEnumerator statePause()
	{
		// Counts pauseTime down once per frame, then queues READY; a pauseTime of 0 or less goes
		// straight to READY.
		while (pauseTime > 0.0f)
		{
			pauseTime -= Time.deltaTime;
			yield return null;
		}
		ChangeState(AISTATE.READY);
	}

	protected virtual IEnumerator stateDead()
	{
		if (_controller != null) yield return StartCoroutine(_controller.Dead());
	}
}
