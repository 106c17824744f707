/*
 * An NGUI-style button that swaps its target sprite on hover and press and stores the pressed
 * object in UiManager._collisionUi. On press, it fires its SkillObject when skills are unlocked,
 * _fCoolTime is zero or less, and the skill's owner exists and is not dead. It then resets
 * _fCoolTime to _fMaxCoolTime. SetSkill assigns the skill that a press runs.
 */
using UnityEngine;

/// <summary>
/// Simple example script of how a button can be that simple SkillButton.
/// </summary>

[AddComponentMenu("NGUI/UI/Skill Button")]
[ExecuteInEditMode]
public class SkillButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disableSprite;
    public SkillObject _skill;
    bool _bOver;
    UISlider _slider;
    public float _fCoolTime;
    public float _fAniTime;
    public float _fMaxCoolTime = 3;
        
	void Start ()
	{
      
	}

	void Awake ()
	{
     
	}

    void OnHover (bool isOver)
    {
        // Leaving hover clears _collisionUi even when no target sprite is set.
        if(!isOver)
        {
            MonoSingleton<UiManager>.instance._collisionUi = null;
        }

		if (target != null)
		{
			if (isOver)
			{
				// _bOver makes the sprite change only on an actual state change, not on repeated
				// hover events.
				if (!_bOver)
				{
					_bOver = true;
                    target.spriteName = hoverSprite;
                    target.MakePixelPerfect();
				}
			}
			else
			{
				if (_bOver)
				{
					_bOver = false;
                    target.spriteName = normalSprite;
                    target.MakePixelPerfect();
				}
			}			
		}
    }

    void OnPress (bool pressed)
    {
        if (pressed == true)
            MonoSingleton<UiManager>.instance._collisionUi = gameObject;
        else
            MonoSingleton<UiManager>.instance._collisionUi = null;

		if (target != null)
		{
            target.spriteName = pressed ? pressedSprite : normalSprite;
            target.MakePixelPerfect();
		}

        // The checks short-circuit in order, so _skill and its _gameObject are tested before
        // GetComponent is called on it. Releasing the button never fires.
        if (pressed == true && MonoSingleton<MainLogic>.instance.IsSkillLock == false && _fCoolTime <= 0.0f && _skill && _skill._gameObject != null && !_skill._gameObject.GetComponent<CharController>().IsDead())
        {
            _skill.RunSkill();        
            _fCoolTime = _fMaxCoolTime;
        }
    }

    public void MakePixelPerfect()
    {

    }

    public void SetSkill(SkillObject kSkill)
    {
        _skill = kSkill;
    }
    
	void Update ()
	{
	}

    void OnClick()
    {
    }
}
