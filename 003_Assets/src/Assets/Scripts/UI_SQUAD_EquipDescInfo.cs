/*
 * Fills an equipment description panel for the player selected in UI_SQUAD. Init takes the picked
 * slot. The weapon case always describes the player's _weapon1ID weapon, while the four parts
 * cases describe the part installed in the matching slot of that same weapon.
 */
using UnityEngine;

public class UI_SQUAD_EquipDescInfo : MonoBehaviour
{
    //equip
    public UILabel _ItemName;
    /// <summary>
    /// Labels for attack, ammo capacity, range and critical; Init writes all four in each case it
    /// handles.
    /// </summary>
    public UILabel _ATK_txt;
    public UILabel _AMM_txt;
    public UILabel _RNG_txt;
    public UILabel _CRT_txt;
    /// <summary>
    /// ItemUID is read only in the parts cases, where it is a PartsTable key used to learn the part
    /// type. Other partitions leave the labels untouched.
    /// </summary>
    public void Init(SELECT_PARTITION select_partition, int ItemUID)
    {
        int idx = MonoSingleton<UI_SQUAD>.instance.playerIndex;
        switch (select_partition)
        {
            case SELECT_PARTITION.WEAPON:
                int _uid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._weapon1ID;
                WeaponItem tWeaponItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid] as WeaponItem;
                int tpIdx = tWeaponItem._weaponID;
                // Attack is the table's damage midpoint plus the item's own bonus, e.g. min 10,
                // max 20 and _ATT 5 give (10 + 20) × 0.5 + 5 = 20.
                float atk = (CSVLoader<WeaponTable>.instance.GetData()[tpIdx].damege_min +
                    CSVLoader<WeaponTable>.instance.GetData()[tpIdx].damege_max) * 0.5f + tWeaponItem._ATT;

                _ItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<WeaponTable>.instance.GetData()[tpIdx].nameID].desc;
                _ATK_txt.text = atk.ToString();
                _AMM_txt.text = CSVLoader<WeaponTable>.instance.GetData()[tpIdx].ammoCap.ToString();
                _RNG_txt.text = CSVLoader<WeaponTable>.instance.GetData()[tpIdx].range.ToString();
                _CRT_txt.text = CSVLoader<WeaponTable>.instance.GetData()[tpIdx].critical.ToString(); ;
                break;
            case SELECT_PARTITION.PARTS0:
            case SELECT_PARTITION.PARTS1:
            case SELECT_PARTITION.PARTS2:
            case SELECT_PARTITION.PARTS3:
                int _weapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._weapon1ID;
                WeaponItem mWeaponItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_weapon] as WeaponItem;
                int tpIdx_ = mWeaponItem._weaponID;
                // The part type picks both the weapon slot and the stat: 0 fills range, 1 attack,
                // 2 critical and 3 ammo.
                int type = CSVLoader<PartsTable>.instance.GetData()[ItemUID].type;
                // All four start at 0, so the stats the part type doesn't cover, and an empty
                // slot, display "0".
                float rng = 0, atk_ = 0, crt = 0, amm = 0;

                _ATK_txt.text = string.Empty;
                _AMM_txt.text = string.Empty;
                _RNG_txt.text = string.Empty;
                _CRT_txt.text = string.Empty;
                switch (type)
                {
                    case 0://range
                        // -1 marks an empty slot, and the value stays 0.
                        if (mWeaponItem._parts0UID == -1)
                            break;

                        PartsItem tPartsItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[mWeaponItem._parts0UID] as PartsItem;
                        // The value comes from the part installed in the weapon's slot, not from
                        // the ItemUID row.
                        rng =tPartsItem._value;
                        break;
                    case 1:
                        if (mWeaponItem._parts1UID == -1)
                            break;

                        PartsItem tPartsItem_1 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[mWeaponItem._parts1UID] as PartsItem;
                        atk_ = tPartsItem_1._value;
                        break;
                    case 2:
                        if (mWeaponItem._parts2UID == -1)
                            break;

                        PartsItem tPartsItem_2 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[mWeaponItem._parts2UID] as PartsItem;
                        crt = tPartsItem_2._value;
                        break;
                    case 3:
                        if (mWeaponItem._parts3UID == -1)
                            break;

                        PartsItem tPartsItem_3 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[mWeaponItem._parts3UID] as PartsItem;
                        amm = tPartsItem_3._value;
                        break;
                }
                // _ItemName is not set in this branch and keeps its earlier text.
                _RNG_txt.text = rng.ToString();
                _ATK_txt.text = atk_.ToString();
                _CRT_txt.text = crt.ToString();
                _AMM_txt.text = amm.ToString();
                break;
        }
    }
}
