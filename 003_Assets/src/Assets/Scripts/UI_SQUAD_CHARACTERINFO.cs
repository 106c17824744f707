/*
 * Drives the squad screen's character panel for the player selected in UI_SQUAD. It shows the
 * active and leader skills, a status page with level, experience gauge and four stat points, and
 * one shared popup for raising either skill. SetPopupActiveSkillUp or SetPopupLeaderSkillUp
 * records which skill is meant in _SkillType. Both SetPopupSkillUp and UpgradeSkill branch on that
 * field, so one of the two setters must run before an upgrade is sent. Purchases and stat changes
 * go out as NordeRenProtocol requests followed by SendUserCharInfo, and OnRecvCharacterALL redraws
 * the popup, status page and stat buttons from the player data.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_SQUAD_CHARACTERINFO : MonoBehaviour
{
    /// <summary>
    /// Set back to true by ResetToggle to reopen the info page.
    /// </summary>
    public UIToggle _ToggleCharacterInfo;

    //Canvas
    public GameObject _CharacterAbility;
    /// <summary>
    /// Ability-page slots filled by SetSkillInfo and SetLeaderSkillInfo.
    /// </summary>
    public UISprite _ActiveSkillSprite;
    public UILabel _ActiveSkillName;
    public UISprite _LeaderSkillSprite;
    public UILabel _LeaderSkillName;
    public UISprite _PandentSprite;
    public UILabel _PandentName;
    public enum SKILLTYPE
    {
        NONE,
        ACTIVESKILL,
        LEADERSKILL
    };

    /// <summary>
    /// One popup serves both skill kinds; SetPopupSkillUp swaps its background sprite and the atlas
    /// of both skill icons according to _SkillType.
    /// </summary>
    public GameObject _PopupActiveSkillUp;
    public UISprite _BackGround;
    public UILabel _NowSkillName_txt;
    public UILabel _AfterSkillName_txt;
    public UILabel _UpgradeDesc_txt;
    public UILabel _UpgradeDescAf_txt;
    public UISprite _NowSkillSprite;
    public UISprite _AfterSkillSprite;
    /// <summary>
    /// Assigned to _NowSkillSprite and _AfterSkillSprite, so the ac/ps sprite names resolve in the
    /// matching atlas.
    /// </summary>
    public UIAtlas _ActiveSkillAtlas;
    public UIAtlas _LeaderSkillAtlas;
    /// <summary>
    /// Set only by SetPopupActiveSkillUp and SetPopupLeaderSkillUp and never reset here; with NONE,
    /// SetPopupSkillUp just shows the unfilled popup and UpgradeSkill sends nothing but the
    /// analytics event.
    /// </summary>
    SKILLTYPE _SkillType = SKILLTYPE.NONE;

    /// <summary>
    /// Its UI_SQUAD_POPUPEXIT.OnClick is invoked to close the popup when the chosen skill is
    /// already at the cap.
    /// </summary>
    public GameObject _BackFog;
    /// <summary>
    /// Hidden by SetSkillInfo or SetLeaderSkillInfo when the skill level equals _MaxLv.
    /// </summary>
    public GameObject _Btn_ActiveSkillUp;
    public GameObject _Btn_PassiveSkillUp;

    //Character Status
    public GameObject _CharacterStatus;
    public UILabel _CharName;
    public UISprite _CharSprite;
    public UILabel _Txt_Level;
    public UILabel _Txt_Class;
    public UILabel _Txt_Skill;
    public UILabel _Txt_PT;
    /// <summary>
    /// Its fillAmount takes the experience fraction computed in SetCharacterStatus.
    /// </summary>
    public UISprite _Gage_Exp;
    public UISprite _ClassSprite;
    //Ability Status
    public UILabel _Txt_HP;
    public UILabel _Txt_DEF;
    public UILabel _Txt_EVA;
    public UILabel _Txt_REC;
    //Btn
    public UISprite _BtnHPup;
    public UISprite _BtnDEFup;
    public UISprite _BtnEVAup;
    public UISprite _BtnRECup;

    //Toggle
    public UIToggle Btn_Character;
    public UIToggle Btn_CharacterStatus;

    /// <summary>
    /// Skill level cap of 5. Popups and upgrades compare with &gt;=, while the upgrade buttons
    /// compare with equality.
    /// </summary>
    int _MaxLv = 5;
    
    /// <summary>
    /// Opens on the ability page with the status page and the upgrade popup hidden.
    /// </summary>
    void Start()
    {
        _CharacterAbility.SetActive(true);
        _CharacterStatus.SetActive(false);
        _PopupActiveSkillUp.SetActive(false);
    }
    
    public void ResetPopupSkillUp()
    {
        _PopupActiveSkillUp.SetActive(false);
    }

    /// <summary>
    /// Checks the cap before touching _SkillType, so at level 5 or more the popup stays closed and
    /// the previous type is kept. The active level comes from the player's _skillLevel.
    /// </summary>
    public void SetPopupActiveSkillUp()
    {
        int sel = MonoSingleton<UI_SQUAD>.instance.playerIndex;
        int charid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._charID;
        int level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._skillLevel;
        if (level >= _MaxLv)
            return;

        _SkillType = SKILLTYPE.ACTIVESKILL;
        SetPopupSkillUp();
    }

    /// <summary>
    /// Unlike the active skill, the leader skill level is not stored on the player. It is the level
    /// column of the ReaderSkillTable row keyed by the player's _passiveID: each passive ID names
    /// one row with its own level, and upgrading sends another row's key (see UpgradeSkill).
    /// </summary>
    public void SetPopupLeaderSkillUp()
    {
        int sel = MonoSingleton<UI_SQUAD>.instance.playerIndex;
        int passive_id = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._passiveID;
        int level = CSVLoader<ReaderSkillTable>.instance.GetData()[passive_id].level;
        if (level >= _MaxLv)
            return;

        _SkillType = SKILLTYPE.LEADERSKILL;
        SetPopupSkillUp();
    }

    /// <summary>
    /// Redraws the popup, status page and stat buttons from the current player data.
    /// SetPopupSkillUp activates the popup first, so this shows it even while _SkillType is NONE;
    /// if the chosen skill has reached the cap, the popup is closed again through _BackFog.
    /// </summary>
    public void OnRecvCharacterALL()
    {
        SetPopupSkillUp();
        SetCharacterStatus();
        SetUpButtonSprite();
    }

    /// <summary>
    /// With one stat point or more, the four up-buttons are drawn at full alpha. With zero or
    /// fewer, both the sprite alpha and the UIButton default colour alpha are set to 0.25, so the
    /// sprite and the button's resting colour agree.
    /// </summary>
    public void SetUpButtonSprite()
    {
        int point = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UI_SQUAD>.instance.playerIndex)._statPoint;
        if (point >= 1)
        {
            _BtnHPup.GetComponent<UISprite>().alpha = 1f;
            _BtnHPup.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, 1f);
            _BtnDEFup.GetComponent<UISprite>().alpha = 1f;
            _BtnDEFup.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, 1f);
            _BtnEVAup.GetComponent<UISprite>().alpha = 1f;
            _BtnEVAup.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, 1f);
            _BtnRECup.GetComponent<UISprite>().alpha = 1f;
            _BtnRECup.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            _BtnHPup.GetComponent<UISprite>().alpha = 0.25f;
            _BtnHPup.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, 0.25f);
            _BtnDEFup.GetComponent<UISprite>().alpha = 0.25f;
            _BtnDEFup.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, 0.25f);
            _BtnEVAup.GetComponent<UISprite>().alpha = 0.25f;
            _BtnEVAup.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, 0.25f);
            _BtnRECup.GetComponent<UISprite>().alpha = 0.25f;
            _BtnRECup.GetComponent<UIButton>().defaultColor = new Color(1f, 1f, 1f, 0.25f);
        }
    }

    /// <summary>
    /// Fills the shared popup for _SkillType with the current and next skill rows. The next row is
    /// always the table key one above the current ID (skillid + 1 or passive_id + 1), so upgrade
    /// rows must sit at consecutive keys.
    /// </summary>
    public void SetPopupSkillUp()
    {
        _PopupActiveSkillUp.SetActive(true);
        switch (_SkillType)
        {
            #region Active
            case SKILLTYPE.ACTIVESKILL:
                    int sel = MonoSingleton<UI_SQUAD>.instance.playerIndex;
                    int charid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._charID;
                    int level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._skillLevel;
                    // Checked again here because OnRecvCharacterALL calls this method without
                    // going through SetPopupActiveSkillUp's cap check.
                    if(level >= _MaxLv)
                    {
                        _BackFog.GetComponent<UI_SQUAD_POPUPEXIT>().OnClick();
                        return;
                    }
                    _BackGround.spriteName = "active_popup";
                    _AfterSkillSprite.atlas = _NowSkillSprite.atlas = _ActiveSkillAtlas;
                    int tSel = MonoSingleton<UI_SQUAD>.instance.playerIndex;
                    int skillid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(tSel)._skillID;
                    // Names and icons are set only when the player has a skill ID above 0; the two
                    // description lines below run either way.
                    if (skillid > 0)
                    {
                        int level_ = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(tSel)._skillLevel;
                        _NowSkillName_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[skillid].nameID].desc;
                        _AfterSkillName_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[skillid + 1].nameID].desc;
                        // Icon names follow the pattern ac{charID}_{level}_nor, e.g. charID 3 at
                        // level 2 gives "ac3_2_nor". The after icon uses the next row's charID but
                        // the same current level.
                        _NowSkillSprite.spriteName = string.Format("ac{0}_{1}_nor", CSVLoader<SkillTable>.instance.GetData()[skillid].charID, level_);
                        _AfterSkillSprite.spriteName = string.Format("ac{0}_{1}_nor", CSVLoader<SkillTable>.instance.GetData()[skillid + 1].charID, level_);
                    }
                    _UpgradeDesc_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[skillid].descID].desc;
                    _UpgradeDescAf_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[skillid + 1].descID].desc;
            break;
            #endregion Active
            #region Leader
            case SKILLTYPE.LEADERSKILL:
                int sel_ = MonoSingleton<UI_SQUAD>.instance.playerIndex;
                int charid_ = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel_)._charID;
                int passive_id = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel_)._passiveID;
                // The cap uses the ReaderSkillTable row's level, matching SetPopupLeaderSkillUp.
                int level_2 = CSVLoader<ReaderSkillTable>.instance.GetData()[passive_id].level;
                if (level_2 >= _MaxLv)
                {
                    _BackFog.GetComponent<UI_SQUAD_POPUPEXIT>().OnClick();
                    return;
                }

                _BackGround.spriteName = "leader_popup";
                _AfterSkillSprite.atlas = _NowSkillSprite.atlas = _LeaderSkillAtlas;
                int tSel_ = MonoSingleton<UI_SQUAD>.instance.playerIndex;
                if (passive_id > 0)
                {
                    // The level number in the ps icon name comes from the player's _skillLevel,
                    // the same field the active branch uses, not from the ReaderSkillTable row.
                    int level__ = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(tSel_)._skillLevel;
                    _NowSkillName_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<ReaderSkillTable>.instance.GetData()[passive_id].nameID].desc;
                    _AfterSkillName_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<ReaderSkillTable>.instance.GetData()[passive_id + 1].nameID].desc;
                    _NowSkillSprite.spriteName = string.Format("ps{0}_{1}_nor", CSVLoader<ReaderSkillTable>.instance.GetData()[passive_id].charID, level__);
                    _AfterSkillSprite.spriteName = string.Format("ps{0}_{1}_nor", CSVLoader<ReaderSkillTable>.instance.GetData()[passive_id + 1].charID, level__);
                }
                _UpgradeDesc_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<ReaderSkillTable>.instance.GetData()[passive_id].descID].desc;
                _UpgradeDescAf_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<ReaderSkillTable>.instance.GetData()[passive_id + 1].descID].desc;
            break;
            #endregion Leader
        }
    }

    /// <summary>
    /// Sends the purchase for the skill chosen in _SkillType. It scans the whole table for rows of
    /// this character at the next level. For each such row whose price the player's bucks cover, it
    /// sends the upgrade, a character-info refresh and a dollar consume of that price, so with
    /// several matching rows the requests go out once per row.
    /// </summary>
    public void UpgradeSkill()
    {
        switch (_SkillType)
        {
            #region Active
            case SKILLTYPE.ACTIVESKILL:
                    int sel = MonoSingleton<UI_SQUAD>.instance.playerIndex;
                    int charid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._charID;
                    int level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._skillLevel;
                    if (level >= _MaxLv)
                    {
                        Debug.Log("passive skill up limit.");
                    }
                    else
                    {
                        foreach (KeyValuePair<int, SkillTable.sData> p in CSVLoader<SkillTable>.instance.GetData())
                        {
                            if (p.Value.charID == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._charID)
                            {
                                // Example: at level 2, only rows with level 3 for this charID
                                // qualify.
                                if (p.Value.level == (level + 1))
                                {
                                    if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks >= p.Value.price)
                                    {
                                        // Active upgrades identify only the character; the leader
                                        // branch instead sends the matched row key p.Key as the
                                        // new passive ID.
                                        MonoSingleton<NordeRenProtocol>.instance.SendUserCharSkillUP(charid);
                                        MonoSingleton<NordeRenProtocol>.instance.SendUserCharInfo();
                                        MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_DOLLAR, p.Value.price);
                                    }
                                    else
                                        Debug.Log("No Money");
                                }
                            }
                        }
                    }
            break;
            #endregion Active
            #region Leader
            case SKILLTYPE.LEADERSKILL:
                int sel_ = MonoSingleton<UI_SQUAD>.instance.playerIndex;
                int charid_ = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel_)._charID;
                int passive_id = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel_)._passiveID;
                int level_2 = CSVLoader<ReaderSkillTable>.instance.GetData()[passive_id].level;

                if (level_2 >= _MaxLv)
                {
                    Debug.Log("active skill up limit");
                }
                else
                {
                    // Target level, e.g. a row at level 2 makes rows with level 3 for this charID
                    // qualify.
                    level_2 += 1;
                    foreach (KeyValuePair<int, ReaderSkillTable.sData> p in CSVLoader<ReaderSkillTable>.instance.GetData())
                    {
                        if (p.Value.charID == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel_)._charID)
                        {
                            if (p.Value.level == level_2 )
                            {
                                if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks >= p.Value.price)
                                {
                                    MonoSingleton<NordeRenProtocol>.instance.SendUserCharPassive(charid_, p.Key);
                                    MonoSingleton<NordeRenProtocol>.instance.SendUserCharInfo();
                                    MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_DOLLAR, p.Value.price);
                                }
                                else
                                    Debug.Log("No Money");
                            }
                        }
                    }
                }
            break;
            #endregion Leader
        }

        // Runs after the switch on every call, logging a fixed spend of 2500 bucks.
        MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent("Money", "Bucks", "Spend", (long)2500);
        Debug.Log("googleAnalytics - Money_Bucks_Spend");
    }

    /// <summary>
    /// Fills the ability page's active skill slot. With _skillID 0 or less nothing changes,
    /// including the upgrade button's visibility. The icon always uses the level-1 image, e.g.
    /// charID 4 gives "ac4_1_nor".
    /// </summary>
    public void SetSkillInfo()
    {
        int skill_id = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UI_SQUAD>.instance.playerIndex)._skillID;

        if (skill_id > 0)
        {
            var level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UI_SQUAD>.instance.playerIndex)._skillLevel;

            // Hides the button only when the level is exactly _MaxLv.
            if (level == _MaxLv)
            {
                _Btn_ActiveSkillUp.SetActive(false);
            }
            else
            {
                _Btn_ActiveSkillUp.SetActive(true);
            }

            int charid = CSVLoader<SkillTable>.instance.GetData()[skill_id].charID;

            _ActiveSkillSprite.spriteName = string.Format("ac{0}_1_nor", CSVLoader<SkillTable>.instance.GetData()[skill_id].charID);
            _ActiveSkillName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[skill_id].nameID].desc;
        }
    }

    /// <summary>
    /// Works like SetSkillInfo for the leader slot, but takes the level from the ReaderSkillTable
    /// row and names icons ps{charID}_1_nor.
    /// </summary>
    public void SetLeaderSkillInfo()
    {
        int skill_id = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UI_SQUAD>.instance.playerIndex)._passiveID;

        if (skill_id > 0)
        {
            var level = CSVLoader<ReaderSkillTable>.instance.GetData()[skill_id].level;

            if (level == _MaxLv)
            {
                _Btn_PassiveSkillUp.SetActive(false);
            }
            else
            {
                _Btn_PassiveSkillUp.SetActive(true);
            }

            int charid = CSVLoader<ReaderSkillTable>.instance.GetData()[skill_id].charID;

            _LeaderSkillSprite.spriteName = string.Format("ps{0}_1_nor", CSVLoader<ReaderSkillTable>.instance.GetData()[skill_id].charID);
            _LeaderSkillName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<ReaderSkillTable>.instance.GetData()[skill_id].nameID].desc;
        }
    }

    /// <summary>
    /// Closes UI_SQUAD's item view, then sets each panel from its own toggle. Showing the ability
    /// page also hides the upgrade popup; showing the status page refreshes its numbers and the
    /// look of the stat buttons.
    /// </summary>
    public void ToggleCharacterInfo()
    {
        MonoSingleton<UI_SQUAD>.instance.CloseItemView();
        if (Btn_Character.value)
        {
            _CharacterAbility.SetActive(true);
            ResetPopupSkillUp();
        }
        else
        {
            _CharacterAbility.SetActive(false);
        }

        if (Btn_CharacterStatus.value)
        {
            _CharacterStatus.SetActive(true);
            SetCharacterStatus();
            SetUpButtonSprite();
        }
        else
        {
            _CharacterStatus.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the status page for the selected player. The experience bar is gage = (exp −
    /// ExpTable[level].Exp) / (ExpTable[level+1].Exp − ExpTable[level].Exp); e.g. thresholds 100
    /// and 300 with 200 exp give 0.5. ExpTable therefore needs a row for level + 1.
    /// </summary>
    public void SetCharacterStatus()
    {
        //Character name and status
        int sel = MonoSingleton<UI_SQUAD>.instance.playerIndex;
        int charid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._charID;
        int charname = CSVLoader<CharTable>.instance.GetData()[charid].name_Id;
        int level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._level;
        int jobname = CSVLoader<CharTable>.instance.GetData()[charid].classtxt_id;
        float currexp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._exp;
        float prevexp = CSVLoader<ExpTable>.instance.GetData()[level].Exp;
        float nextexp = CSVLoader<ExpTable>.instance.GetData()[level + 1].Exp;
        float gage = (currexp - prevexp) / (nextexp - prevexp);
        int skillid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._skillID;
        // The skill name updates only when a skill ID above 0 exists; otherwise the label keeps
        // its previous text.
        if (skillid > 0)
        {
            int skilllevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._skillLevel;

            _Txt_Skill.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[skillid].nameID].desc;
        }
        // Shown as "class text : character name", with both parts looked up through GameTextTable.
        _CharName.text = string.Format("{0} : {1}", CSVLoader<GameTextTable>.instance.GetData()[jobname].desc, CSVLoader<GameTextTable>.instance.GetData()[charname].desc);
        _Txt_Level.text = "Lv" + level.ToString();
        _Txt_Class.text = MonoSingleton<Zombie>.instance.GetJobTxTName(charid);
        _ClassSprite.spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(charid);
        _Gage_Exp.fillAmount = gage;
        // Portrait sprite, e.g. charID 12 gives "12_char_on".
        _CharSprite.spriteName = charid.ToString() + "_char_on";

        //Ability Status
        _Txt_PT.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._statPoint.ToString();
        _Txt_HP.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._hpPoint.ToString();
        _Txt_DEF.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._defensePoint.ToString();
        _Txt_EVA.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._attackPoint.ToString();
        _Txt_REC.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._criticalPoint.ToString();
    }

    /// <summary>
    /// Called by a stat button, whose UI_SQUAD_STATUSBTNINFO._StatType picks which point to raise
    /// by one on the object returned by GetPlayer. With no stat points it returns without sending
    /// anything. Otherwise it sends SendUserCharChangeStat and SendUserCharInfo, even for a stat
    /// type the switch does not list.
    /// </summary>
    public void UpgradeStat(GameObject obj)
    {
        int sel = MonoSingleton<UI_SQUAD>.instance.playerIndex;
        int charid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._charID;
        var temp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel);
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(sel)._statPoint > 0)
        {
            switch (obj.GetComponent<UI_SQUAD_STATUSBTNINFO>()._StatType)
            {
                case STATTYPE.STAT_HP:
                    temp._hpPoint += 1;
                    break;
                case STATTYPE.STAT_DEF:
                    temp._defensePoint += 1;
                    break;
                case STATTYPE.STAT_EVA:
                    temp._attackPoint += 1;
                    break;
                case STATTYPE.STAT_REC:
                    temp._criticalPoint += 1;
                    break;
            }
        }
        else
            return;

        MonoSingleton<NordeRenProtocol>.instance.SendUserCharChangeStat(charid);
        MonoSingleton<NordeRenProtocol>.instance.SendUserCharInfo();
    }

    /// <summary>
    /// Checks the 2500-bucks price locally. Too few bucks sets the NoticePopup lack-of-bucks
    /// message; enough bucks sets the reset-stat shop item ID and then the confirmation message. No
    /// purchase request is sent from here.
    /// </summary>
    public void ResetSquadStat()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 2500)
        {
            Debug.Log("No Money");
            NoticePopup.instance.Lack_Bucks_MSG = "Looks like you need more Z-Bucks to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_RESET_STAT;
            NoticePopup.instance.Buy_Confirm_ResetStat_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ 2500 BUCKS ]";
        }
    }
    //정보창 염
    public void ResetToggle()
    {
        _ToggleCharacterInfo.value = true;
    }
}
