/*
 * Fills an equipment screen for the squad member currently selected in UISquad_List: level and
 * name, skill icons with level pips, item widgets for the weapon, its four parts and the talisman,
 * an experience bar, a role icon and the computed combat stats, plus a detail popup that can be
 * opened and closed. SendSlotCharacterInfo drives each refresh. It reads the selected player
 * index, passes it to UIPlayers_Cam, then runs GetSkillInfo, GetItemInfo and GetPlayerStat in that
 * order. The stat values combine CharTable base values, the equipped weapon, the talisman and the
 * allocated stat points multiplied by per-character growth rates. _playerIndex is set during a
 * refresh and read later by the stat methods and OnDetail, so a refresh has to run before the
 * popup opens.
 */
using UnityEngine;

/// <summary>
/// A single instance, reached through MonoSingleton, that holds the inspector references for every
/// label, sprite and slot anchor on this screen.
/// </summary>
public class UI_Equip_CharacterInfo : MonoSingleton<UI_Equip_CharacterInfo> {

    public UnityEngine.RenderTexture[] textureList;

    public UITexture charPicTex;

    public UILabel MemeberLvlName;

    public UILabel expValue;

    public UILabel CheckLeader;

    /// <summary>
    /// The *_stat labels show final computed values, the *_point labels show how many stat points
    /// have been allocated, and the *_Title labels are not written by this class.
    /// </summary>
    public UILabel STAT_point;
    public UILabel HP_stat;
    public UILabel HP_point;
    public UILabel CBT_stat;
    public UILabel CBT_point;
    public UILabel DEF_stat;
    public UILabel DEF_point;
    public UILabel AGI_stat;
    public UILabel AGI_point;
    public UILabel MRK_stat;
    public UILabel MRK_point;
    public UILabel ROF_stat;
    public UILabel AMM_stat;
    public UILabel RNG_stat;
    public UILabel HP_Title;
    public UILabel CBT_Title;
    public UILabel DEF_Title;
    public UILabel AGI_Title;
    public UILabel MRK_Title;
    public UILabel ROF_Title;
    public UILabel AMM_Title;
    public UILabel RNG_Title;

    public UILabel detail_ATK;
    public UILabel detail_HP;
    public UILabel detail_AGI;
    public UILabel detail_CRT;
    public UILabel detail_DEF;
    public UILabel detail_ROF;
    public UILabel detail_AMO;
    public UILabel detail_RNG;
    public UILabel detail_Lv;
    public UILabel detail_name;

    public UILabel statPoint;

    public UILabel txt_backBtn;

    public UISprite activeIcon;
    public UISprite passiveIcon;
    public UISprite characterExp;
    public UISprite characterType;
    public UISprite spr_detail;
    public UISprite statPoint_BG;
    /// <summary>
    /// Each of these two grids must have at least four children, because OnPSLvl and OnACLvl
    /// address children 0 to 3 by index.
    /// </summary>
    public GameObject ps_Lvl_grid;
    public GameObject ac_Lvl_grid;

    /// <summary>
    /// Empty anchor objects: GetItemInfo parents the spawned item widgets under them, and ResetSlot
    /// destroys those widgets.
    /// </summary>
    public UnityEngine.GameObject weapon_slot;
    public UnityEngine.GameObject parts_A_slot;
    public UnityEngine.GameObject parts_B_slot;
    public UnityEngine.GameObject parts_C_slot;
    public UnityEngine.GameObject parts_D_slot;
    public UnityEngine.GameObject ammo_slot;
    public UnityEngine.GameObject talisman_slot;
    public UnityEngine.GameObject detail_stat;
    public UnityEngine.GameObject btn_detail;

    public UIAtlas DetailAtlas;
    public UIAtlas CloseAtlas;

    /// <summary>
    /// Stays false until the first OnDisable, so the first OnEnable does not refresh; every later
    /// re-enable refreshes once.
    /// </summary>
    bool bReset = false;
    /// <summary>
    /// Holds -1 until SendSlotCharacterInfo runs; GetPlayerStat and GetDetailStat read player data
    /// through this field.
    /// </summary>
    private int _playerIndex = -1;

    /// <summary>
    /// Whether the detail popup is currently open; OnDetail flips it. OnDisable does not clear it,
    /// so the open or closed state survives hiding the panel.
    /// </summary>
    bool popupOn = false;


    /// <summary>
    /// Rebuilds the panel and the back-button text only when the panel returns after having been
    /// disabled, because the data may have changed while it was hidden.
    /// </summary>
    void OnEnable()
    {
        if (bReset)
        {
            SendSlotCharacterInfo();
            TextSet();

            bReset = false;

        }
    }

    /// <summary>
    /// Marks the panel as needing a refresh the next time it is enabled.
    /// </summary>
    void OnDisable()
    {
        bReset = true;
    }

    /// <summary>
    /// Refreshes the panel from the current squad selection; nothing in this class calls it.
    /// </summary>
    void OnRecvCharacterALL()
    {
        SendSlotCharacterInfo();
    }

    /// <summary>
    /// Does the same refresh as OnRecvCharacterALL and also sets the camera's selectIndex first.
    /// SendSlotCharacterInfo sets that same value again from the same source.
    /// </summary>
    void OnRecvItemALL()
    {
        MonoSingleton<UIPlayers_Cam>.instance.selectIndex = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;
        SendSlotCharacterInfo();
    }

    /// <summary>
    /// Entry point for a full refresh. It requires UISquad_List to have a selectObject that carries
    /// a UISquad_Item component.
    /// </summary>
    void SendSlotCharacterInfo()
    {
        // Caches the index so that GetPlayerStat, GetDetailStat and OnDetail can use it later.
        _playerIndex = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;
        MonoSingleton<UIPlayers_Cam>.instance.selectIndex = _playerIndex;

        // The player's character ID selects a CharTable row, and that row's name_Id selects the
        // display text in GameTextTable.
        int charID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID;
        int gameId = CSVLoader<CharTable>.instance.GetData()[charID].name_Id;
        // Builds the header as "Lv" + level + "." + name. For example, level 12 with the name text
        // Alice gives "Lv12.Alice".
        MemeberLvlName.text = "Lv" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._level.ToString() + "." + CSVLoader<GameTextTable>.instance.GetData()[gameId].desc;

        // Skills come first, then items, then stats. ResetSlot inside GetItemInfo clears the old
        // item widgets before the new ones are attached.
        GetSkillInfo(_playerIndex);
        GetItemInfo(_playerIndex);
        GetPlayerStat(_playerIndex);

    }

    /// <summary>
    /// Attaches an item widget to a slot anchor and places it at the anchor's origin with unit
    /// scale.
    /// </summary>
    void SetSlotPosition(GameObject obj, GameObject obj_slot)
    {
        // Setting transform.parent keeps the world position, so the local position and scale are
        // reset afterwards to snap the widget onto the slot.
        obj.transform.parent = obj_slot.transform;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Rebuilds the item widgets for one player. An index of -1 means the slot is empty and gets no
    /// widget.
    /// </summary>
    void GetItemInfo(int P_index)
    {
        // Removes the widgets from the previous refresh so that the new ones do not stack on top
        // of them.
        ResetSlot();

        int WeaponIndex = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._weapon1ID;
        int TalismanIndex = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._talismanUID;
        // Items are looked up by index in GetItems(). If that item is not a WeaponItem, the "as"
        // cast gives null and all four parts count as empty.
        WeaponItem weaponItem = WeaponIndex != -1 ? MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[WeaponIndex] as WeaponItem : null;

        // The part indices come from the equipped weapon, so with no weapon equipped the part
        // slots stay empty as well.
        int PartsAIndex = weaponItem != null ? weaponItem._parts0UID : -1;
        int PartsBIndex = weaponItem != null ? weaponItem._parts1UID : -1;
        int PartsCIndex = weaponItem != null ? weaponItem._parts2UID : -1;
        int PartsDIndex = weaponItem != null ? weaponItem._parts3UID : -1;

        // weapon slot
        if(WeaponIndex != -1)
        {
            // The weapon uses the TYPE_B widget layout; parts and the talisman below use TYPE_S.
            GameObject weaponInfoUI = MonoSingleton<Zombie>.instance.GetItemInfoUI(WeaponIndex, Zombie.ITEM_UI_TYPE.TYPE_B);
            SetSlotPosition(weaponInfoUI, weapon_slot);

        }
        // Parts A
        if(PartsAIndex != -1)
        {
            GameObject PartsInfoUI = MonoSingleton<Zombie>.instance.GetItemInfoUI(PartsAIndex, Zombie.ITEM_UI_TYPE.TYPE_S);
            SetSlotPosition(PartsInfoUI, parts_A_slot);
        }
        // Parts B
        if (PartsBIndex != -1)
        {
            GameObject PartsInfoUI = MonoSingleton<Zombie>.instance.GetItemInfoUI(PartsBIndex, Zombie.ITEM_UI_TYPE.TYPE_S);
            SetSlotPosition(PartsInfoUI, parts_B_slot);
        }
        if (PartsCIndex != -1)
        {
            GameObject PartsInfoUI = MonoSingleton<Zombie>.instance.GetItemInfoUI(PartsCIndex, Zombie.ITEM_UI_TYPE.TYPE_S);
            SetSlotPosition(PartsInfoUI, parts_C_slot);
        }
        if (PartsDIndex != -1)
        {
            GameObject PartsInfoUI = MonoSingleton<Zombie>.instance.GetItemInfoUI(PartsDIndex, Zombie.ITEM_UI_TYPE.TYPE_S);
            SetSlotPosition(PartsInfoUI, parts_D_slot);
        }

        // Talisman slot
        if(TalismanIndex != -1)
        {
            // The talisman is read directly from the player, so it is shown even when no weapon is
            // equipped.
            GameObject TalismanInfoUI = MonoSingleton<Zombie>.instance.GetItemInfoUI(TalismanIndex, Zombie.ITEM_UI_TYPE.TYPE_S);
            SetSlotPosition(TalismanInfoUI, talisman_slot);


        }
    }

    /// <summary>
    /// Sets the passive and active skill icons and their level pips. When an ID is 0 or less, that
    /// icon and its grid are left as they were.
    /// </summary>
    void GetSkillInfo(int P_index)
    {
        // PassiveID
        int SkillPassiveSerial = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._passiveID;
        // A positive serial is the key into ReaderSkillTable.
        if( SkillPassiveSerial > 0)
        {
            int PassiveCharID = CSVLoader<ReaderSkillTable>.instance.GetData()[SkillPassiveSerial].charID;
            // The passive level is fixed at 1 here. For serial 7 the sprite becomes "ps7_1_nor",
            // and the grid shows one pip.
            int passivelevel = 1;
            // PassiveIcon
            passiveIcon.spriteName = "ps" + SkillPassiveSerial + "_" + passivelevel + "_nor";
            // PassiveLvl
            OnPSLvl(passivelevel);
        }

        // ActiveID
        int ActiveSkillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._skillID;
        if( ActiveSkillID > 0 )
        {
            // The icon name uses the skill's charID from SkillTable rather than the skill ID
            // itself.
            int skillCharID = CSVLoader<SkillTable>.instance.GetData()[ActiveSkillID].charID;
            // For example, skillCharID 12 at skill level 3 gives "ac12_3_nor", and three pips are
            // shown.
            int Activelevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._skillLevel;
            // ActiveIcon
            activeIcon.spriteName = "ac" + skillCharID + "_" + Activelevel + "_nor";
            // ActiveLvl
            OnACLvl(Activelevel);
        }

    }

    /// <summary>
    /// Computes and displays the experience bar, leader marker, role icon and all main stats for
    /// one player. The leader marker is shown when the character in slot 0 has the same charID as
    /// this character.
    /// </summary>
    void GetPlayerStat(int P_index)
    {
        //Character ID
        int characterID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._charID;

        // Character LeaderCheck
        CheckLeader.gameObject.SetActive(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID == characterID ? true : false);

        // Level & Legam P
        int level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._level;
        // Experience is shown relative to the current level. ExpTable must contain entries for
        // both level and level + 1.
        float currentExp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._exp;

        // Both table values are totals at the start of a level, so their difference is the span of
        // the current level.
        float min = CSVLoader<ExpTable>.instance.GetData()[level].Exp;
        float max = CSVLoader<ExpTable>.instance.GetData()[level + 1].Exp;

        float enough = currentExp - min;
        float enoughMax = max - min;

        // Worked example: Exp[5] = 1000, Exp[6] = 1500, current experience 1200. That gives enough
        // = 200 and enoughMax = 500, so the label shows "200/500" and the bar fill is 0.4.
        float enoughP = enough / enoughMax;

        expValue.text = string.Format("{0}/{1}", enough.ToString(), enoughMax.ToString());
        characterExp.fillAmount = enoughP;

        // Character Role
        int job_ID = CSVLoader<CharTable>.instance.GetData()[characterID].job_Id;
        // A job_ID outside 1 to 5 leaves characterType showing whatever sprite it had before.
        switch( job_ID )
        {
            // 원거리 딜러
            case 1:
                characterType.spriteName = "icon_a_dealer";
                break;
            // 근거리 딜러
            case 2:
                characterType.spriteName = "icon_b_dealer";
                break;
            // 탱커
            case 3:
                characterType.spriteName = "icon_tank";
                break;
            // 치료사
            case 4:
                characterType.spriteName = "icon_healer";
                break;
            // 보조
            case 5:
                characterType.spriteName = "icon_supporter";
                break;
        }

        //Character Weapon
        int weaponID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._weapon1ID;
        // The weapon lookup follows the same rule as in GetItemInfo: -1 or a non-WeaponItem gives
        // null, and the weapon terms below then count as 0.
        WeaponItem weaponItem = weaponID != -1 ? MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponID] as WeaponItem : null;

        // Stat Point
        int statPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._statPoint;
        // Character HP
        int characterHP = CSVLoader<CharTable>.instance.GetData()[characterID].health;
        // Character ATK
        int characterATK = CSVLoader<CharTable>.instance.GetData()[characterID].damage + (weaponItem != null ? (int)weaponItem.weaponAttack : 0);
        // Character Def
        float characterDef = CSVLoader<CharTable>.instance.GetData()[characterID].defense;
        // Character Agi
        float characterAgi = CSVLoader<CharTable>.instance.GetData()[characterID].speed;
        // Character Critical
        float characterCri = CSVLoader<CharTable>.instance.GetData()[characterID].critical + (weaponItem != null ? weaponItem.weaponCritical : 0);
        // Weapon AmMo
        float weaponAmmo = weaponItem != null ? weaponItem.weaponAMMO : 0;
        // Weapon Range
        float weaponRange = weaponItem != null ? weaponItem.weaponRange : 0;
        // Weapon Rof
        float weaponRof = weaponItem != null ? weaponItem.weaponROF : 0;
        // Character HP Point
        float characterHPPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._hpPoint;
        // Character Attack Point
        float characterATKPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._attackPoint;
        // Character Def Point
        float characterDefPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._defensePoint;
        // Character Agi Point
        float characterAgiPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._speedPoint;
        // Character Cri Point
        float characterCriPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._criticalPoint;


        // TalismanItem
        if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._talismanUID != -1)
        {
            // The talisman adds flat bonuses to five stats. These are applied before the
            // stat-point bonuses, and the talisman has no effect on ammo, range or rate of fire.
            TalismanItem talismanItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._talismanUID] as TalismanItem;
            characterHP += talismanItem._hp;
            characterATK += talismanItem._att;
            characterDef += talismanItem._def;
            characterCri += talismanItem._cri;
            characterAgi += talismanItem._agi;
        }

        // Shows the unspent stat points for the player in _playerIndex.
        STAT_point.text = string.Format("STAT Point : {0}", statPoint.ToString());
        // For HP and attack, the point count is truncated first, multiplied by the growth rate,
        // and the product is truncated again. For example, 3 points × healthUp 12.5 adds 37.
        characterHP += (int)((int)characterHPPoint * CSVLoader<CharTable>.instance.GetData()[characterID].healthUp);
        characterATK += (int)((int)characterATKPoint * CSVLoader<CharTable>.instance.GetData()[characterID].damageUp);
        // For defense, agility and critical, only the point count is truncated. The product stays
        // a float, so 3 points × defenseUp 1.5 adds 4.5 before the display below.
        characterDef += (int)characterDefPoint * CSVLoader<CharTable>.instance.GetData()[characterID].defenseUp;
        characterAgi += (int)characterAgiPoint * CSVLoader<CharTable>.instance.GetData()[characterID].speedUp;
        characterCri += (int)characterCriPoint * CSVLoader<CharTable>.instance.GetData()[characterID].criticalUp;
        // HP and attack are integers, defense is truncated to an integer for display, and agility
        // and critical use two decimals (1.5 shows as "1.50").
        HP_stat.text = characterHP.ToString();
        CBT_stat.text = characterATK.ToString();
        DEF_stat.text = ((int)characterDef).ToString();
        AGI_stat.text = string.Format("{0:F2}", characterAgi)    ;
        MRK_stat.text = string.Format("{0:F2}", characterCri) ;

        // The ammo, range and rate-of-fire values come only from the weapon, so they read 0, 0.00
        // and 0.00 when no weapon is equipped.
        AMM_stat.text = ((int)weaponAmmo).ToString();
        RNG_stat.text = string.Format("{0:F2}", weaponRange);
        ROF_stat.text = string.Format("{0:F2}", weaponRof);

        // The [6cff00] prefix is an NGUI color tag that colors the allocated point counts.
        HP_point.text = string.Format("[6cff00]{0}",characterHPPoint.ToString());
        CBT_point.text = string.Format("[6cff00]{0}",characterATKPoint.ToString());
        DEF_point.text = string.Format("[6cff00]{0}",characterDefPoint.ToString());
        AGI_point.text = string.Format("[6cff00]{0}",characterAgiPoint.ToString());
        MRK_point.text = string.Format("[6cff00]{0}",characterCriPoint.ToString());

        // The statPoint badge and its background are shown only while the player has at least one
        // unspent point.
        int P_statPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._statPoint;
        this.statPoint.text = P_statPoint.ToString();
        if (P_statPoint > 0)
        {
            statPoint_BG.gameObject.SetActive(true);
            this.statPoint.gameObject.SetActive(true);
        }
        else
        {
            statPoint_BG.gameObject.SetActive(false);
            this.statPoint.gameObject.SetActive(false);
        }
            
    }

    /// <summary>
    /// Turns on the first PS_Lvl pips of the passive grid and turns off the rest. A level outside 1
    /// to 4 changes nothing.
    /// </summary>
    void OnPSLvl(int PS_Lvl)
    {
        switch(PS_Lvl)
        {
            case 1:
                ps_Lvl_grid.transform.GetChild(0).gameObject.SetActive(true);
                ps_Lvl_grid.transform.GetChild(1).gameObject.SetActive(false);
                ps_Lvl_grid.transform.GetChild(2).gameObject.SetActive(false);
                ps_Lvl_grid.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 2:
                ps_Lvl_grid.transform.GetChild(0).gameObject.SetActive(true);
                ps_Lvl_grid.transform.GetChild(1).gameObject.SetActive(true);
                ps_Lvl_grid.transform.GetChild(2).gameObject.SetActive(false);
                ps_Lvl_grid.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 3:
                ps_Lvl_grid.transform.GetChild(0).gameObject.SetActive(true);
                ps_Lvl_grid.transform.GetChild(1).gameObject.SetActive(true);
                ps_Lvl_grid.transform.GetChild(2).gameObject.SetActive(true);
                ps_Lvl_grid.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 4:
                ps_Lvl_grid.transform.GetChild(0).gameObject.SetActive(true);
                ps_Lvl_grid.transform.GetChild(1).gameObject.SetActive(true);
                ps_Lvl_grid.transform.GetChild(2).gameObject.SetActive(true);
                ps_Lvl_grid.transform.GetChild(3).gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Does the same as OnPSLvl for the active-skill grid: level 2, for example, shows children 0
    /// and 1 and hides children 2 and 3.
    /// </summary>
    void OnACLvl(int AC_Lvl)
    {
        switch (AC_Lvl)
        {
            case 1:
                ac_Lvl_grid.transform.GetChild(0).gameObject.SetActive(true);
                ac_Lvl_grid.transform.GetChild(1).gameObject.SetActive(false);
                ac_Lvl_grid.transform.GetChild(2).gameObject.SetActive(false);
                ac_Lvl_grid.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 2:
                ac_Lvl_grid.transform.GetChild(0).gameObject.SetActive(true);
                ac_Lvl_grid.transform.GetChild(1).gameObject.SetActive(true);
                ac_Lvl_grid.transform.GetChild(2).gameObject.SetActive(false);
                ac_Lvl_grid.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 3:
                ac_Lvl_grid.transform.GetChild(0).gameObject.SetActive(true);
                ac_Lvl_grid.transform.GetChild(1).gameObject.SetActive(true);
                ac_Lvl_grid.transform.GetChild(2).gameObject.SetActive(true);
                ac_Lvl_grid.transform.GetChild(3).gameObject.SetActive(false);
                break;
            case 4:
                ac_Lvl_grid.transform.GetChild(0).gameObject.SetActive(true);
                ac_Lvl_grid.transform.GetChild(1).gameObject.SetActive(true);
                ac_Lvl_grid.transform.GetChild(2).gameObject.SetActive(true);
                ac_Lvl_grid.transform.GetChild(3).gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 무기를 내려놓았을때 무기 파츠 탈리스만을 제거
    /// </summary>
    void ResetSlot()
    {
        // Only the first child of each slot is removed, because a refresh attaches at most one
        // widget per slot.
        if (weapon_slot.transform.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so the child still counts in
            // childCount until then.
            Destroy(weapon_slot.transform.GetChild(0).gameObject);
        }
        if (ammo_slot.transform.childCount > 0)
        {
            Destroy(ammo_slot.transform.GetChild(0).gameObject);
        }
        if (talisman_slot.transform.childCount > 0)
        {
            Destroy(talisman_slot.transform.GetChild(0).gameObject);
        }
        if (parts_A_slot.transform.childCount > 0)
        {
            Destroy(parts_A_slot.transform.GetChild(0).gameObject);
        }
        if (parts_B_slot.transform.childCount > 0)
        {
            Destroy(parts_B_slot.transform.GetChild(0).gameObject);
        }
        if (parts_C_slot.transform.childCount > 0)
        {
            Destroy(parts_C_slot.transform.GetChild(0).gameObject);
        }
        if (parts_D_slot.transform.childCount > 0)
        {
            Destroy(parts_D_slot.transform.GetChild(0).gameObject);
        }
    }
//
//  ********************************************   popUp
//

    void OnDetail()
    {
        // Opens the popup on the first press and closes it on the next. The button's sprites are
        // swapped so that it works as a close button while the popup is open.
        if( !popupOn )
        {
            // The popup's values are rebuilt each time it opens, using the cached _playerIndex.
            detail_stat.SetActive(true);
            GetDetailStat(_playerIndex);

            // The normal and hover states share one sprite; only the pressed state uses the _sel
            // variant.
            btn_detail.GetComponent<UIImageButton>().normalSprite = "close_btn_nor";
            btn_detail.GetComponent<UIImageButton>().hoverSprite = "close_btn_nor";
            btn_detail.GetComponent<UIImageButton>().pressedSprite = "close_btn_sel";

            popupOn = true;
        }
        else
        {
            // Restores the status-button sprites before hiding the popup.
            btn_detail.GetComponent<UIImageButton>().normalSprite = "status_btn_nor";
            btn_detail.GetComponent<UIImageButton>().hoverSprite = "status_btn_nor";
            btn_detail.GetComponent<UIImageButton>().pressedSprite = "status_btn_sel";
            detail_stat.SetActive(false);
            popupOn = false;
        }
    }
    /// <summary>
    /// Recomputes the same base, weapon and stat-point values as GetPlayerStat and writes them to
    /// the detail labels. No talisman bonus is added here.
    /// </summary>
    void GetDetailStat(int P_index)
    {
        //Character ID
        int characterID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._charID;

        // Character GameText ID
        int gameId = CSVLoader<CharTable>.instance.GetData()[characterID].name_Id;
        //Character Weapon
        int weaponID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._weapon1ID;
        // The weapon comes from _playerIndex, while the name and level further down use P_index.
        WeaponItem weaponItem = weaponID != -1 ? MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponID] as WeaponItem : null;

        // Character HP
        int characterHP = CSVLoader<CharTable>.instance.GetData()[characterID].health;
        // Character ATK
        int characterATK = CSVLoader<CharTable>.instance.GetData()[characterID].damage + (weaponItem != null ? (int)weaponItem.weaponAttack : 0);
        // Character Def
        float characterDef = CSVLoader<CharTable>.instance.GetData()[characterID].defense;
        // Character Agi
        float characterAgi = CSVLoader<CharTable>.instance.GetData()[characterID].speed;
        // Character Critical
        float characterCri = CSVLoader<CharTable>.instance.GetData()[characterID].critical + (weaponItem != null ? weaponItem.weaponCritical : 0);
        // Weapon AmMo
        float weaponAmmo = weaponItem != null ? weaponItem.weaponAMMO : 0;
        // Weapon Range
        float weaponRange = weaponItem != null ? weaponItem.weaponRange : 0;
        // Weapon Rof
        float weaponRof = weaponItem != null ? weaponItem.weaponROF : 0;
        // Character HP Point
        float characterHPPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._hpPoint;
        // Character Attack Point
        float characterATKPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._attackPoint;
        // Character Def Point
        float characterDefPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._defensePoint;
        // Character Agi Point
        float characterAgiPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._speedPoint;
        // Character Cri Point
        float characterCriPoint = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._criticalPoint;

        // The stat points are applied with the same truncation as in GetPlayerStat: the HP and
        // attack products become integers, and the defense, agility and critical products stay
        // floats.
        characterHP += (int)((int)characterHPPoint * CSVLoader<CharTable>.instance.GetData()[characterID].healthUp);
        characterATK += (int)((int)characterATKPoint * CSVLoader<CharTable>.instance.GetData()[characterID].damageUp);
        characterDef += (int)characterDefPoint * CSVLoader<CharTable>.instance.GetData()[characterID].defenseUp;
        characterAgi += (int)characterAgiPoint * CSVLoader<CharTable>.instance.GetData()[characterID].speedUp;
        characterCri += (int)characterCriPoint * CSVLoader<CharTable>.instance.GetData()[characterID].criticalUp;

        // The name and level lines use fixed Korean labels followed by the name from GameTextTable
        // and the player's level.
        detail_name.text = string.Format("이름 : {0}", CSVLoader<GameTextTable>.instance.GetData()[gameId].desc);
        detail_Lv.text = string.Format("레벨 : {0}", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(P_index)._level);

        detail_ATK.text = string.Format("[fcff00]{0}", characterATK.ToString());
        detail_HP.text = string.Format("[fcff00]{0}", characterHP.ToString());
        // The [fcff00] color tag is added both outside and inside the formatted string; the value
        // uses two decimals.
        detail_AGI.text = "[fcff00]"+string.Format("[fcff00]{0:F2}", characterAgi);
        detail_CRT.text = "[fcff00]"+string.Format("[fcff00]{0:F2}", characterCri);
        detail_DEF.text = string.Format("[fcff00]{0}", ((int)characterDef).ToString());
        detail_ROF.text = "[fcff00]"+ string.Format("[fcff00]{0:F2}",  weaponRof);
        detail_RNG.text = "[fcff00]"+ string.Format("[fcff00]{0:F2}", weaponRange);
        detail_AMO.text = string.Format("[fcff00]{0}", ((int)weaponAmmo).ToString());

    }
    /// <summary>
    /// Loads the back button's caption from GameTextTable; OnEnable calls it only on re-enable.
    /// </summary>
    void TextSet()
    {
        // GameTextTable must contain an entry with key 60060.
        txt_backBtn.text = CSVLoader<GameTextTable>.instance.GetData()[60060].desc;
        
    }

}
