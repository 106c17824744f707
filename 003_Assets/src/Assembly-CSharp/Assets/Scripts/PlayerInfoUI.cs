/*
 * Keeps one squad member's HUD panel in step with its assigned PlayerController. Each frame, while
 * a player is set, it scales the HP gauge from the energy ratio and writes remaining and total
 * ammo from the main weapon. It fetches that weapon from the player's AttackAnimation and caches
 * it. Callers use the setters to swap the portrait and skill-button sprites by id, and
 * ShowSquadInfo switches the skill background between its alive and dead looks. OnActivePlayer
 * flips a local flag and copies it onto the player's SubPCController.isMoveTarget. ChangeLeader
 * forwards only for the matching character.
 */
using UnityEngine;

public class PlayerInfoUI : MonoBehaviour {
    //캐릭터 초상화
    public UISprite _CharPic;
    //HP Slider
    public UISprite _HpGage;

    public GameObject _SkillButton;
    public GameObject _SkillInfoUI;
    public GameObject _DeadPic;
    public GameObject _AlivingInfo;
    public GameObject _DeadSprite;
    public UISprite _SkillBackGround;
    public GameObject _SkillBtn;
    public PlayerController _player;
    //캐릭터의 탄수.
    public UILabel _fireCountLabel;
    bool _isActivePlayer = true;
    private WeaponObject _weaponObject;
    public int _CharID;
    public float _fMaxHelperCooltime = 20f;
    //헬퍼 스킬 쿨타임.
    public float _fHelperCooltime;

    public void ShowSquadInfo(bool _IsAlive)
    {
        if (_IsAlive)
        {
            _SkillBackGround.spriteName = "skill_btn";
            _SkillBackGround.MakePixelPerfect();
            _SkillBtn.SetActive(true);
        }
        else
        {
            _SkillBackGround.spriteName = "skill_btn_dead";
            _SkillBackGround.MakePixelPerfect();
            _SkillBtn.SetActive(false);
        }        
    }

    public void SetCharUID(int id)
    {
        if (_CharPic)
        {
            // The sprite name is the id followed by "_game", so id 3 looks up "3_game".
            // MakePixelPerfect then resizes the widget to that sprite.
            _CharPic.spriteName = id + "_game";
            _CharPic.MakePixelPerfect();
        }
    }

    public void SetSkillUID(int id)
    {
        if (_SkillButton)
        {
            // Every state of the button, and its child "Sprite", gets the same name
            // "ac{charID}_1_nor", built from the skill table row at id. For example, charID 5
            // gives "ac5_1_nor", so the button looks the same when pressed, hovered or disabled.
            _SkillButton.GetComponent<UISprite>().spriteName = "ac" + CSVLoader<SkillTable>.instance.GetData()[id].charID.ToString() + "_1" + "_nor";
            _SkillButton.GetComponent<UIButton>().normalSprite = "ac" + CSVLoader<SkillTable>.instance.GetData()[id].charID.ToString() + "_1" + "_nor";
            _SkillButton.GetComponent<UIButton>().pressedSprite = "ac" + CSVLoader<SkillTable>.instance.GetData()[id].charID.ToString() + "_1" + "_nor";
            _SkillButton.GetComponent<UIButton>().hoverSprite = "ac" + CSVLoader<SkillTable>.instance.GetData()[id].charID.ToString() + "_1" + "_nor";
            _SkillButton.GetComponent<UIButton>().disabledSprite = "ac" + CSVLoader<SkillTable>.instance.GetData()[id].charID.ToString() + "_1" + "_nor";
            _SkillButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "ac" + CSVLoader<SkillTable>.instance.GetData()[id].charID.ToString() + "_1" + "_nor";
        }
    }

    void Update()
    {
        if (_player)
        {
            // The weapon is cached after the first non-null result. While GetMainWeapon returns
            // null, it is asked again every frame.
            if(_weaponObject == null)
                _weaponObject = _player.gameObject.GetComponent<AttackAnimation>().GetMainWeapon();

            if (_HpGage)
            {
                // Full energy fills only 0.855 of the gauge. For example, 50 of 100 energy gives
                // 0.5 × 0.855 = 0.4275.
                float fEnergyHp = _player.GetEnergy() / _player.GetMaxEnergy();
                _HpGage.fillAmount = fEnergyHp * 0.855f;
            }
            if (_fireCountLabel && _weaponObject)
            {
                // Shows rounds left over capacity. With AMMO 30 and a fire count of 12, the label
                // reads "18/30".
                _fireCountLabel.text = (_weaponObject.GetAMMO() - _weaponObject.GetFireCount())
                    + "/" + _weaponObject.GetAMMO();
            }            
        }
    }

    //Warning : Change Selected Player to UnSelected Player
    void OnActivePlayer()
    {
        if (_player != null)
        {
            // The flag starts true, so the first call turns it false and clears isMoveTarget. Each
            // later call alternates.
            _isActivePlayer = !_isActivePlayer;

            if (_isActivePlayer)
            {
                SubPCController pComp = _player.gameObject.GetComponent<SubPCController>();
                if (pComp != null)
                {
                    pComp.isMoveTarget = true;
                }
            }
            else
            {
                SubPCController pComp = _player.gameObject.GetComponent<SubPCController>();
                if (pComp != null)
                {
                    pComp.isMoveTarget = false;
                }
            }
        }
    }

    public void ChangeLeader(Vector3 cPos)
    {        
        // _player must be assigned, because it is dereferenced without a null check. Only a player
        // whose UID equals _CharID is told to change leader.
        if(_player.UID == _CharID)
            _player.ChangeLeader(cPos);              
    }
}
