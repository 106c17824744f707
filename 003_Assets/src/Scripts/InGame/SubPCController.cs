/*
 * Drives a squad member that follows the leader character: it picks run or walk animation from
 * NavMeshAgent speed, and its coroutines move it toward the leader, choose attack targets, and
 * play death and revival. The _player setter caches the leader's PCController, which
 * RunTargetPosition reads every frame for the leader's attack state and aim, so the leader must be
 * assigned before that coroutine starts. RunTargetPosition loops forever, and each frame it either
 * holds still for a skill, sprints back after straying more than 4 units, keeps its starting
 * distance from the leader, or turns toward an NPC and attacks. Revival stops all coroutines,
 * which cancels a pending death deactivation, before starting the revival sequence.
 */
using UnityEngine;
using System.Collections;


public class SubPCController : PlayerController
{
    /// <summary>
    /// Optional destination; when set, RunTargetPosition heads here instead of to the leader and
    /// measures its initial spacing from it.
    /// </summary>
    public Transform _target;			//AI 목표
    GameObject _leaderPlayer;			//리더pc
    bool _isRunningAI = false;			//AI작동 상태
    private bool _movement;
    PCController _pcController;

    private bool _autoTarget = false;
    private bool _retreat = false;
    private Vector3 _retreatPos;
    private Vector3 _idleDir;
    public bool _bIsNPC = false;		//NPC 태그를 달고 있다면 오토 타킹.
    public bool _isLeader;	//리더 여부

    private bool _isMoveTarget = true;	//타겟 최종 이동 점

    //선장
    public GameObject _player
    {
        get { return _leaderPlayer; }
        // Caches the leader's PCController together with the leader object, and clears it when the
        // leader is set to null.
        set
        {
            _leaderPlayer = value;
            if (_leaderPlayer != null)
            {
                _pcController = _leaderPlayer.GetComponent<PCController>();
            }
            else
            {
                _pcController = null;
            }
        }
    }

    /// <summary>
    /// Written by SquadInfo when the leader changes; only one slot is expected to hold true at a
    /// time.
    /// </summary>
    public bool IsLeader { get { return _isLeader; } set { _isLeader = value; } }

    //타겟 최종이동점
    public bool isMoveTarget
    {
        get { return _isMoveTarget; }
        set { _isMoveTarget = value; }
    }


    /// <summary>
    /// Returns the leader object, not _target.
    /// </summary>
    public override GameObject GetTarget()
    {
        return _player;
    }

    public override void StopAI()
    {
    }

    public override void StartAI()
    {
    }

    // Update is called once per frame
    public override void Update()
    {

        base.Update();

        // Dead members return before the movement checks, so their animation flags are left to the
        // death sequence.
        if (IsDead() == true)
        {
            StopAI();
            return;
        }

        // sqrMagnitude above 3 means a speed above √3 ≈ 1.73 units/s, which runs; above 0.1 (about
        // 0.32) it walks, and below that it idles. For example, 1.5 units/s gives 2.25, so it
        // walks.
        if (_navMesh.velocity.sqrMagnitude > 3.0f)
        {
            _animator.SetBool(_runFlag, true);
            _animator.SetBool(_forwardFlag, false);

            _movement = true;
        }
        else if (_navMesh.velocity.sqrMagnitude > 0.1f)
        {
            _animator.SetBool(_runFlag, false);
            _animator.SetBool(_forwardFlag, true);
            _movement = true;
        }
        else
        {
            _animator.SetBool(_runFlag, false);
            _animator.SetBool(_forwardFlag, false);
            _movement = false;
        }
        // Without a path the walk flag is cleared even if the velocity is still above the
        // threshold; the run flag is left as set above.
        if (_navMesh.hasPath == false)
        {
            _animator.SetBool(_forwardFlag, false);

        }
    }


    /// <summary>
    /// Waits one frame for the agent, drops the character with the CharacterController until it is
    /// grounded, then re-targets the leader's position every frame until it is within 3 units, and
    /// then stops in place.
    /// </summary>
    IEnumerator RunTargetPlayer()
    {
        //navMesh 초기화 될때가지 기다림
        yield return null;

        //지면에 닿을 때까지 강제로 아래로 이동
        while (IsGrounded() != true)
        {
            // Moves by gravity times the frame time each frame, with no accumulated fall speed;
            // for example, -9.81 × 0.02 gives about 0.2 units down per frame.
            Vector3 movement = Physics.gravity * Time.deltaTime;
            _collisionFlags = _controller.Move(movement);
            yield return null;
        }
        //지면에 닿으면 경로를 따라 이동
        _navMesh.Resume();

        while (true)
        {
            //리더자 위치로 경로 재설정
            _navMesh.SetDestination(_player.transform.position);
            //이동 속도
            _navMesh.speed = 4.0f;
            //이동 가속도
            _navMesh.acceleration = 60f;
            //타겟과의 거리 계산
            //타겟에 도착하면 (타겟의 위치 - 딸려가는 캐릭터(버디)의 위치) < 3 -> 도달
            if (Vector3.Distance(_transform.position, _player.transform.position) < 3)
            {
                // Setting the destination to its own position with zero speed halts the agent
                // where it stands.
                _navMesh.SetDestination(_transform.position);//캐릭터 자신 위치
                _navMesh.speed = 0;
                _navMesh.Stop(false);
                break;
            }

            _navMesh.enabled = true;

            yield return null;
        }
        _movement = false;
    }

    /// <summary>
    /// Runs DeadProcess and starts the death animation as a separate coroutine, so Dead itself
    /// finishes at once.
    /// </summary>
    public override System.Collections.IEnumerator Dead()
    {
        DeadProcess();
        StartCoroutine(RunDeadAni());
        yield break;
    }

    /// <summary>
    /// The agent is disabled so it stops steering the body; after 3 s the object is deactivated,
    /// which also ends its coroutines.
    /// </summary>
    protected override System.Collections.IEnumerator RunDeadAni()
    {
        _animator.SetBool(_deadFlag, true);

        if (_navMesh)
            _navMesh.enabled = false;

        yield return new WaitForSeconds(3.0f);
        gameObject.SetActive(false);

        yield break;
    }

    IEnumerator RunRevival()
    {
        _animator.SetBool(_deadFlag, false);
        // Restores full health and sets isNoDamege for the 10-second wait further down.
        _healthValue = _maxHealth;

        isNoDamege = true;

        NavMeshAgent navMesh = GetComponent<NavMeshAgent>();
        if (navMesh)
        {
            navMesh.enabled = true;
            navMesh.Stop();
        }

        // temp_pos stays the zero vector when no object is tagged Player; the one-frame wait does
        // not repeat the search.
        Vector3 temp_pos = new Vector3();
        GameObject _pc = GameObject.FindGameObjectWithTag("Player");
        if (_pc)
        {
            temp_pos = _pc.transform.position;
        }
        else
        {
            yield return null;
        }
            
        GameObject effect = (GameObject)Resources.Load("Prefab/fx/eff_resurrection");
        GameObject effectClon = Instantiate(effect) as GameObject;
        effectClon.transform.localPosition = temp_pos;
        effectClon.transform.localScale = Vector3.one;

        //부활 사운드
        string temp_ClipName = "Sound/g_item_revive";
        MonoSingleton<SoundMGR>.instance.PlayEFM(temp_ClipName, Vector3.zero, 1.0f);

        //렌더들 처리
        SkinnedMeshRenderer[] skinMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer render in skinMeshes)
            render.enabled = false;

        MeshRenderer[] meshes = this.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer render in meshes)
            render.enabled = false;


        yield return new WaitForSeconds(1.3f);

        foreach (SkinnedMeshRenderer render in skinMeshes)
            render.enabled = true;

        foreach (MeshRenderer render in meshes)
            render.enabled = true;
        //게임오브젝트 활성화 처리


        this.gameObject.SetActive(true);
        gameObject.transform.position = temp_pos;
        gameObject.tag = "OPC";
        _IsStand = false;
        if (_ai)
        {
            _ai.Reset();
        }
        this.gameObject.GetComponent<AI_BASE>().StartAI();

        // After 10 s the invulnerability ends. The this != null test uses Unity's destroyed-object
        // comparison, so nothing runs on a destroyed component, and only non-leaders get
        // SetSquardStand(false).
        yield return new WaitForSeconds(10.0f);

        isNoDamege = false;
        if (this != null && !this.GetComponent<AI_BASE>()._IsLeader)
        {
            SetSquardStand(false);
        }

    }

    /// <summary>
    /// StopAllCoroutines cancels a pending RunDeadAni, which would otherwise deactivate the object
    /// after its 3-second wait, along with any movement coroutine, before the revival sequence
    /// starts.
    /// </summary>
    public override void Revival()
    {
        base.Revival();

        GameObject _pc = GameObject.FindGameObjectWithTag("Player");
        if (_pc)
        {
            this.transform.position = _pc.transform.position;
        }

        //버디 부활 연출
        StopAllCoroutines();
        StartCoroutine(RunRevival());
    }


    /// <summary>
    /// Runs every frame until stopped from outside; it reads the leader through both _player and
    /// the cached _pcController, so both must be set.
    /// </summary>
    IEnumerator RunTargetPosition()
    {
        //navMesh 초기화 될때가지 기다림
        yield return null;
        if (_navMesh)
        {
            _navMesh.Resume();
        }

        Vector3 kTargetPos = Vector3.zero;
        if (_target)
        {
            kTargetPos = _target.position;
        }

        bool bSkillUse = false;
        float fDist = 0.0f;
        // The spacing to keep from the leader, measured once: from _target if set, otherwise from
        // the member's own position at start.
        float fInitDist = Vector3.Distance(_transform.position, _player.transform.position);
        if (_target)
            fInitDist = Vector3.Distance(_target.position, _player.transform.position);

        bool bAttack = false;
        bool bFastReturn = false;

        while (true)
        {
            bAttack = false;
            bSkillUse = false;

            _autoTarget = MonoSingleton<Zombie>.instance.GetAutoMode();

            E_ATTACK_MODE eMode = E_ATTACK_MODE.E_ATTACK_MANUAL;
            if (isFeverMode == true)
            {
                eMode = E_ATTACK_MODE.E_ATTACK_MANUAL;
            }
            else if (_autoTarget == true || _bIsNPC == true || _isMoveTarget == false)
            {
                eMode = E_ATTACK_MODE.E_ATTACK_AUTO;
            }
            else
            {
                eMode = E_ATTACK_MODE.E_ATTACK_SEMIAUTO;
            }

            // The switch below receives AUTO when the Zombie singleton reports auto mode and
            // MANUAL otherwise.
            if (MonoSingleton<Zombie>.instance.GetAutoMode() == true)
            {
                eMode = E_ATTACK_MODE.E_ATTACK_AUTO;
            }
            else
            {
                eMode = E_ATTACK_MODE.E_ATTACK_MANUAL;
            }


            fDist = Vector3.Distance(_transform.position, _player.transform.position);
            // A skill counts as in use while its running time is positive; if that skill does not
            // allow movement, the agent is pinned and the attack animation held.
            if (_attackInfo._skill && _attackInfo._skill._runningTime > 0)
            {
                bSkillUse = true;
            }

            if (_attackInfo._skill && bSkillUse && !_attackInfo._skill._movement)
            {
                _navMesh.SetDestination(_transform.position);
                _navMesh.speed = 0;

                _animator.SetBool(_attackFlag, true);
            }
            else
            {
                // bAttack follows the leader's IsAttack each frame, so this member attacks only
                // while the leader does.
                if (_pcController.IsAttack() == true)
                    bAttack = true;

                // Fast return latches at more than 4 units from the leader and, since the flag
                // lives outside the loop, stays on until within 1 unit of the target or leader;
                // for example, at 4.5 it turns on and stays on while the distance falls back to 3.
                if (fDist > 4f)
                    bFastReturn = true;

                if (bFastReturn)
                {
                    _retreat = false;
                    _navMesh.SetDestination(_target ? _target.position : _player.transform.position);
                    _navMesh.acceleration = 600f;
                    _navMesh.angularSpeed = 600f;
                    _navMesh.speed = 6.75f;
                    _animator.SetBool(_attackFlag, false);
                    _animator.SetBool(_forwardFlag, false);
                    _animator.SetBool(_runFlag, true);

                    if (Vector3.Distance(_transform.position, _target ? _target.position : _player.transform.position) < 1f)
                        bFastReturn = false;
                }
                else
                {
                    if (bAttack == false)
                    {
                        _animator.SetBool(_attackFlag, false);

                        // Pushes the destination out along the leader-to-member line to the kept
                        // spacing: with the leader at the origin, the member at (2,0,0) and
                        // fInitDist 3, the destination is (3,0,0). When farther away, it heads to
                        // the target or the leader.
                        if (fDist < fInitDist)
                        {
                            Vector3 kNewTargetPos = ((_transform.position - _pcController.transform.position).normalized) * fInitDist + _pcController.transform.position;
                            _navMesh.SetDestination(kNewTargetPos);
                        }
                        else
                        {
                            _navMesh.SetDestination(_target ? _target.position : _player.transform.position);
                        }

                        _navMesh.acceleration = 13.6f;
                        _navMesh.angularSpeed = 600f;
                        _navMesh.speed = 5f;
                    }
                    else
                    {
                        switch (eMode)
                        {
                            //SUB CHAR 잔사
                            case E_ATTACK_MODE.E_ATTACK_MANUAL:
                                {
                                    // Copies the leader's aim directly instead of picking its own
                                    // target.
                                    _transform.rotation = Quaternion.LookRotation(_pcController.GetAttackDir());
                                    _animator.SetBool(_attackFlag, true);
                                }
                                break;
                            //SUB CHAR 잔사
                            case E_ATTACK_MODE.E_ATTACK_AUTO:
                                {
                                    // Picks the nearest living NPC within 1.5 times the main
                                    // weapon range, measured from this member; a range of 4 gives
                                    // a 6-unit cutoff.
                                    GameObject npc = null;
                                    if (_pcController.IsAttack() == true)
                                    {
                                        float fTargetDist = float.MaxValue;
                                        float fDistTemp = 0f;
                                        Vector3 kTargetDir;
                                        GameObject[] m_objNpc = GameObject.FindGameObjectsWithTag("NPC");
                                        foreach (GameObject o in m_objNpc)
                                        {
                                            if (o.GetComponent<CharController>().IsDead() == true)
                                            {
                                                continue;
                                            }

                                            Vector3 temp_dir = (o.transform.position - _pcController.transform.position).normalized;
                                            fDistTemp = Vector3.Distance(o.transform.position, _transform.position);
                                            
                                            if ( fDistTemp < (_attackInfo.GetMainWeapon().GetRange() * 1.5f) && (fDistTemp < fTargetDist) )
                                            {
                                                fTargetDist = fDistTemp;
                                                npc = o;
                                                kTargetDir = (o.transform.position - this.transform.position).normalized;
                                            }
                                        }
                                    }
                                    if (npc != null)
                                    {
                                        Vector3 kDir = _transform.forward;
                                        Vector3 kTagetDir = npc.transform.position - _transform.position;
                                        // Zeroing y keeps the facing rotation upright when the NPC
                                        // stands higher or lower.
                                        kTagetDir.y = 0;
                                        kDir = kTagetDir.normalized;

                                        _transform.rotation = Quaternion.LookRotation(kDir);
                                        _animator.SetBool(_attackFlag, true);
                                    }
                                    else
                                    {
                                        _animator.SetBool(_attackFlag, false);
                                    }
                                } break;

                            //SUB CHAR 잔사
                            case E_ATTACK_MODE.E_ATTACK_SEMIAUTO:
                                {
                                    // The first pass accepts only NPCs whose direction from the
                                    // leader has a dot product above 0.92 with the leader's attack
                                    // direction, roughly within 23°, with distance measured from
                                    // the leader. If none qualify, the second pass takes the
                                    // nearest one in range in any direction, and fTargetDist is
                                    // still float.MaxValue because the first pass found nothing.
                                    GameObject npc = null;
                                    float fTargetDist = float.MaxValue;
                                    float fDistTemp = 0f;
                                    Vector3 kTargetDir = Vector3.zero;

                                    GameObject[] m_objNpc = GameObject.FindGameObjectsWithTag("NPC");
                                    foreach (GameObject o in m_objNpc)
                                    {
                                        if (o.GetComponent<CharController>().IsDead() == true)
                                        {
                                            continue;
                                        }

                                        Vector3 temp_dir = (o.transform.position - _pcController.transform.position).normalized;
                                        if (Vector3.Dot(_pcController.GetAttackDir(), temp_dir) > 0.92f)
                                        {
                                            fDistTemp = Vector3.Distance(o.transform.position, _pcController.transform.position);
                                            if (fDistTemp < _attackInfo.GetMainWeapon().GetRange() * 1.5f && fDistTemp < fTargetDist)
                                            {
                                                fTargetDist = fDistTemp;
                                                npc = o;
                                                kTargetDir = (o.transform.position - this.transform.position).normalized;
                                            }
                                        }
                                    }

                                    fDistTemp = 0f;
                                    if (npc == null)
                                    {
                                        GameObject[] m_objNpc1 = GameObject.FindGameObjectsWithTag("NPC");
                                        foreach (GameObject npc1 in m_objNpc1)
                                        {
                                            if (npc1.GetComponent<CharController>().IsDead() == true)
                                            {
                                                continue;
                                            }

                                            fDistTemp = Vector3.Distance(npc1.transform.position, _pcController.transform.position);
                                            if (_attackInfo.GetMainWeapon().GetRange() * 1.5f > fDistTemp && fDistTemp < fTargetDist)
                                            {
                                                fTargetDist = fDistTemp;
                                                npc = npc1;
                                                kTargetDir = (npc1.transform.position - this.transform.position).normalized;
                                            }

                                        }
                                    }

                                    if (npc != null)
                                    {
                                        // Limits turning to 2π·deltaTime radians per frame, at
                                        // most one full turn per second; at 0.016 s per frame that
                                        // is about 0.1 rad.
                                        _moveDir = Vector3.RotateTowards(_transform.forward, kTargetDir, Mathf.PI * 2f * Time.deltaTime, 1000F);
                                        _moveDir = _moveDir.normalized;

                                        _transform.rotation = Quaternion.LookRotation(_moveDir);
                                    }
                                    else
                                    {
                                        _moveDir = _transform.forward;
                                    }

                                    if (npc != null)
                                    {
                                        _animator.SetBool(_attackFlag, true);
                                    }
                                    else
                                    {
                                        _animator.SetBool(_attackFlag, false);
                                    }
                                } break;
                        }

                        // The agent is stopped while attacking, so the member stands in place and
                        // only rotates.
                        _navMesh.Stop();
                        _navMesh.Stop();
                    }

                }
            }

            // The loop never breaks; it ends only through StopAllCoroutines or deactivation of the
            // object.
            yield return null;
        }
    }

}
