/// <summary>
/// Fills a two-column comparison panel on the squad screen, with the current squad member's
/// equipped item on one side and the chosen inventory item on the other. Init is the entry point:
/// it blanks every label through ResetItemStat, picks the weapon or talisman layout through
/// SetCompareMode, then reads the player record, the item dictionary and several CSV tables to
/// write names, stats and sprite names. Weapons and weapon parts share the weapon layout, and
/// talismans use the talisman layout. For weapons, GetWeaponStat adds table base values, per-item
/// bonuses and installed part values into an ITEMSTAT. The player index and selected item UID are
/// read from the UI_SQUAD singleton, so both must already be set when Init runs.
/// </summary>
public class UI_SQUAD_ITEMDESC : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Picks which of the two layouts SetCompareMode shows; Init passes WEAPON for both weapons and
    /// parts.
    /// </summary>
    public enum ITEMTYPE
    {
        WEAPON,
        TALISMAN
    }

    /// <summary>
    /// Display values for one weapon as computed by GetWeaponStat; ItemLevel is always 0 there, so
    /// the level label shows "Lv0".
    /// </summary>
    public struct ITEMSTAT
    {
        public string ItemName;
        public int ItemLevel;
        public float ATK;
        public float AMM;
        public float RNG;
        public float CRT;
    }

    /// <summary>
    /// Top-level containers toggled by SetCompareMode; after a call with either enum value exactly
    /// one of the two is active.
    /// </summary>
    public UnityEngine.GameObject _WeaponDesc;
    public UnityEngine.GameObject _TalismanDesc;

    // EquipItem(Character's Current Weapon or Talisman)
    public UnityEngine.GameObject _EquipDesc;
    public UILabel _EquipItemName;
    public UILabel _EquipItemLevel;

    public UnityEngine.GameObject _EquipWeaponInfo;
    public UnityEngine.GameObject _EquipTalismanInfo;

    /// <summary>
    /// Weapon stat labels; in parts mode only the one label matching the part type gets a value and
    /// the rest keep the "0" from ResetItemStat.
    /// </summary>
    public UILabel _Equip_ATK_txt;
    public UILabel _Equip_AMM_txt;
    public UILabel _Equip_RNG_txt;
    public UILabel _Equip_CRT_txt;

    /// <summary>
    /// Talisman stat labels fed from TalismanStatTable; EVA shows the cbt column and REC shows agi.
    /// </summary>
    public UILabel _Equip_HP_txt;
    public UILabel _Equip_DEF_txt;
    public UILabel _Equip_EVA_txt;
    public UILabel _Equip_REC_txt;
    /// <summary>
    /// Weapon sprite names are built as "&lt;character id&gt;_&lt;suffix&gt;", talisman sprite
    /// names as "pendant_&lt;talisman id&gt;".
    /// </summary>
    public UISprite _Equip_WeaponSprite;
    public UISprite _Equip_TalismanSprite;

    // SelectItem(Selected Weapon or Talisman)
    public UnityEngine.GameObject _SelectDesc;
    public UILabel _SelectItemName;
    public UILabel _SelectItemLevel;

    public UnityEngine.GameObject _SelectWeaponInfo;
    public UnityEngine.GameObject _SelectTalismanInfo;

    public UILabel _Select_ATK_txt;
    public UILabel _Select_AMM_txt;
    public UILabel _Select_RNG_txt;
    public UILabel _Select_CRT_txt;

    public UILabel _Select_HP_txt;
    public UILabel _Select_DEF_txt;
    public UILabel _Select_EVA_txt;
    public UILabel _Select_REC_txt;
    public UISprite _Select_WeaponSprite;
    public UISprite _Select_TalismanSprite;

    /// <summary>
    /// Toggles three show/hide pairs (description, equip info, select info) together so both
    /// columns always use the same layout; any other enum value changes nothing.
    /// </summary>
    private void SetCompareMode(UI_SQUAD_ITEMDESC.ITEMTYPE type)
    {
        switch (type)
        {
            case UI_SQUAD_ITEMDESC.ITEMTYPE.TALISMAN:
                this._WeaponDesc.SetActive(false);
                this._TalismanDesc.SetActive(true);

                this._EquipWeaponInfo.SetActive(false);
                this._EquipTalismanInfo.SetActive(true);

                this._SelectWeaponInfo.SetActive(false);
                this._SelectTalismanInfo.SetActive(true);
                break;
            case UI_SQUAD_ITEMDESC.ITEMTYPE.WEAPON:
                this._WeaponDesc.SetActive(true);
                this._TalismanDesc.SetActive(false);

                this._EquipWeaponInfo.SetActive(true);
                this._EquipTalismanInfo.SetActive(false);

                this._SelectWeaponInfo.SetActive(true);
                this._SelectTalismanInfo.SetActive(false);
                break;
        }
    }

    /// <summary>
    ///  ITEM Stat UI 초기화.
    /// </summary>
    private void ResetItemStat()
    {
        // Placeholders matter because every branch of Init writes only part of the labels: a part
        // fills one stat per side, and an unequipped talisman leaves the whole equip column here.
        // Sprite names are not reset, so a branch that skips a sprite keeps the name from the
        // previous Init.
        this._EquipItemName.text = "None EquipItem";
        this._EquipItemLevel.text = "Lv 0";
        this._Equip_ATK_txt.text = "0";
        this._Equip_AMM_txt.text = "0";
        this._Equip_RNG_txt.text = "0";
        this._Equip_CRT_txt.text = "0";
        this._Equip_HP_txt.text = "0";
        this._Equip_DEF_txt.text = "0";
        this._Equip_EVA_txt.text = "0";
        this._Equip_REC_txt.text = "0";
        this._SelectItemName.text = "None SelectItem";
        this._SelectItemLevel.text = "Lv 0";
        this._Select_ATK_txt.text = "0";
        this._Select_AMM_txt.text = "0";
        this._Select_RNG_txt.text = "0";
        this._Select_CRT_txt.text = "0";
        this._Select_HP_txt.text = "0";
        this._Select_DEF_txt.text = "0";
        this._Select_EVA_txt.text = "0";
        this._Select_REC_txt.text = "0";
    }

    /// <summary>
    /// Dispatches on the item category: each branch fills the equip column from the player's
    /// current gear and the select column from the item at UI_SQUAD.SelectedItemUID.
    /// </summary>
    public void Init(ItemObject.E_ITEM_TYPE itemtype)
    {
        // Read once and reused for every GetPlayer call below.
        int _iPlayerIndex = MonoSingleton<UI_SQUAD>.instance.playerIndex;
        // Must run before the switch so labels a branch doesn't write show placeholders instead of
        // values from an earlier call.
        this.ResetItemStat();
        switch (itemtype)
        {
            case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
                {
                    this.SetCompareMode(ITEMTYPE.WEAPON);

                    // The weapon side always compares against the player's first weapon slot; the
                    // UID is a key into the GetItems dictionary.
                    int equipWeapon1UID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_iPlayerIndex)._weapon1ID;

                    // The "as" cast gives null when the entry is not a WeaponItem, and
                    // GetWeaponStat reads fields from it directly.
                    WeaponItem equipWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equipWeapon1UID] as WeaponItem;
                    UI_SQUAD_ITEMDESC.ITEMSTAT itemstatusTmp = new UI_SQUAD_ITEMDESC.ITEMSTAT();
                    itemstatusTmp = GetWeaponStat(equipWeapon, itemstatusTmp);

                    this._EquipItemName.text = itemstatusTmp.ItemName;
                    // No space after "Lv" here, unlike the "Lv 0" placeholder.
                    this._EquipItemLevel.text = "Lv" + itemstatusTmp.ItemLevel.ToString();
                    this._Equip_ATK_txt.text = itemstatusTmp.ATK.ToString();
                    this._Equip_AMM_txt.text = itemstatusTmp.AMM.ToString();
                    this._Equip_RNG_txt.text = itemstatusTmp.RNG.ToString();
                    this._Equip_CRT_txt.text = itemstatusTmp.CRT.ToString();
                    // The equip sprite is keyed by the player's _charID with the fixed suffix
                    // "_4", e.g. _charID 12 gives "12_4"; the parts branch uses suffixes 0 to 3
                    // instead.
                    this._Equip_WeaponSprite.spriteName = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_iPlayerIndex)._charID.ToString() + "_4";
                    // MakePixelPerfect resizes the sprite to its atlas size, needed after the
                    // sprite name changes.
                    this._Equip_WeaponSprite.MakePixelPerfect();

                    // SelectItem
                    int selectItemUID = MonoSingleton<UI_SQUAD>.instance.SelectedItemUID;
                    // Reads the selected entry's own uID and uses it as the key for a second
                    // lookup into the same dictionary.
                    int selWeaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[selectItemUID].uID;
                    WeaponItem selWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[selWeaponUID] as WeaponItem;
                    UI_SQUAD_ITEMDESC.ITEMSTAT itemstatusTmp2 = new UI_SQUAD_ITEMDESC.ITEMSTAT();
                    itemstatusTmp2 = GetWeaponStat(selWeapon, itemstatusTmp2);

                    this._SelectItemName.text = itemstatusTmp2.ItemName;
                    this._SelectItemLevel.text = "Lv" + itemstatusTmp2.ItemLevel.ToString();
                    this._Select_ATK_txt.text = itemstatusTmp2.ATK.ToString();
                    this._Select_AMM_txt.text = itemstatusTmp2.AMM.ToString();
                    this._Select_RNG_txt.text = itemstatusTmp2.RNG.ToString();
                    this._Select_CRT_txt.text = itemstatusTmp2.CRT.ToString();
                    // Unlike the equip side, the selected weapon's sprite is keyed by the weapon
                    // table's useChar, not by the player's character.
                    this._Select_WeaponSprite.spriteName = CSVLoader<WeaponTable>.instance.GetData()[selWeapon._weaponID].useChar.ToString() + "_4";
                    this._Select_WeaponSprite.MakePixelPerfect();
                    break;
                }
            // Compares a single part: the selected part against whatever sits in the same slot of
            // the player's first weapon.
            case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
                {
                    this.SetCompareMode(ITEMTYPE.WEAPON);

                    int selectItemUID = MonoSingleton<UI_SQUAD>.instance.SelectedItemUID;

                    PartsItem selParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[selectItemUID] as PartsItem;

                    // The part type picks both the slot and the stat: 0 is range, 1 attack, 2
                    // critical, 3 ammo, the same mapping GetWeaponStat uses. Any other value
                    // writes no stat but still goes into the sprite name.
                    int useType = selParts._partsType;

                    int equipWeaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_iPlayerIndex)._weapon1ID;
                    WeaponItem equiptWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equipWeaponUID] as WeaponItem;
                    int equipWeaponID = equiptWeapon._weaponID;

                    // A slot UID of -1 means the slot is empty, and then the equip column keeps
                    // "None EquipItem" and zeros.
                    switch (useType)
                    {
                        case 0:
                            if (equiptWeapon._parts0UID != -1)
                            {
                                PartsItem equiptParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equiptWeapon._parts0UID] as PartsItem;
                                this._Equip_RNG_txt.text = equiptParts._value.ToString();
                                // A part's display name is found by going from PartsTable's nameID
                                // to GameTextTable's desc text.
                                this._EquipItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[equiptParts._partsID].nameID].desc;
                            }
                            break;
                        case 1:
                            if (equiptWeapon._parts1UID != -1)
                            {
                                PartsItem equiptParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equiptWeapon._parts1UID] as PartsItem;
                                this._Equip_ATK_txt.text = equiptParts._value.ToString();
                                this._EquipItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[equiptParts._partsID].nameID].desc;
                            }
                            break;
                        case 2:
                            if (equiptWeapon._parts2UID != -1)
                            {
                                PartsItem equiptParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equiptWeapon._parts2UID] as PartsItem;
                                this._Equip_CRT_txt.text = equiptParts._value.ToString();
                                this._EquipItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[equiptParts._partsID].nameID].desc;
                            }
                            break;
                        case 3:
                            if (equiptWeapon._parts3UID != -1)
                            {
                                PartsItem equiptParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equiptWeapon._parts3UID] as PartsItem;
                                this._Equip_AMM_txt.text = equiptParts._value.ToString();
                                this._EquipItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[equiptParts._partsID].nameID].desc;
                            }
                            break;
                    }
                    // Sprite name is "<useChar>_<part type>", e.g. useChar 3 with type 2 gives
                    // "3_2"; it comes from the equipped weapon, so both columns get the same
                    // picture.
                    this._Equip_WeaponSprite.spriteName = CSVLoader<WeaponTable>.instance.GetData()[equipWeaponID].useChar.ToString() + "_" + useType.ToString();
                    this._Equip_WeaponSprite.MakePixelPerfect();

                    // The selected part's value goes into the select label for the same stat the
                    // equip side used.
                    switch (useType)
                    {
                        case 0:
                            this._Select_RNG_txt.text = selParts._value.ToString();
                            break;
                        case 1:
                            this._Select_ATK_txt.text = selParts._value.ToString();
                            break;
                        case 2:
                            this._Select_CRT_txt.text = selParts._value.ToString();
                            break;
                        case 3:
                            this._Select_AMM_txt.text = selParts._value.ToString();
                            break;
                    }
                    this._SelectItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[selParts._partsID].nameID].desc;
                    this._Select_WeaponSprite.spriteName = CSVLoader<WeaponTable>.instance.GetData()[equipWeaponID].useChar.ToString() + "_" + useType.ToString();
                    this._Select_WeaponSprite.MakePixelPerfect();
                    break;
                }
            // Talisman stats come straight from TalismanStatTable by talisman ID, with no per-item
            // bonuses.
            case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
                {
                    this.SetCompareMode(ITEMTYPE.TALISMAN);

                    // Set EquipItem
                    if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_iPlayerIndex)._talismanUID > -1)
                    {
                        int talismanUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_iPlayerIndex)._talismanUID;
                        TalismanItem invTalismanItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[talismanUID] as TalismanItem;

                        // The talisman ID keys TalismanTable for the name, TalismanStatTable for
                        // the four stats and the sprite name.
                        int equipTalismanID = invTalismanItem._talismanID;

                        this._EquipItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<TalismanTable>.instance.GetData()[equipTalismanID]._name].desc;

                        this._Equip_HP_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[equipTalismanID].hp.ToString();
                        this._Equip_DEF_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[equipTalismanID].def.ToString();
                        this._Equip_EVA_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[equipTalismanID].cbt.ToString();
                        this._Equip_REC_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[equipTalismanID].agi.ToString();

                        // E.g. talisman ID 7 gives "pendant_7".
                        this._Equip_TalismanSprite.spriteName = "pendant_" + equipTalismanID.ToString();
                        this._Equip_TalismanSprite.MakePixelPerfect();
                    }

                    // Set SelectItem
                    int selectItemUID = MonoSingleton<UI_SQUAD>.instance.SelectedItemUID;
                    // The select side has no empty check, so SelectedItemUID must refer to a
                    // TalismanItem here.
                    TalismanItem selTalisman = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[selectItemUID] as TalismanItem;

                    int selTalismanID = selTalisman._talismanID;

                    this._SelectItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<TalismanTable>.instance.GetData()[selTalismanID]._name].desc;

                    this._Select_HP_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[selTalismanID].hp.ToString();
                    this._Select_DEF_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[selTalismanID].def.ToString();
                    this._Select_EVA_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[selTalismanID].cbt.ToString();
                    this._Select_REC_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[selTalismanID].agi.ToString();

                    this._Select_TalismanSprite.spriteName = "pendant_" + selTalismanID.ToString();
                    this._Select_TalismanSprite.MakePixelPerfect();
                    break;
                }
        }
    }

    /// <summary>
    /// Starts from the weapon table's base values, adds the item's own bonuses and the value of
    /// each installed part, and returns the filled struct. The struct arrives as a copy, so callers
    /// must use the return value.
    /// </summary>
    private UI_SQUAD_ITEMDESC.ITEMSTAT GetWeaponStat(WeaponItem weapon, UI_SQUAD_ITEMDESC.ITEMSTAT temp_itemstat)
    {
        int weaponID = weapon._weaponID;

        // Each part stat stays 0 when its slot holds -1, so an empty slot adds nothing.
        float RNG_parts_stat = 0;
        float ATK_parts_stat = 0;
        float CRT_parts_stat = 0;
        float AMM_parts_stat = 0;

        // Slot 0 feeds range, 1 attack, 2 critical and 3 ammo; a slot stores one part, so its
        // value replaces the 0 rather than summing.
        if (weapon._parts0UID != -1)
        {
            PartsItem invParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon._parts0UID] as PartsItem;
            RNG_parts_stat = invParts._value;
        }

        if (weapon._parts1UID != -1)
        {
            PartsItem invParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon._parts1UID] as PartsItem;
            ATK_parts_stat = invParts._value;
        }

        if (weapon._parts2UID != -1)
        {
            PartsItem invParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon._parts2UID] as PartsItem;
            CRT_parts_stat = invParts._value;
        }

        if (weapon._parts3UID != -1)
        {
            PartsItem invParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon._parts3UID] as PartsItem;
            AMM_parts_stat = invParts._value;
        }

        // Attack is the midpoint of the table damage range plus bonuses, e.g. min 10 and max 20
        // with _ATT 3 and a slot-1 part of 5 gives 15 + 3 + 5 = 23.
        float ATK = ((CSVLoader<WeaponTable>.instance.GetData()[weaponID].damege_min + CSVLoader<WeaponTable>.instance.GetData()[weaponID].damege_max) * 0.5f) + weapon._ATT + ATK_parts_stat;

        // Name text goes from WeaponTable's nameID to GameTextTable's desc text.
        temp_itemstat.ItemName = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<WeaponTable>.instance.GetData()[weaponID].nameID].desc;
        temp_itemstat.ItemLevel = 0;   // 미사용
        temp_itemstat.ATK = ATK;
        // Ammo, range and critical are each table value plus the item's own bonus plus the
        // matching part value, e.g. ammoCap 30, _AMMO 5 and a slot-3 part of 10 gives 45.
        temp_itemstat.AMM = CSVLoader<WeaponTable>.instance.GetData()[weaponID].ammoCap + weapon._AMMO + AMM_parts_stat;
        temp_itemstat.RNG = CSVLoader<WeaponTable>.instance.GetData()[weaponID].range + weapon._RANGE + RNG_parts_stat;
        temp_itemstat.CRT = CSVLoader<WeaponTable>.instance.GetData()[weaponID].critical + weapon._CRI + CRT_parts_stat;

        return temp_itemstat;
    }
}
