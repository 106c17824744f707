/*
 * Drives one skill slot. Each frame, Update picks the leader or helper maximum cooldown, counts
 * _fCoolTime down by frame time, and draws the gauge and a whole-second label. The gauge shows
 * full when the skill is ready or its owner is dead. LauncherSkill fires with a cooldown check,
 * while AutoLauncherSkill fires with no cooldown check. OnSally starts the helper cooldown and,
 * for the matching character, either fires at once as leader or runs the player's sally coroutine
 * and fires two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skilllauncher : MonoBehaviour {
    public UISprite _skillGage;
    public UILabel _skillCoolTime;
    //스킬 클래스 정보
    public SkillObject _skill;
    //스킬 쿨타임
    public float _fCoolTime;
    public float _fDurationTime;
    public float _fMaxDurationTime;
    public float _fMaxCoolTime = 3;
    public int _CharID;
    public float _fMaxHelperCooltime = 20f;
    //헬퍼 스킬 쿨타임.
    public float _fHelperCooltime;
    private float MaxCoolTime;
    public TweenScale _ScaleEffect;
    bool _IsEffect;
    public SquadInfo _SquadInfo;
    public PlayerController _player;
    public bool _IsLeader;

    void Start()
    {
        if ((MonoSingleton<UserDataMgr>.instance.currentMissionMode == UIStory_missionList.E_MODE.E_MODE_HARD) && (MonoSingleton<Zombie>.instance.GetPlayMode() != E_PLAY_MODE.E_PLAY_SURVIVAL) && (MonoSingleton<Zombie>.instance.GetPlayMode() != E_PLAY_MODE.E_PLAY_MULTIPLAY))
        {
            // In hard story missions, outside survival and multiplay modes, the collider is turned
            // off, so input that relies on it is disabled for this slot.
            this.collider.enabled = false;
        }

        if (_skillCoolTime)
        {
            _skillCoolTime.text = string.Empty;
        }
    }

    void Update()
    {
        // The maximum is reselected every frame, so a change to _IsLeader shows up on the next
        // frame.
        if(_IsLeader)
            MaxCoolTime = GetMaxCoolTime();
        else
            MaxCoolTime = GetMaxHelperCollTime();

        if (_fCoolTime > 0)
        {            
            if (_skillGage)
            {
                float fRate;
                // With a maximum of 20 and 15 seconds remaining, the fill is 1 − 15/20 = 0.25.
                fRate = 1 - _fCoolTime / MaxCoolTime;
                _skillGage.fillAmount = fRate;

                if (_skillCoolTime)
                {
                    // Truncating and adding one rounds up. Remaining times of 2.3 and 0.2 show "3"
                    // and "1", so the label never shows 0 while counting.
                    int iTime = (int)_fCoolTime;
                    iTime = iTime + 1;
                    _skillCoolTime.text = iTime.ToString();
                }
            }

            // The countdown can dip below zero, and the else branch treats any value of zero or
            // less as ready.
            _fCoolTime -= Time.deltaTime;
        }
        else
        {
            if (_skillGage)
            {
                _skillGage.fillAmount = 1;                
            }

            if (_skillCoolTime)
            {
                _skillCoolTime.text = string.Empty;
            }            
        }

        if (_skill != null)
        {
            // A dead owner forces the gauge full after the cooldown branch has drawn it, though
            // the countdown label keeps running.
            if ((_skill._gameObject != null) && (_skill._gameObject.GetComponent<CharController>().IsDead()))
            {
                if (_skillGage)
                {
                    _skillGage.fillAmount = 1;                    
                }
            }
        }
        // The helper cooldown is lowered every frame with no lower bound.
        _fHelperCooltime -= Time.deltaTime;
    }

    public void ShowSkillInfo(bool _IsAlive)
    {
    }

    //스킬 발동.
    public void LauncherSkill() {              
            if (_fCoolTime <= 0.0f && MonoSingleton<MainLogic>.instance.IsSkillLock == false && _skill && _skill._gameObject != null && !_skill._gameObject.GetComponent<CharController>().IsDead())
            {
                _skill.RunSkill();
                // The manual launch always resets from the leader maximum, _fMaxCoolTime.
                _fCoolTime = GetMaxCoolTime();
            }            
    }
    //자동 스킬 발동
    public void AutoLauncherSkill() {            
        // AutoLauncherSkill neither checks nor sets _fCoolTime, so any pacing comes from its
        // callers.
        if (MonoSingleton<MainLogic>.instance.IsSkillLock == false && _skill && _skill._gameObject != null && !_skill._gameObject.GetComponent<CharController>().IsDead())
        {
            _skill.RunSkill();
        }
    }

	float GetMaxCoolTime()
	{
		return _fMaxCoolTime;
	}

    float GetMaxHelperCollTime()
    {
        return _fMaxHelperCooltime;
    }

	public void SetSkillButton(bool isleader)
	{
	}

    //스킬 자동발동
    public IEnumerator RunAutoSkill(float delay)
    {
        yield return new WaitForSeconds(delay);
        AutoLauncherSkill();
    }

    public void OnSally()
    {
        if (MonoSingleton<MainLogic>.instance.IsSkillLock == false)
        {
            if (_fCoolTime <= 0)
            {
                // The cooldown starts before the players and UID checks, so a call that returns
                // early still puts the slot on cooldown.
                _fCoolTime = GetMaxHelperCollTime();

                GameObject[] players = MonoSingleton<MainLogic>.instance.GetPlayers();

                if (players == null)
                    return;

                if (_player.UID == _CharID)
                {
                    // _player must carry an AI_BASE component. A leader gets the camera effect and
                    // an immediate launch.
                    if (_player.GetComponent<AI_BASE>()._IsLeader)
                    {
                        MonoSingleton<GameCamera>.instance.SetIsCameraEffect();
                        StartCoroutine(RunAutoSkill(0f));                        
                    }
                    else
                    {
                        StartCoroutine(_player.OnSally());
                        // A non-leader runs its sally coroutine, and the skill fires 2 seconds
                        // later.
                        StartCoroutine(RunAutoSkill(2f));
                    }
                }
            }
        }
    }
}
