/*
 * Drives a character detail panel that shows the selected squad member's skills, experience bar,
 * class and five stats, and lets stat points be staged, accepted, cancelled or reset and skills be
 * upgraded. The player index comes from the selected UISquad_Item and is looked up in UserDataMgr,
 * with base numbers read from CSV tables. SendSelectCharacterInfo is the full refresh: it sets
 * titles, then skills, then calls statCancel, which clears staged points and redraws stats through
 * OnStatInfo. Staged points stay in the tmp_ fields until statAccept writes them to the player
 * record and sends them through NordeRenProtocol.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalvalio;

public class UI_Equip_DetailCharacter : MonoBehaviour {

    public UILabel HP_stat;
    public UILabel HP_point;

    public UILabel CBT_stat;
    public UILabel CBT_point;

    public UILabel DEF_stat;
    public UILabel DEF_point;

    public UILabel MRK_stat;
    public UILabel MRK_point;

    public UILabel AGI_stat;
    public UILabel AGI_point;

    public UILabel add_HP;
    public UILabel add_CBT;
    public UILabel add_DEF;
    public UILabel add_MRK;
    public UILabel add_AGI;

    public UILabel value_xp;

    public UILabel ActiveSkillName;
    public UILabel PassiveSkillName;
    public UILabel ActiveSkillLv;
    public UILabel PassiveSkillLv;
    public UILabel StatPoint_Have;
    public UILabel StatPoint_Used;
    public UILabel skillCost;
    public UILabel skill_text;
    public UILabel classType;

    public UILabel _HPTitle;
    public UILabel _CBTTitle;
    public UILabel _DEFTitle;
    public UILabel _MRKTitle;
    public UILabel _AGITitle;

    public UILabel txt_havePoint;
    public UILabel txt_usePoint;
    public UILabel txt_acceptBtn;
    public UILabel txt_cancelBtn;
    public UILabel txt_upgradeBtn;
    public UILabel txt_resetBtn;
    public UILabel txt_class;

    public UISprite Exp_img;
    public UISprite Class_img;
    public UISprite ActiveSkill_img;
    public UISprite PassiveSkill_img;

    public GameObject grade_ac;
    public GameObject grade_ps;

    public GameObject select_ac;
    public GameObject select_ps;

    /// <summary>
    /// Set when the panel is disabled so that the next OnEnable refreshes everything; it starts
    /// false, so the first enable does not refresh here.
    /// </summary>
    bool bReset = false;

    /// <summary>
    /// Index of the player being shown, taken from UISquad_List's selection. The upgrade methods
    /// use the value stored by the last refresh and do not read the selection again.
    /// </summary>
    int _playerIndex = -1;
    /// <summary>
    /// Points already spent plus staged points, as worked out by the last OnStatInfo call.
    /// </summary>
    int statPoint_used;
    /// <summary>
    /// Unspent points left after staged points are taken off. The Set_ methods read this value to
    /// decide whether another point may be staged.
    /// </summary>
    int statPoint_have;

    /// <summary>
    /// Points staged per stat but not yet accepted. The shown code only increments them by one or
    /// sets them back to zero, so they are never negative.
    /// </summary>
    private int tmp_HP; //temporary
    private int tmp_CBT;
    private int tmp_DEF;
    private int tmp_MRK;
    private int tmp_AGI;

    /// <summary>
    /// Copies of the staged amounts taken by statAccept just before they are added to the
    /// value_point_ fields.
    /// </summary>
    private int added_HP;
    private int added_CBT;
    private int added_DEF;
    private int added_MRK;
    private int added_AGI;

    /// <summary>
    /// Base stats for the character's CharTable row, before any points are added.
    /// </summary>
    private int value_HP;
    private int value_CBT;
    private float value_DEF;
    private float value_MRK;
    private float value_AGI;

    /// <summary>
    /// Points already allocated per stat, read from the player record. statAccept adds staged
    /// points to these and writes them back, so they must come from a recent OnStatInfo call.
    /// </summary>
    private int value_point_HP;
    private int value_point_CBT;
    private float value_point_DEF;
    private float value_point_MRK;
    private float value_point_AGI;

    /// <summary>
    /// Gain per allocated point for each stat, taken from the CharTable *Up columns.
    /// </summary>
    private float up_point_HP;
    private float up_point_CBT;
    private float up_point_DEF;
    private float up_point_MRK;
    private float up_point_AGI;
   
    void OnEnable()
    {
        // Refreshes only on re-enable after a disable, so changes made while the panel was hidden
        // show up when it returns.
        if (bReset)
        {
            SendSelectCharacterInfo();
            bReset = false;
        }
    }

    void OnDisable()
    {
        bReset = true;
    }

    void OnRecvCharacterALL()
    {
        // Rebuilds the whole panel the same way an OnEnable after a disable does.
        SendSelectCharacterInfo();
    }

    /// <summary>
    /// Order matters: statCancel is last because it sets _playerIndex and clears staged points
    /// before OnStatInfo draws the stats and point counts.
    /// </summary>
    public void SendSelectCharacterInfo()
    {
        SetName();
        OnSkillInfo();
        statCancel();
    }

    void SetName()
    {
        // Each stat title puts a GameTextTable description in front of a fixed stat tag; the
        // numbers are keys into that table.
        _HPTitle.text = string.Format("{0} : HP", CSVLoader<GameTextTable>.instance.GetData()[60021].desc);
        _CBTTitle.text = string.Format("{0} : CBT", CSVLoader<GameTextTable>.instance.GetData()[60016].desc);
        _DEFTitle.text = string.Format("{0} : DEF", CSVLoader<GameTextTable>.instance.GetData()[60023].desc);
        _MRKTitle.text = string.Format("{0} : MRK", CSVLoader<GameTextTable>.instance.GetData()[60018].desc);
        _AGITitle.text = string.Format("{0} : AGI", CSVLoader<GameTextTable>.instance.GetData()[60024].desc);
    }

    void OnSkillInfo()
    {
        // Reads the selected squad item's player index. The selected object must have a
        // UISquad_Item component.
        _playerIndex = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;

        int _playerpassiveId = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._passiveID;
        // A passive ID of zero or less means no passive skill, so its level, icon and name widgets
        // are hidden.
        if (_playerpassiveId > 0)
        {
            // The passive's level and owning character come from its ReaderSkillTable row, not
            // from the player record.
            int charId = CSVLoader<ReaderSkillTable>.instance.GetData()[_playerpassiveId].charID;
            int tmplevel = CSVLoader<ReaderSkillTable>.instance.GetData()[_playerpassiveId].level;

            PassiveSkillLv.enabled = true;
            PassiveSkill_img.enabled = true;
            PassiveSkillName.enabled = true;

            // The leading bracketed hex code is an NGUI color tag for the label text.
            PassiveSkillLv.text = string.Format("[ce6ee7]SKILL LEVEL {0}/20", tmplevel.ToString());
            // The passive icon always uses variant 1, e.g. charID 7 gives "ps7_1_nor".
            PassiveSkill_img.spriteName = string.Format("ps{0}_1_nor", charId);
            PassiveSkillName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<ReaderSkillTable>.instance.GetData()[_playerpassiveId].nameID].desc;

            update_psRank(tmplevel);
            SelectSkill_info();
        }
        else
        {
            PassiveSkillLv.enabled = false;
            PassiveSkill_img.enabled = false;
            PassiveSkillName.enabled = false;
        }

        // The active skill is handled like the passive, but its level comes from the player's
        // _skillLevel field instead of the table row.
        int _playeractiveId = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._skillID;
        if (_playeractiveId > 0)
        {
            int _playerlevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._skillLevel;

            ActiveSkillLv.enabled = true;
            ActiveSkillName.enabled = true;
            ActiveSkill_img.enabled = true;

            ActiveSkillLv.text = string.Format("[ce6ee7]SKILL LEVEL {0}/20", _playerlevel.ToString());
            // The active icon name includes the level, e.g. charID 7 at level 3 gives "ac7_3_nor".
            ActiveSkill_img.spriteName = string.Format("ac{0}_{1}_nor", CSVLoader<SkillTable>.instance.GetData()[_playeractiveId].charID, _playerlevel);
            ActiveSkillName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[_playeractiveId].nameID].desc;

            update_acRank(_playerlevel);
            SelectSkill_info();
        }
        else
        {
            ActiveSkillLv.enabled = false;
            ActiveSkillName.enabled = false;
            ActiveSkill_img.enabled = false;
        }
    }

    /// <summary>
    /// Recomputes every stat label from the player record, CharTable and the staged tmp_ points.
    /// Each Set_ call and each statCancel call runs it again.
    /// </summary>
    void OnStatInfo()
    {
        _playerIndex = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;

        UpdateExp(_playerIndex);

        int _playerCharId = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID;
        int _playerjobcode = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._jobCode;

        // The player's _charID is used as the key into CharTable for the base stats and the
        // per-point gains.
        value_HP = CSVLoader<CharTable>.instance.GetData()[_playerCharId].health;
        value_CBT = CSVLoader<CharTable>.instance.GetData()[_playerCharId].damage;
        value_DEF = CSVLoader<CharTable>.instance.GetData()[_playerCharId].defense;
        value_AGI = CSVLoader<CharTable>.instance.GetData()[_playerCharId].speed;
        value_MRK = CSVLoader<CharTable>.instance.GetData()[_playerCharId].critical;

        statPoint_have = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._statPoint;

        value_point_HP = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._hpPoint;
        up_point_HP = CSVLoader<CharTable>.instance.GetData()[_playerCharId].healthUp;

        value_point_CBT = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._attackPoint;
        up_point_CBT = CSVLoader<CharTable>.instance.GetData()[_playerCharId].damageUp;

        value_point_DEF = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._defensePoint;
        up_point_DEF = CSVLoader<CharTable>.instance.GetData()[_playerCharId].defenseUp;

        value_point_AGI = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._speedPoint;
        up_point_AGI = CSVLoader<CharTable>.instance.GetData()[_playerCharId].speedUp;

        value_point_MRK = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._criticalPoint;
        up_point_MRK = CSVLoader<CharTable>.instance.GetData()[_playerCharId].criticalUp;

        // DEF, AGI and MRK point counts are held as floats and truncated when summed, e.g. 3 HP +
        // 2 CBT + 1 DEF + 0 + 4 MRK gives 10 used.
        statPoint_used = value_point_HP + value_point_CBT + (int)value_point_DEF + (int)value_point_AGI + (int)value_point_MRK;

        // Displayed stat = base + allocated points × per-point gain, e.g. health 100 with 3 points
        // at healthUp 5 shows 115.
        HP_stat.text = (value_HP + (value_point_HP * up_point_HP)).ToString();
        CBT_stat.text = (value_CBT + (value_point_CBT * up_point_CBT)).ToString();
        DEF_stat.text = (value_DEF + (value_point_DEF * up_point_DEF)).ToString();
        AGI_stat.text = (value_AGI + (value_point_AGI * up_point_AGI)).ToString();
        MRK_stat.text = (value_MRK + (value_point_MRK * up_point_MRK)).ToString();

        // With staged HP points, the staged amount moves from have to used, the point label shows
        // allocated plus staged, and the gain label shows the extra stat. For example, have 5,
        // allocated 3 and tmp_HP 2 give have 3, "5" and, at healthUp 5, "▲10".
        if (tmp_HP > 0)
        {
            // With no unspent points, the method returns here, before the later stat labels and
            // the point totals are written.
            if (statPoint_have <= 0)
            {
                return;
            }

            statPoint_used += tmp_HP;
            statPoint_have -= tmp_HP;
            add_HP.text = string.Format("[fff000]{0}", (value_point_HP + tmp_HP).ToString());
            // HP and CBT gains are truncated to whole numbers, e.g. 1 point at 2.7 per point shows
            // "▲2".
            HP_point.text = string.Format("[6cff00]▲{0}", ((int)(tmp_HP * up_point_HP)).ToString());
        }
        else
        {
            // Without staged points, the plain allocated count is shown and the gain is zero.
            add_HP.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._hpPoint.ToString();
            HP_point.text = string.Format("[6cff00]▲{0}", (tmp_HP * up_point_HP).ToString());
        }

        if (tmp_CBT > 0)
        {
            if (statPoint_have <= 0)
            {
                return;
            }

            statPoint_used += tmp_CBT;
            statPoint_have -= tmp_CBT;
            add_CBT.text = string.Format("[fff000]{0}", (value_point_CBT + tmp_CBT).ToString());
            CBT_point.text = string.Format("[6cff00]▲{0}", ((int)(tmp_CBT * up_point_CBT)).ToString());
        }
        else
        {
            add_CBT.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._attackPoint.ToString();
            CBT_point.text = string.Format("[6cff00]▲{0}", (tmp_CBT * up_point_CBT).ToString());
        }

        if (tmp_DEF > 0)
        {
            if (statPoint_have <= 0)
            {
                return;
            }

            statPoint_used += tmp_DEF;
            statPoint_have -= tmp_DEF;
            add_DEF.text = string.Format("[fff000]{0}", (value_point_DEF + tmp_DEF).ToString());
            // DEF, MRK and AGI gains are shown with two decimals, e.g. 2 points at 0.5 shows
            // "▲1.00".
            DEF_point.text = string.Format("[6cff00]▲{0:F2}", tmp_DEF * up_point_DEF);
        }
        else
        {
            add_DEF.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._defensePoint.ToString();
            DEF_point.text = string.Format("[6cff00]▲{0}", (tmp_DEF * up_point_DEF).ToString());
        }

        if (tmp_MRK > 0)
        {
            if (statPoint_have <= 0)
            {
                return;
            }

            statPoint_used += tmp_MRK;
            statPoint_have -= tmp_MRK;
            add_MRK.text = string.Format("[fff000]{0}", (value_point_MRK + tmp_MRK).ToString());
            MRK_point.text = string.Format("[6cff00]▲{0:F2}", tmp_MRK * up_point_MRK);
        }
        else
        {
            add_MRK.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._criticalPoint.ToString();
            MRK_point.text = string.Format("[6cff00]▲{0}", (tmp_MRK * up_point_MRK).ToString());
        }

        if (tmp_AGI > 0)
        {
            if (statPoint_have <= 0)
            {
                return;
            }

            statPoint_used += tmp_AGI;
            statPoint_have -= tmp_AGI;
            add_AGI.text = string.Format("[fff000]{0}", (value_point_AGI + tmp_AGI).ToString());
            AGI_point.text = string.Format("[6cff00]▲{0:F2}", tmp_AGI * up_point_AGI);
        }
        else
        {
            add_AGI.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._speedPoint.ToString();
            AGI_point.text = string.Format("[6cff00]▲{0}", (tmp_AGI * up_point_AGI).ToString());
        }

        StatPoint_Used.text = statPoint_used.ToString();
        StatPoint_Have.text = statPoint_have.ToString();

        // A job code of zero or less leaves the class label as it was.
        if (_playerjobcode > 0)
        {
            classType.text = GetCharacterType(_playerjobcode).ToString();
        }

        // A character ID of zero or less falls back to the "skill_000" sprite.
        Class_img.spriteName = _playerCharId > 0 ? string.Format("skill_{0}", _playerCharId.ToString()) : "skill_000";
    }

    /// <summary>
    /// Maps job codes 1 to 3 to class names. Any other code gives an empty string.
    /// </summary>
    string GetCharacterType(int type)
    {
        string tmpText = string.Empty;

        switch (type)
        {
            case 1:
                tmpText = "ASSAULT";
                break;
            case 2:
                tmpText = "DEFENDER";
                break;
            case 3:
                tmpText = "SUPPORT";
                break;
        }

        return tmpText;
    }

    /// <summary>
    /// Turns on as many of grade_ps's first four children as the level, e.g. level 3 turns on
    /// children 0 to 2 and turns off child 3. Levels outside 1 to 4 leave the children as they
    /// were. grade_ps needs at least four children.
    /// </summary>
    void update_psRank(int PS_Lvl)
    {
        switch (PS_Lvl)
        {
            case 1:
                grade_ps.transform.GetChild(0).gameObject.SetActive(true);
                grade_ps.transform.GetChild(1).gameObject.SetActive(false);
                grade_ps.transform.GetChild(2).gameObject.SetActive(false);
                grade_ps.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 2:
                grade_ps.transform.GetChild(0).gameObject.SetActive(true);
                grade_ps.transform.GetChild(1).gameObject.SetActive(true);
                grade_ps.transform.GetChild(2).gameObject.SetActive(false);
                grade_ps.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 3:
                grade_ps.transform.GetChild(0).gameObject.SetActive(true);
                grade_ps.transform.GetChild(1).gameObject.SetActive(true);
                grade_ps.transform.GetChild(2).gameObject.SetActive(true);
                grade_ps.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 4:
                grade_ps.transform.GetChild(0).gameObject.SetActive(true);
                grade_ps.transform.GetChild(1).gameObject.SetActive(true);
                grade_ps.transform.GetChild(2).gameObject.SetActive(true);
                grade_ps.transform.GetChild(3).gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Same pattern as update_psRank, but for grade_ac and the active skill level.
    /// </summary>
    void update_acRank(int AC_Lvl)
    {
        switch (AC_Lvl)
        {
            case 1:
                grade_ac.transform.GetChild(0).gameObject.SetActive(true);
                grade_ac.transform.GetChild(1).gameObject.SetActive(false);
                grade_ac.transform.GetChild(2).gameObject.SetActive(false);
                grade_ac.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 2:
                grade_ac.transform.GetChild(0).gameObject.SetActive(true);
                grade_ac.transform.GetChild(1).gameObject.SetActive(true);
                grade_ac.transform.GetChild(2).gameObject.SetActive(false);
                grade_ac.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 3:
                grade_ac.transform.GetChild(0).gameObject.SetActive(true);
                grade_ac.transform.GetChild(1).gameObject.SetActive(true);
                grade_ac.transform.GetChild(2).gameObject.SetActive(true);
                grade_ac.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 4:
                grade_ac.transform.GetChild(0).gameObject.SetActive(true);
                grade_ac.transform.GetChild(1).gameObject.SetActive(true);
                grade_ac.transform.GetChild(2).gameObject.SetActive(true);
                grade_ac.transform.GetChild(3).gameObject.SetActive(true);
                break;
        }
    }

    void UpgradeSkill()
    {

    }

    /// <summary>
    /// Finds the ReaderSkillTable row for the same character at the next level and, if the player
    /// has enough bucks, asks the server to switch the passive to that row's key. It then requests
    /// character info and consumes the price in dollars. For example, level 4 looks for charID's
    /// level 5 row. Nothing is sent at level 20 or higher, or when no row matches.
    /// </summary>
    void UpgradePassive()
    {
        int _charId = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID;
        int _playerpassiveId = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._passiveID;

        int tmplevel = CSVLoader<ReaderSkillTable>.instance.GetData()[_playerpassiveId].level;

        if (tmplevel >= 20)
        {
            Debug.Log("active skill up limit");
            return;
        }

        tmplevel++;

        // The search ends at the first matching row, whether or not the price could be paid.
        foreach (KeyValuePair<int, ReaderSkillTable.sData> v in CSVLoader<ReaderSkillTable>.instance.GetData())
        {
            if (v.Value.charID == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID)
            {
                if (v.Value.level == tmplevel)
                {
                    if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks >= v.Value.price)
                    {
                        MonoSingleton<NordeRenProtocol>.instance.SendUserCharPassive(_charId, v.Key);
                        MonoSingleton<NordeRenProtocol>.instance.SendUserCharInfo();
                        MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_DOLLAR, v.Value.price);
                    }
                    else
                    {
                        Debug.Log("No Money");
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Uses the player's current active skill level, stored in _playeractiveId, and looks up the
    /// SkillTable row for the same character at that level plus one to get the price. The skill-up
    /// request itself carries only the character ID.
    /// </summary>
    void UpgradeActive()
    {
        int _charId = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID;
        int _playeractiveId = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._skillLevel;
        
        if (_playeractiveId >= 20)
        {
            Debug.Log("passive skill up limit.");
            return;
        }

        foreach (KeyValuePair<int, SkillTable.sData> v in CSVLoader<SkillTable>.instance.GetData())
        {
            if (v.Value.charID == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID)
            {
                if (v.Value.level == (_playeractiveId + 1))
                {
                    if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks >= v.Value.price)
                    {
                        MonoSingleton<NordeRenProtocol>.instance.SendUserCharSkillUP(_charId);
                        MonoSingleton<NordeRenProtocol>.instance.SendUserCharInfo();
                        MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_DOLLAR, v.Value.price);
                    }
                    else
                    {
                        Debug.Log("No Money");
                    }
                    return;
                }
            }
        }
    }

    void SelectSkill_info()
    {
        if (_playerIndex == -1)
        {
            return;
        }
    }

    /// <summary>
    /// Stages one more HP point only while unspent points remain after earlier staging, then
    /// redraws. For example, with 1 point left, the first call drops have to 0 and the next call
    /// does nothing. The other Set_ methods work the same way for their stats.
    /// </summary>
    void Set_HP()
    {
        if (statPoint_have > 0)
        {
            tmp_HP = tmp_HP + 1;
            OnStatInfo();
        }
    }

    void Set_CBT()
    {
        if (statPoint_have > 0)
        {
            tmp_CBT = tmp_CBT + 1;
            OnStatInfo();
        }
    }

    void Set_DEF()
    {
        if (statPoint_have > 0)
        {
            tmp_DEF = tmp_DEF + 1;
            OnStatInfo();
        }
    }

    void Set_MRK()
    {
        if (statPoint_have > 0)
        {
            tmp_MRK = tmp_MRK + 1;
            OnStatInfo();
        }
    }

    void Set_AGI()
    {
        if (statPoint_have > 0)
        {
            tmp_AGI = tmp_AGI + 1;
            OnStatInfo();
        }
    }

    /// <summary>
    /// Clears all five allocated stat counts on the local player record, then sends the change and
    /// requests fresh character info. The local _statPoint is not changed here.
    /// </summary>
    void statReset()
    {
        _playerIndex = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;
        int _charid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID;

        MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._hpPoint = 0;
        MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._attackPoint = 0;
        MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._criticalPoint = 0;
        MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._defensePoint = 0;
        MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._speedPoint = 0;

        Debug.Log("스탯 초기화 !!");
        MonoSingleton<NordeRenProtocol>.instance.SendUserCharChangeStat(_charid);
        MonoSingleton<NordeRenProtocol>.instance.SendUserCharInfo();
    }

    /// <summary>
    /// With nothing staged, there is nothing to send. Since staged values are never negative, a
    /// zero sum means every one is zero.
    /// </summary>
    void statAccept()
    {
        if((tmp_HP + tmp_CBT + tmp_DEF + tmp_MRK + tmp_AGI) == 0)
        {
            return;
        }

        _playerIndex = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;
        int _charid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID;

        // Staged points are added only if the player record still has unspent points. Otherwise
        // the allocated counts from the last OnStatInfo are written back unchanged.
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._statPoint > 0)
        {
            added_HP = tmp_HP;
            added_CBT = tmp_CBT;
            added_DEF = tmp_DEF;
            added_MRK = tmp_MRK;
            added_AGI = tmp_AGI;

            value_point_HP += added_HP;
            value_point_CBT += added_CBT;
            value_point_DEF += added_DEF;
            value_point_AGI += added_AGI;
            value_point_MRK += added_MRK;
        }

        // The float DEF, MRK and AGI counts are truncated to int when stored in the player record.
        MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._hpPoint = value_point_HP;
        MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._attackPoint = value_point_CBT;
        MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._criticalPoint = (int)value_point_MRK;
        MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._defensePoint = (int)value_point_DEF;
        MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._speedPoint = (int)value_point_AGI;

        MonoSingleton<NordeRenProtocol>.instance.SendUserCharChangeStat(_charid);
        MonoSingleton<NordeRenProtocol>.instance.SendUserCharInfo();
    }

    /// <summary>
    /// Discards staged points and redraws stats from the player record, which restores the stored
    /// have and used counts.
    /// </summary>
    void statCancel()
    {
        _playerIndex = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;

        tmp_HP = 0;
        tmp_CBT = 0;
        tmp_DEF = 0;
        tmp_MRK = 0;
        tmp_AGI = 0;

        OnStatInfo();
    }

    /// <summary>
    /// Fills the experience bar with the progress between the current level's and the next level's
    /// thresholds. For example, thresholds 100 and 250 with 160 exp give "60/150" and a fill of
    /// 0.4. ExpTable needs rows for both the current level and the next one.
    /// </summary>
    void UpdateExp(int P_index)
    {
        int tmp_level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._level;

        float tmp_exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._exp;
        float cur_level = CSVLoader<ExpTable>.instance.GetData()[tmp_level].Exp;
        float next_level = CSVLoader<ExpTable>.instance.GetData()[tmp_level + 1].Exp;

        float value_start = tmp_exp - cur_level;
        float vlaue_total = next_level - cur_level;
        float result_value = value_start / vlaue_total;

        value_xp.text = string.Format("{0}/{1}", value_start.ToString(), vlaue_total.ToString());
        Exp_img.fillAmount = result_value;
    }

    /// <summary>
    /// Sets the static button and caption texts from GameTextTable entries.
    /// </summary>
    void TextSet()
    {
        txt_havePoint.text = CSVLoader<GameTextTable>.instance.GetData()[60083].desc;
        txt_usePoint.text = CSVLoader<GameTextTable>.instance.GetData()[60084].desc;

        txt_acceptBtn.text = CSVLoader<GameTextTable>.instance.GetData()[60081].desc;
        txt_cancelBtn.text = CSVLoader<GameTextTable>.instance.GetData()[60082].desc;
        
        txt_upgradeBtn.text = CSVLoader<GameTextTable>.instance.GetData()[60086].desc;
        txt_resetBtn.text = CSVLoader<GameTextTable>.instance.GetData()[60085].desc;
        txt_class.text = CSVLoader<GameTextTable>.instance.GetData()[60080].desc;
    }
}
