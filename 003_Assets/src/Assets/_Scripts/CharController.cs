/*
 * Holds the shared state of a game character: health, attack, defence, critical chance, speed,
 * timed buffs, a slow effect and hit feedback. Awake caches the Animator, CharacterController, the
 * first enabled AI_BASE and the child skinned meshes with their materials, and hashes the animator
 * parameter names used by SetAniFlag. Setting UID loads speed, defence, type and score from
 * CharTable, and the level setter reads the same row, so UID must be set first. Each Update
 * rebuilds the buff scales and drops an out-of-range slow, while Hit lowers health and either
 * flashes the hit material or moves the AI to its dead state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 버프 정보
public class CharBuffInfo : ScriptableObject
{
    /// <summary>
    /// Seconds left; Update subtracts Time.deltaTime each frame and removes the buff once this
    /// drops below zero.
    /// </summary>
    public float duration;           // 지속시간
    public E_BUFF_TYPE type;         // 버프 타입
    /// <summary>
    /// Multiplier folded into the matching scale in Update; 1.0 leaves the stat unchanged.
    /// </summary>
    public float buffValue;          // 버프 값

    /// <summary>
    /// Defaults describe a no-op buff: no type, a neutral multiplier and zero duration, so Update
    /// would drop it on its first frame.
    /// </summary>
    public CharBuffInfo()
    {
        duration = 0.0f;
        type = E_BUFF_TYPE.E_BUFF_NONE;
        buffValue = 1.0f;
    }
}

// 애니메이션 타입 정리
// AttackFar: 원거리 공격 (성 위에 있는 경우)
// Attack: 기본 공격
// Attack2: 돌진, 방패 공격에 사용
// Attack3: 창 공격에 사용


public class CharController : MonoBehaviour {
	
	public enum ANIFLAG {
        FORWARD = 0,
        BACK,
        ATTACK,
        RUN,
        DEAD,
        IDLE,
        ATTACK2,
        ATTACK3,
        NUM
    };
    
    /// <summary>
    /// Animator parameter hashes from Animator.StringToHash, filled in Awake; -1 marks a hash that
    /// was not resolved there.
    /// </summary>
    protected int _forwardFlag = -1;
    protected int _backFlag = -1;
    protected int _attackFlag = -1;
    protected int _attackFlag2 = -1;
    protected int _attackFlag3 = -1;
    protected int _runFlag = -1;
    protected int _deadFlag = -1;
    protected int _idleFlag = -1;

    protected int _level = 1;
    /// <summary>
    /// Current health; the level setter and SetHealth also set _maxHealth to the same value.
    /// </summary>
    protected float _healthValue = 100;
    protected float _maxHealth = 100;
    
    protected NavMeshAgent _navMesh;
    protected Animator _animator;
    protected CharacterController _controller;
    /// <summary>
    /// First enabled AI_BASE found in Awake; SetDead sets it back to null.
    /// </summary>
    protected AI_BASE _ai;

    /// <summary>
    /// IsGrounded tests the CollidedBelow bit of these flags.
    /// </summary>
    protected CollisionFlags _collisionFlags;

    protected int _score;
    protected int _nID;

    protected int _type;
	/// <summary>
	/// Guard so only one RunHitMaterial flash runs at a time; cleared when the flash ends or on
	/// death.
	/// </summary>
	protected bool _isHit;
	protected bool _IsHitAnimation;
    protected bool _isAttack;

    // 인게임 스탯
    protected int _attackValue;
    protected float _defenseValue;
    protected float _criticalValue;
    /// <summary>
    /// Base speed from CharTable; the speed property multiplies it by _fSpeedFactor.
    /// </summary>
    public float _speedValue;
    protected float _orgSpeed;
    /// <summary>
    /// When positive, IsBullet returns this id on a 10% roll.
    /// </summary>
    protected int _bulletUID;

    // 버프 관련
    protected float _attackScale = 1.0f;
    protected float _defenceScale = 1.0f;
    protected float _healthScale = 1.0f;
    protected List<CharBuffInfo> _buffList = new List<CharBuffInfo>();

    // 캐릭터 재질 변경에 사용할 변수들
    protected static Material _hitMaterial = null;
    protected Material _orgMaterial = null;
    /// <summary>
    /// Parallel to _hitMeshes: entry i is mesh i's original shared material, restored after a flash
    /// or on death.
    /// </summary>
    protected Material[] _orgMaterials = null;
    protected SkinnedMeshRenderer _hitMesh = null;
    protected SkinnedMeshRenderer[] _hitMeshes = null;
    protected Transform _transform;
    
	/// <summary>
	/// Time fed to the manual Animator.Update in LateUpdate when the animator is disabled.
	/// </summary>
	protected float _animatorPleyTime;

    protected bool _isCheckDist;

    // 마녀의 마나 슬로우 상태
    protected GameObject _slowOwner;
    /// <summary>
    /// Horizontal reach of the current slow; -1 while none is active.
    /// </summary>
    protected float _slowRange = -1.0f;
    /// <summary>
    /// Kept so ClearSlowCondition can divide exactly this factor back out of _fSpeedFactor.
    /// </summary>
    protected float _slowFactor = 1.0f;
	protected float _fSpeedFactor = 1.0f;

    public NavMeshAgent navMesh
    {
        get { return _navMesh; }
    }

    public Animator animator
    {
        get { return _animator; }
    }

    public CharacterController controller
    {
        get { return _controller; }
    }

    public AI_BASE ai
    {
        get { return _ai; }
    }

    /// <summary>
    /// True if any attack bool is set; ATTACK2 and ATTACK3 are only read when Awake resolved their
    /// hashes.
    /// </summary>
    public bool GetAttackAniFlag()
    {
        if(animator == null)
            return false;

        if (animator.GetBool(_attackFlag))      return true;
        if (_attackFlag2 != -1 && animator.GetBool(_attackFlag2)) return true;
        if (_attackFlag3 != -1 && animator.GetBool(_attackFlag3)) return true;

        return false;
    }

    /// <summary>
    /// ATTACK2 and ATTACK3 requests are ignored when their hash is unresolved.
    /// </summary>
    public void SetAniFlag(ANIFLAG type, bool value)
    {
        if (animator == null)
            return;

        int iID = -1;

        switch (type)
        {
            case ANIFLAG.FORWARD:   iID = _forwardFlag;     break;
            case ANIFLAG.BACK:      iID = _backFlag;        break;
            case ANIFLAG.ATTACK:    iID = _attackFlag;      break;
            case ANIFLAG.ATTACK2:
                if (_attackFlag2 == -1) return;
                iID = _attackFlag2;
                break;
            case ANIFLAG.ATTACK3:
                if (_attackFlag3 == -1) return;
                iID = _attackFlag3;
                break;
            case ANIFLAG.RUN:       iID = _runFlag;         break;
            case ANIFLAG.DEAD:      iID = _deadFlag;        break;
            case ANIFLAG.IDLE:      iID = _idleFlag;        break;
        }

        animator.SetBool(iID, value);
    }

	public bool isCheckDist
	{
		get { return _isCheckDist; }
        set { _isCheckDist = value;  }
	}

    public int type
    {
        get { return _type; }
        set { _type = value; }
    }

    /// <summary>
    /// Only one slow applies at a time: later calls are ignored until the owner clears it, and a
    /// zero factor is rejected because clearing divides by it. Example: factor 1 with slow 0.5
    /// becomes 0.5, and clearing divides back to 1.
    /// </summary>
    public void SetSlowCondition( GameObject owner, float fRange, float fSlowFactor )
    {
        if ( _slowOwner != null || fSlowFactor == 0.0f )    return;

        _slowOwner = owner;
        _slowRange = fRange;
        _slowFactor = fSlowFactor;
        _fSpeedFactor *= fSlowFactor;
    }

    public void ClearSlowCondition( GameObject owner )
    {
        // Only the object that applied the slow can remove it.
        if ( _slowOwner == null || owner != _slowOwner )    return;

        _fSpeedFactor /= _slowFactor;
        _slowOwner = null;
        _slowRange = -1.0f;
        _slowFactor = 1.0f;
    }

    protected void _CheckSpeedFactor()
    {
        if ( _slowOwner )
        {
            // Distance in the XZ plane, ignoring height. Example: owner at (0,0), character at
            // (3,4) gives 5, so a range of 4 clears the slow.
            float fDis = Vector2.Distance( new Vector2(_slowOwner.transform.position.x, _slowOwner.transform.position.z),
                                           new Vector2(transform.position.x, transform.position.z));
            if ( fDis > _slowRange )    ClearSlowCondition( _slowOwner );
        }
    }

    public float speedFactor
    {
        get { return _fSpeedFactor; }
        // Overwrites the whole product, including the share of any active slow.
        set { _fSpeedFactor = value;}
    }

	/// <summary>
	/// Buffs of one type stack multiplicatively; two 1.2 attack buffs give _attackScale 1.44 in
	/// Update.
	/// </summary>
	public void AddBuff( E_BUFF_TYPE type, float buffValue, float duration )
	{
		CharBuffInfo buffInfo = ScriptableObject.CreateInstance<CharBuffInfo>();
		buffInfo.type = type;
		buffInfo.buffValue = buffValue;
		buffInfo.duration = duration;
		
		_buffList.Add(buffInfo);
	}

    // 레벨
    public int level
    {
        get { return _level; }
        // For levels above 1 it reloads base health from CharTable row _nID and adds 10% per level
        // past the first, truncated; then it adds HPL percent from the NpcStatDesignTable row for
        // slot 0's level and copies the result to max health. Example: base 200 at level 3 gives
        // 240, and HPL 50 raises it to 360. At level 1 the base is not reloaded, so the bonus
        // applies to current health.
        set
        {
            _level = value;


            // 레벨당 체력 10%증가
            if ( _level > 1 )
            {
				_healthValue = CSVLoader<CharTable>.instance.GetData()[_nID].health;
                _healthValue += (int)(_healthValue * (_level-1) * 0.1f);
            }

			//주인공 레벨에 따른 인간체력 증가
			int playerLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._level;
			_healthValue += (int)(_healthValue *  (CSVLoader<NpcStatDesignTable>.instance.GetData()[playerLevel].HPL * 0.01f));


			_maxHealth = _healthValue;
        }
    }

    public int UID
    {
        get { return _nID; }
        set 
        { 
            _nID = value;
            // Zero or negative ids are stored without loading any table data.
            if ( _nID > 0 )
            {
                _speedValue = CSVLoader<CharTable>.instance.GetData()[_nID].speed;
                _orgSpeed = _speedValue;

                _defenseValue = CSVLoader<CharTable>.instance.GetData()[_nID].defense;
                _type = CSVLoader<CharTable>.instance.GetData()[_nID].type;
                _score = CSVLoader<CharTable>.instance.GetData()[_nID].score;

              	_isCheckDist = true;
            }
        }
    }

	/// <summary>
	/// Same restore as the end of RunHitMaterial; needs the arrays Awake fills.
	/// </summary>
	public void initMaterial()
	{
		// 다시 원래 재질B로 변경
		for (int i = 0; i < _hitMeshes.Length; i++)
		{
			_hitMeshes[i].sharedMaterial = _orgMaterials[i];
		}
	}

    protected virtual void init()
	{
	}
	
	// Use this for initialization
	protected void Awake()
	{
        _animator = GetComponent<Animator>();
        _controller = GetComponent<CharacterController>();

		_ai = null;
        // Disabled AI components are skipped; if none is enabled _ai stays null.
        AI_BASE[] components = GetComponents<AI_BASE>();
        for (int i = 0; i < components.Length; i++)
        {
            if (components[i].enabled == true)
            {
                _ai = components[i];
                break;
            }
        }

		_transform = transform;

        // 재질 변경을 위한 코드
        if (_hitMaterial == null)
        {
            _hitMaterial = Resources.Load("Material/Posmat") as Material;
        }
        // 캐릭터 전신 재질 저장
        SkinnedMeshRenderer[] hitMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        // Without any skinned mesh, _orgMaterials stays null and the copy loop below does not run.
        if (hitMeshes.Length > 0)
        {
            _hitMesh = hitMeshes[0];
            _orgMaterial = _hitMesh.sharedMaterial;
            _orgMaterials = new Material[hitMeshes.Length];
        }

        for (int i = 0; i < hitMeshes.Length; i++)
        {
            _orgMaterials[i] = hitMeshes[i].sharedMaterial;
        }

        _hitMeshes = hitMeshes;


		if (_animator)
		{
		    _attackFlag = Animator.StringToHash("ATTACK");
		    _attackFlag2 = _attackFlag3 = -1;

		    // Only SQARD_SWORD characters get the extra attack parameters.
		    if (_ai && _ai.type == AI_BASE.AITYPE.SQARD_SWORD)
		    {
		        _attackFlag2 = Animator.StringToHash("ATTACK2");
		        _attackFlag3 = Animator.StringToHash("ATTACK3");
		    }

		    _deadFlag = Animator.StringToHash("DEAD");
		    _idleFlag = Animator.StringToHash("IDLE");
		}
        
        // Repeats the UID setter's table load for an id assigned before Awake, but leaves
        // _isCheckDist unchanged.
        if ( _nID > 0 )
        {
            _speedValue = CSVLoader<CharTable>.instance.GetData()[_nID].speed;
            _orgSpeed = _speedValue;

            _defenseValue = CSVLoader<CharTable>.instance.GetData()[_nID].defense;
            _type = CSVLoader<CharTable>.instance.GetData()[_nID].type;
            _score = CSVLoader<CharTable>.instance.GetData()[_nID].score;
        }
	}

    public void Start()
    {
    }

    public int bulletUID 
	{
		get {return _bulletUID; }
		set { _bulletUID = value; }
	}

    /// <summary>
    /// Sets current and max together, so the character starts at full health.
    /// </summary>
    public void SetHealth(int health)
    {
        _healthValue = health;
        _maxHealth = health;
    }

	public void SetDead ()
	{
		_ai = null;
	}

    public void SetEnergy(float fEnergy)
    {
        _healthValue = fEnergy;
    }

    public float GetEnergy()
    {
        return _healthValue;
    }

    public virtual float GetMaxEnergy()
    {
        return _maxHealth;
    }

    public virtual int GetAttck()
    {
        return _attackValue;
    }

    public void SetAttck( int nValue )
    {
        UnityEngine.Debug.Log(
            "!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ATTACK + 1 !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        _attackValue = nValue;   
    }

    public virtual float GetDefense()
    {
        return _defenseValue;
    }

    public void SetDefense( float fValue )
    {
        UnityEngine.Debug.Log(
            "DEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCEDEFFENCE");
        _defenseValue = fValue;
    }

	public int IsBullet()
	{
		if(_bulletUID > 0)
		{
			// Random.Range(0, 100) returns 0 to 99, so values 0 to 9 give a 10% chance.
			if(UnityEngine.Random.Range(0, 100) < 10)
				return _bulletUID;
		}

		return 0;
	}

    public bool IsCritical()
    {
		// _criticalValue acts as a percent chance: 25 succeeds on rolls 0 to 24; 100 or more
		// always succeeds, 0 or less never does.
		if (UnityEngine.Random.Range (0, 100) < _criticalValue)
			return true;
		return false;
     }

    public virtual float GetCritical()
    {
        return _criticalValue;
    }

    public void SetCritical(float fValue)
    {
        _criticalValue = fValue;
    }

    public float speed
    {
        // The setter writes only the base speed; the getter returns base times the current factor.
        get { return _speedValue * _fSpeedFactor; }
        set { _speedValue = value; }
    }

	/// <summary>
	/// Iterates a copy of the list so expired buffs can be removed inside the loop; move buffs are
	/// counted down but change no scale.
	/// </summary>
	public virtual void Update () {
        _attackScale = 1.0f;
        _defenceScale = 1.0f;
        _healthScale = 1.0f;

        _CheckSpeedFactor();

		// 버프 수치를 갱신해준다
		foreach(CharBuffInfo buffInfo in _buffList.ToArray())
		{
			buffInfo.duration -= Time.deltaTime;
			if(buffInfo.duration < 0.0f)
			{
				_buffList.Remove(buffInfo);
			}
			else
			{
				// 버프값을 적용
				switch(buffInfo.type)
				{
				case E_BUFF_TYPE.E_BUFF_ATTACK:
					_attackScale *= buffInfo.buffValue;
					break;
				case E_BUFF_TYPE.E_BUFF_DEFENCE:
					_defenceScale *= buffInfo.buffValue;
					break;
				case E_BUFF_TYPE.E_BUFF_HEALTH:
					_healthScale *= buffInfo.buffValue;
					break;
				case E_BUFF_TYPE.E_BUFF_MOVE:
					break;
				}
			}
		}
	}

	protected virtual void LateUpdate ()
	{
		// A disabled animator is not updated by Unity, so it is advanced here by the frame's
		// delta.
		if( _animator && _animator.enabled == false )
		{
			_animatorPleyTime += Time.deltaTime;
			_animator.Update(_animatorPleyTime);
			_animatorPleyTime = 0.0f;
		}
	}

	protected bool IsGrounded() {
		return (_collisionFlags & CollisionFlags.CollidedBelow) != 0;
	}

	
	// NPC가 죽었는지 체크
	public virtual bool IsDead()
	{
	    // Without an AI the character is reported alive; otherwise the AI decides.
	    if (ai == null)
	    {
	        return false;
	    }

        return ai.isDead();
	}

	/// <summary>
	/// Returns true when positive damage was applied. A critical multiplies power by 1.7, so 100
	/// becomes 170. Health only counts as lost below zero; exactly zero takes the non-lethal path.
	/// </summary>
	public virtual bool Hit(float fPower, float fDelay, bool bCritical)
	{
		if(IsDead())
		{
			return false;
		}

		float fHitPower = fPower;
		
		if ( bCritical )
        {
			fHitPower *= 1.7f;
        }

		if(fHitPower > 0)
		{
			_healthValue -= fHitPower;
		
			if(_healthValue < 0)
			{
                // A leader's death hands leadership on through MainLogic before the AI changes
                // state.
                SubPCController component = base.gameObject.GetComponent<SubPCController>();
                if (component != null && base.gameObject.GetComponent<SubPCController>().IsLeader)
                {
                    MonoSingleton<MainLogic>.instance.ChangeLeader();
                }
				_isHit = false;
				// Stops any running flash so the restore loop below is the last material change.
				StopAllCoroutines();                
				for (int i = 0; i < _hitMeshes.Length; i++)
				{
					_hitMeshes[i].sharedMaterial = _orgMaterials[i];
				}
                if (ai != null)
                {
                    ai.ChangeState(AI_BASE.AISTATE.DEAD);
                }
			}
			else
			{	
				// Unity cannot start coroutines on an inactive object, and _isHit keeps flashes
				// from overlapping.
				if(base.gameObject.activeSelf && false == _isHit)
				{
					_isHit = true;
					StartCoroutine(RunHitMaterial());
				}
			}

			return true;
		}
		
		return false;
	}

	public virtual IEnumerator Dead()
	{
        // Waits a frame after setting DEAD so the animator can transition, then polls until a
        // state tagged END has played through once and deactivates the object.
        _animator.SetBool(_deadFlag, true);
        yield return null;

        while (true)
		{
            AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);

            if ( info.IsTag("END") && info.normalizedTime >= 1.0f)
            {
				gameObject.SetActive(false);
                break;
            }

			yield return null;
        }
	}

    /// <summary>
    /// Swaps every mesh to the shared hit material for 0.04 seconds, then restores the originals
    /// and clears _isHit so the next hit can flash.
    /// </summary>
    protected virtual IEnumerator RunHitMaterial()
    {
		// 메테리얼을 HIT 용으로 변경
		for (int i = 0; i < _hitMeshes.Length; i++)
		{
			_hitMeshes[i].sharedMaterial = _hitMaterial;
		}

		// 0.04초만큼 기다려줌
		yield return new WaitForSeconds(0.04f);

		// 다시 원래 재질B로 변경
        for (int i = 0; i < _hitMeshes.Length; i++ )
        {
            _hitMeshes[i].sharedMaterial = _orgMaterials[i];
        }

		_isHit = false;
	}

    /// <summary>
    /// Holds the HIT bool for 0.66 seconds, then clears it and _isHit.
    /// </summary>
    protected virtual IEnumerator Hit(float fDelay)
    {
        if (_animator)
        {
            _animator.SetBool("HIT", true);
        }

        yield return new WaitForSeconds(0.66f);

        if (_animator)
        {
            _animator.SetBool("HIT", false);
        }

        _isHit = false;
    }

    /// <summary>
    /// Same timing as Hit(float) but clears _IsHitAnimation instead.
    /// </summary>
    protected virtual IEnumerator RunHitAnimation()
    {
        if (_animator)
        {
            _animator.SetBool("HIT", true);
        }

        yield return new WaitForSeconds(0.66f);

        if (_animator)
        {
            _animator.SetBool("HIT", false);
        }

        _IsHitAnimation = false;
    }

    private void WaitForSkinThreads()
    { 
    }

    // 원거리에서 공격
    public virtual IEnumerator AttackModeFar()
    {
        yield break;
    }

    public virtual IEnumerator AttackMode()
    {
        yield break;
    }

    public virtual IEnumerator AttackMode2()
    {
        yield break;
    }

    public virtual IEnumerator AttackMode3()
    {
        yield break;
    }
}
