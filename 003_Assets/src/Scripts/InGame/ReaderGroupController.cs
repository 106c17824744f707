/*
 * Tracks which squad member leads, applies that leader's passive skill bonuses, and lets the
 * player switch leaders. Start gets the player objects from MainLogic, finds the one flagged
 * IsLeader, and SetSquad loads its bonus row, marks the slot in the UI, attaches the ring effect
 * and shows skill info. Each frame, Update reads the leader-change stick and the U/I/O/P keys
 * while a change is allowed, or counts down the 8-second lockout. Each ChangeLeader overload
 * clears the old IsLeader flag, swaps follow offsets between the old and new leader, stores the
 * new leader and its passive ID, then refreshes the bonuses, the UI mark and the effect.
 */
using UnityEngine;

public class SquadInfo : MonoBehaviour
{
    /// <summary>
    /// Current leader object; ShowLeaderInfo and ShowLeaderSkillInfo read its SubPCController UID.
    /// </summary>
    GameObject readerSquad = null;
    /// <summary>
    /// Squad slots from MainLogic.GetPlayers. The index is the slot number used by the keys, the
    /// stick regions and UserDataMgr.GetSlot, and every loop skips null entries as empty slots.
    /// </summary>
    GameObject[] _Squads = null;
    /// <summary>
    /// Passive ID of the leader's slot and the row index into ReaderSkillTable; -1 means no
    /// passive, which makes RenewalSquadInfo zero every bonus.
    /// </summary>
    int readerSkillID = -1;
    PlayerController readerContorller = null;
    bool _isReady = false;

    /// <summary>
    /// Index in _Squads of the current leader, -1 until SetSquad finds one; SetLeaderEffect parents
    /// the effect to this slot.
    /// </summary>
    int ReaderSlotNum = -1;
    bool _IsLeaderDie = false;

    //리더스킬 정보
    [SerializeField]
    private float _rorAttack = 0;
    [SerializeField]
    private float _rorDefence = 0;
    [SerializeField]
    private float _rorCritical = 0;
    [SerializeField]
    private float _rorItemrange = 0;
    [SerializeField]
    private float _rorSkillcool = 0;
    [SerializeField]
    private float _rorHp = 0;
    [SerializeField]
    private float _rorItemheal = 0;
    [SerializeField]
    private float _rorRegenHp = 0;


    //리더 교체 조이스틱
    LeaderChangeStickInput leaderChangePad;
    /// <summary>
    /// Created once in Start and reparented to each new leader rather than re-instantiated.
    /// </summary>
    GameObject leaderEffect;

    /// <summary>
    /// A stick direction counts only when one axis reaches at least 0.7 and the other stays within
    /// ±0.4, so diagonal pushes select nothing.
    /// </summary>
    float stickOffset_len = 0.7f;
    float stickOffset_ran = 0.4f;

    UILabel ChangeCoolTimeLabel = null;			//스킬변경 쿨타임 텍스트
    float ChangeCoolTime = 8.0f;				//스킬변경 쿨타임 초
    bool IsChangeble = true;					//스킬 교체 가능 여부

    public bool IsLeaderDie
    {
        get { return _IsLeaderDie; }
        set { _IsLeaderDie = value; }
    }

    /// <summary>
    /// The eight ror values hold the current leader's bonus row from ReaderSkillTable, or zero when
    /// the leader's slot has no passive; they are rewritten on every leader change.
    /// </summary>
    public float rorAttack
    {
        get { return _rorAttack; }
        set { _rorAttack = value; }
    }

    public float rorDefence 
    {
        get { return _rorDefence;  }
        set { _rorDefence = value; }
    }

    public float rorCritical
    {
        get { return _rorCritical; }
        set { _rorCritical = value; }
    }

    public float rorSkillcool
    {
        get { return _rorSkillcool; }
        set { _rorSkillcool = value; }
    }

    public float rorItemrange
    {
        get { return _rorItemrange; }
        set { _rorItemrange = value; }
    }

    public float rorHp
    {
        get { return _rorHp; }
        set { _rorHp = value; }
    }

    public float rorItemheal
    {
        get { return _rorItemheal; }
        set { _rorItemheal = value; }
    }


    public float rorRegenHp
    {
        get { return _rorRegenHp; }
        set { _rorRegenHp = value; }
    }

    /// <summary>
    /// The stick may not exist; leaderChangePad then stays null, and Update checks it before each
    /// use.
    /// </summary>
    void Awake()
    {
        //리더 교체 컨트롤러(조이스틱)
        GameObject controller = GameObject.Find("Leaderstick");
        if (controller)
        {
            //조이스틱 컴포넌트
            leaderChangePad = controller.GetComponent<LeaderChangeStickInput>();
        }
    }

    /// <summary>
    /// The effect must be instantiated before SetSquad, because SetSquad calls SetLeaderEffect,
    /// which activates and reparents it; the cooldown label from MissionResultUI on GameMain starts
    /// hidden.
    /// </summary>
    void Start()
    {
        //리더 주위 이펙트
        GameObject effRes = (GameObject)Resources.Load("Prefab/fx/eff_UI_leader");
        leaderEffect = Instantiate(effRes) as GameObject;
        leaderEffect.SetActive(false);

        _Squads = MonoSingleton<MainLogic>.instance.GetPlayers();
        SetSquad();

        //스킬변경 쿨감소 텍스트
        GameObject goGameMain = GameObject.Find("GameMain");
        UILabel label = goGameMain ? goGameMain.GetComponent<MissionResultUI>()._LeaderCool : null;
        if (label)
        {
            ChangeCoolTimeLabel = label;
            ChangeCoolTimeLabel.gameObject.SetActive(false);
        }
            
    }

    void Update()
    {
        if (leaderChangePad)
            leaderChangePad.enabled = true;

        float v = 0;
        float h = 0;

        if (leaderChangePad)
        {
            h = leaderChangePad._position.x;
            v = leaderChangePad._position.y;
        }
        
        //버튼 쿨타임이 아닐때
        if(IsChangeble)
        {
            if (ChangeCoolTimeLabel)
                ChangeCoolTimeLabel.gameObject.SetActive(false);
            // Runs every allowed frame; ChangeLeader(h, v) does nothing while the stick is outside
            // all four regions, including at rest (0, 0).
            ChangeLeader(h, v);

            //리더 교체 쿨타임 0 일때
            if (Input.GetKeyDown(KeyCode.U))
            {
                // U, I, O and P select slots 0 to 3 directly through ChangeLeader(int).
                ChangeLeader(0);
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                ChangeLeader(1);
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                ChangeLeader(2);
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                ChangeLeader(3);
            }
        }
        //버튼 쿨타임일때
        else
        {
            // During the lockout the stick is reset every frame, so stick input has no effect
            // until IsChangeble is true again.
            if (leaderChangePad)
                leaderChangePad.GetComponent<LeaderChangeStickInput>().ResetJoystick();
            if (ChangeCoolTimeLabel)
            {
                ChangeCoolTimeLabel.gameObject.SetActive(true);
                // Shows the whole seconds left plus one: 8.0 shows "9", 7.3 shows "8", and 0.4
                // shows "1", so "0" is never displayed.
                ChangeCoolTimeLabel.text = ((int)ChangeCoolTime + 1).ToString();
            }
            ChangeCoolTime -= Time.deltaTime;

            // Once the countdown reaches zero it is reset to 8 and changes are allowed from the
            // next frame.
            if (ChangeCoolTime <= 0)
            {
                ChangeCoolTime = 8.0f;
                IsChangeble = true;
            }
        }
    }

    /// <summary>
    /// The first non-empty slot flagged IsLeader becomes the leader. readerSkillID is set only when
    /// that slot has a passive and otherwise keeps its initial -1, and the bonus refresh must run
    /// before the mark, effect and info that follow.
    /// </summary>
    void SetSquad()
    {
        for (int i = 0; i < _Squads.Length; i++)
        {
            //슬롯이 비워있다면 continue
            if (_Squads[i] == null)
            {
                continue;
            }

            if (_Squads[i].GetComponent<SubPCController>().IsLeader == true)
            {
                readerSquad = _Squads[i];
                readerContorller = _Squads[i].GetComponent<PlayerController>();
                ReaderSlotNum = i;
                break;
            }
        }
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(ReaderSlotNum)._passiveID != -1)
        {
            readerSkillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(ReaderSlotNum)._passiveID;
            _isReady = true;
        }
        RenewalSquadInfo();
        SetLeaderMark(ReaderSlotNum);//스쿼드 선장 아이콘 추가
        SetLeaderEffect();
        ShowLeaderSkillInfo();//스쿼드 선장스킬 정보 가져오기
    }


    void ResetSquadInfo()
    {
        _rorAttack    = 0f;
        _rorDefence   = 0f;
        _rorCritical  = 0f;
        _rorSkillcool = 0f;
        _rorItemrange = 0f;
        _rorHp        = 0f;
        _rorItemheal  = 0f;
        _rorRegenHp   = 0f;
    }


    /// <summary>
    /// With no passive, all bonuses are zeroed; otherwise the eight columns are copied from row
    /// readerSkillID of the CSV-loaded ReaderSkillTable.
    /// </summary>
    void RenewalSquadInfo()
    {
        if (readerSkillID == -1)
        {
            ResetSquadInfo();
            return;
        }
        _rorAttack      = CSVLoader<ReaderSkillTable>.instance.GetData()[readerSkillID].attack;
        _rorDefence     = CSVLoader<ReaderSkillTable>.instance.GetData()[readerSkillID].defence;
        _rorCritical    = CSVLoader<ReaderSkillTable>.instance.GetData()[readerSkillID].critical;
        _rorItemrange   = CSVLoader<ReaderSkillTable>.instance.GetData()[readerSkillID].itemrange;
        _rorSkillcool   = CSVLoader<ReaderSkillTable>.instance.GetData()[readerSkillID].skillcool;
        _rorHp          = CSVLoader<ReaderSkillTable>.instance.GetData()[readerSkillID].hp;
        _rorItemheal    = CSVLoader<ReaderSkillTable>.instance.GetData()[readerSkillID].itemheal;
        _rorRegenHp     = CSVLoader<ReaderSkillTable>.instance.GetData()[readerSkillID].regenHp;
    }


    /// <summary>
    /// The new leader's follow offset is read before the loop so it can be swapped with the current
    /// leader's. If num is already the leader, the swap is with itself and the leader stays the
    /// same, and the method ends by running the leader skill info coroutine.
    /// </summary>
    void ChangeLeader(int num)
    {
        Vector3 temp_vOffsetFollow = _Squads[num].GetComponent<SubPCController>().ai.vOffsetFollow;

        for (int i = 0; i < _Squads.Length; i++)
        {
            //슬롯이 비워있다면 continue
            if (_Squads[i] == null)
            {
                continue;
            }

            if (_Squads[i].GetComponent<SubPCController>().IsLeader == true)
            {
                //팔로우 위치 변경
                _Squads[num].GetComponent<SubPCController>().ai.vOffsetFollow               = _Squads[i].GetComponent<SubPCController>().ai.vOffsetFollow;
                _Squads[i].GetComponent<SubPCController>().ai.vOffsetFollow                 = temp_vOffsetFollow;

                _Squads[i].GetComponent<SubPCController>().IsLeader = false;
                break;
            }
        }
        _Squads[num].GetComponent<SubPCController>().IsLeader = true;
        readerSquad = _Squads[num];
        readerContorller = _Squads[num].GetComponent<PlayerController>();
        ReaderSlotNum = num;
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(ReaderSlotNum)._passiveID != -1)
        {
            readerSkillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(ReaderSlotNum)._passiveID;
            _isReady = true;
        }
        else
        {
            readerSkillID = -1;
        }
        if (leaderChangePad)
            leaderChangePad.GetComponent<LeaderChangeStickInput>().ResetJoystick();
        RenewalSquadInfo();
        SetLeaderMark(num);//스쿼드 선장 아이콘 추가
        SetLeaderEffect();
        ShowLeaderInfo();
    }

    /// <summary>
    /// Maps the stick to a slot: left is 0, up is 1, right is 2 and down is 3. For example, (-0.8,
    /// 0.2) selects slot 0, while (0.5, 0.5) lies in no region and leaves temp_num at -1.
    /// </summary>
    void ChangeLeader(float xh, float yv)
    {
        int temp_num = -1;

        //왼쪽
        if (xh <= -stickOffset_len && ( -stickOffset_ran <= yv && yv <= stickOffset_ran))
        {
            temp_num = 0;
        }
        //위
        if ((-stickOffset_ran <= xh && xh <= stickOffset_ran) && stickOffset_len <= yv)
        {
            temp_num = 1;
        }
        //오른쪽
        if (stickOffset_len <= xh && ( -stickOffset_ran <= yv && yv <= stickOffset_ran ))
        {
            temp_num = 2;
        }
        //아래
        if ((-stickOffset_ran <= xh && xh <= stickOffset_ran) && yv <= -stickOffset_len)
        {
            temp_num = 3;
        }

        if (temp_num != -1)
        {
            // An empty or dead target slot cancels the change, so no swap happens and the lockout
            // does not start.
            if (_Squads[temp_num] == null || _Squads[temp_num].GetComponent<SubPCController>().IsDead() == true)
            {
                return;
            }

            for (int i = 0; i < _Squads.Length; i++)
            {
                //슬롯이 비워있다면 continue
                if (_Squads[i] == null)
                {
                    continue;
                }

                if (_Squads[i].GetComponent<SubPCController>().IsLeader == true)
                {
                    _Squads[i].GetComponent<SubPCController>().IsLeader = false;

                    //팔로우 위치 변경
                    Vector3 temp_vOffsetFollow                                      = _Squads[i].GetComponent<SubPCController>().ai.vOffsetFollow;
                    _Squads[i].GetComponent<SubPCController>().ai.vOffsetFollow     = _Squads[temp_num].GetComponent<SubPCController>().ai.vOffsetFollow;
                    _Squads[temp_num].GetComponent<SubPCController>().ai.vOffsetFollow = temp_vOffsetFollow;
                    break;
                }
            }

            _Squads[temp_num].GetComponent<SubPCController>().IsLeader = true;
            readerSquad = _Squads[temp_num];
            readerContorller = _Squads[temp_num].GetComponent<PlayerController>();
            ReaderSlotNum = temp_num;
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(ReaderSlotNum)._passiveID != -1)
            {
                readerSkillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(ReaderSlotNum)._passiveID;
                _isReady = true;
            }
            else
            {
                readerSkillID = -1;
            }
            // No null check is needed here: with no pad, Update passes h and v as 0, which lies in
            // no region and never reaches this point.
            leaderChangePad.GetComponent<LeaderChangeStickInput>().ResetJoystick();
            RenewalSquadInfo();
            SetLeaderMark(temp_num);//스쿼드 선장 아이콘 추가
            SetLeaderEffect();
            // Starts the 8-second lockout that Update counts down and shows on the label.
            IsChangeble = false;
            ShowLeaderInfo();
        }
    }

    //리더자 스쿼드 슬롯 번호
    void SetLeaderMark(int num)
    {
        GameObject goGameMain = GameObject.Find("GameMain");
        if (goGameMain != null)
        {
            goGameMain.GetComponent<MissionResultUI>().SetLeaderMark(num);
            
        }
    }
    
    /// <summary>
    /// As a child of the leader, the effect follows it; the local position keeps it 0.1 above the
    /// leader's origin.
    /// </summary>
    void SetLeaderEffect()
    {
        leaderEffect.SetActive(true);

        leaderEffect.transform.parent = _Squads[ReaderSlotNum].transform;
        Vector3 pos = Vector3.zero;
        pos.y = 0.1f;
        leaderEffect.transform.localPosition = pos;
    }

    /// <summary>
    /// Clears the current leader, then promotes the first non-empty, living slot other than the old
    /// leader, scanning from slot 0; for example, if slot 1 leads and slot 0 is alive, slot 0 takes
    /// over. If changes were allowed, it only starts the lockout; during a lockout it runs the
    /// leader skill info instead.
    /// </summary>
    public void ChangeLeader()
    {
        
        int curLeadNum = -1;    //현재 리더 슬롯 번호

        //현재 리더 슬롯 번호
        for (int i = 0; i < _Squads.Length; i++)
        {
            //슬롯이 비워있다면 continue
            if (_Squads[i] == null)
            {
                continue;
            }
            if (_Squads[i].GetComponent<SubPCController>().IsLeader == true)
            {
                curLeadNum = i;
                _Squads[i].GetComponent<SubPCController>().IsLeader = false;
                break;
            }
        }
        for (int i = 0; i < _Squads.Length; i++)
        {
            //슬롯이 비워있다면 continue
            if (_Squads[i] == null)
            {
                continue;
            }

            if (!_Squads[i].GetComponent<SubPCController>().IsDead() && curLeadNum != i)
            {
                _Squads[i].GetComponent<SubPCController>().IsLeader = true;
                readerSquad = _Squads[i];
                readerContorller = _Squads[i].GetComponent<PlayerController>();
                ReaderSlotNum = i;

                //팔로우 위치 변경
                Vector3 temp_vOffsetFollow = _Squads[curLeadNum].GetComponent<SubPCController>().ai.vOffsetFollow;
                _Squads[curLeadNum].GetComponent<SubPCController>().ai.vOffsetFollow = _Squads[i].GetComponent<SubPCController>().ai.vOffsetFollow;
                _Squads[i].GetComponent<SubPCController>().ai.vOffsetFollow = temp_vOffsetFollow;
                break;
            }
        }
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(ReaderSlotNum)._passiveID != -1)
        {
            readerSkillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(ReaderSlotNum)._passiveID;
            _isReady = true;
        }
        else
        {
            readerSkillID = -1;
        }
        if (leaderChangePad)
            leaderChangePad.GetComponent<LeaderChangeStickInput>().ResetJoystick();
        RenewalSquadInfo();
        SetLeaderMark(ReaderSlotNum);//스쿼드 선장 아이콘 추가
        SetLeaderEffect();
        if (IsChangeble == true)
        {
            IsChangeble = false;
        }
        else
        {
            //선원 스킬 실행 로직
            ShowLeaderInfo();
        }
    }

    //선원 스킬 실행 로직
    void ShowLeaderInfo()
    {
        StartCoroutine(MonoSingleton<MainLogic>.instance.RunLeaderSkillInfo( readerSquad.GetComponent<SubPCController>().UID ));
    }

    /// <summary>
    /// Called once from SetSquad at startup; it is a direct call, not a coroutine.
    /// </summary>
    void ShowLeaderSkillInfo()
    {
        MonoSingleton<MainLogic>.instance.ShowLeaderSkillInfo(readerSquad.GetComponent<SubPCController>().UID );
    }

}
