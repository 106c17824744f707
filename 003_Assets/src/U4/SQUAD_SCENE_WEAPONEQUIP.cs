/*
 * Fills the squad screen's equipment slots (the weapon, its four part slots and the talisman) for
 * the player chosen by UI_SQUAD's playerIndex. SetEquipItem reads that player's weapon and
 * talisman UIDs from UserDataMgr and looks them up in the item collection. It passes each part UID
 * to SetPartsInfo, which either shows the part with its check-mark image or clears the slot. A
 * value of -1 marks an empty slot throughout, and with no weapon all four part UIDs become -1.
 */
using UnityEngine;

public class UI_SQUAD_WEAPONEQUIP : MonoBehaviour
{
  /// <summary>
  /// Each slot widget carries its own _Select_Partition, and SetPartsInfo and SetButtonToggleImage
  /// pick sprites from it.
  /// </summary>
  public UI_SQUAD_WEAPONPARTITION _Weapon;
  public UI_SQUAD_WEAPONPARTITION _parts0;
  public UI_SQUAD_WEAPONPARTITION _parts1;
  public UI_SQUAD_WEAPONPARTITION _parts2;
  public UI_SQUAD_WEAPONPARTITION _parts3;

  public UI_SQUAD_WEAPONPARTITION _Talisman;

  public UI_SQUAD_WEAPONEQUIP()
  {

  }
  public void SetEquipItem()
  {
    // Both UIDs come from the player at UI_SQUAD's current playerIndex, so that index must be set
    // before this runs.
    int weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UI_SQUAD>.instance.playerIndex)._weapon1ID;
    int pendantUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UI_SQUAD>.instance.playerIndex)._talismanUID;

    // A weapon UID of -1 leaves equipWeapon null, and each ID below then falls back to -1 as well.
    WeaponItem equipWeapon = weaponUID != -1 ? MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponUID] as WeaponItem : null;
    int weaponID = equipWeapon != null ? equipWeapon._weaponID : -1;
    int parts0UID = equipWeapon != null ? equipWeapon._parts0UID : -1;
    int parts1UID = equipWeapon != null ? equipWeapon._parts1UID : -1;
    int parts2UID = equipWeapon != null ? equipWeapon._parts2UID : -1;
    int parts3UID = equipWeapon != null ? equipWeapon._parts3UID : -1;

    if (weaponID != -1)
    {
      _Weapon.InitItemInfo(weaponID);
      _Weapon._CheckMark.spriteName = "weapon_btn_sel";
    }
    else
    {
      _Weapon._CheckMark.spriteName = "add_btn_sel";
    }

    SetPartsInfo(parts0UID, _parts0);
    SetPartsInfo(parts1UID, _parts1);
    SetPartsInfo(parts2UID, _parts2);
    SetPartsInfo(parts3UID, _parts3);

    // After refreshing, all four part toggles are switched off, so no part slot starts out
    // selected.
    _parts0.gameObject.GetComponent<UIToggle>().value = false;
    _parts1.gameObject.GetComponent<UIToggle>().value = false;
    _parts2.gameObject.GetComponent<UIToggle>().value = false;
    _parts3.gameObject.GetComponent<UIToggle>().value = false;


    if (pendantUID != -1)
    {
      TalismanItem pendant = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[pendantUID] as TalismanItem;
      int UID = pendant._talismanID;
      _Talisman.InitItemInfo(UID);
    }
    else
    {
      // With no talisman, SetPartsInfo clears the slot, and its TALISMAN case skips the add image
      // that other empty slots get.
      SetPartsInfo(pendantUID, _Talisman);
    }

  }


  /// <summary>
  /// A filled slot gets a check mark numbered from one, so PARTS0 gets parts1_btn_sel and PARTS3
  /// gets parts4_btn_sel; a -1 UID clears the slot instead.
  /// </summary>
  private void SetPartsInfo(int UID, UI_SQUAD_WEAPONPARTITION ui_squad_weaponpartition)
  {
    if (UID != -1)
    {
      PartsItem partsInfo = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[UID] as PartsItem;
      // UID is reused here, and the inventory UID is swapped for the part's table ID before
      // InitItemInfo.
      UID = partsInfo._partsID;
      ui_squad_weaponpartition.InitItemInfo(UID);
      switch (ui_squad_weaponpartition._Select_Partition)
      {
        case SELECT_PARTITION.PARTS0:
          ui_squad_weaponpartition.InitCheckMarkImage("parts1_btn_sel");
          break;
        case SELECT_PARTITION.PARTS1:
          ui_squad_weaponpartition.InitCheckMarkImage("parts2_btn_sel");
          break;
        case SELECT_PARTITION.PARTS2:
          ui_squad_weaponpartition.InitCheckMarkImage("parts3_btn_sel");
          break;
        case SELECT_PARTITION.PARTS3:
          ui_squad_weaponpartition.InitCheckMarkImage("parts4_btn_sel");
          break;
      }
    }
    else
    {
      ui_squad_weaponpartition.ClearItemInfo();
      switch (ui_squad_weaponpartition._Select_Partition)
      {
          case SELECT_PARTITION.TALISMAN: 
            break;
          default:
            ui_squad_weaponpartition.InitUnCheckMarkImage("add_btn_sel");
            break;
      }
    }
  }

  public void SetItemPopupInfo()
  {

  }

  /// <summary>
  /// Each case sets the slot's own image and then add_btn_sel, so add_btn_sel is the sprite left
  /// showing.
  /// </summary>
  public void SetButtonToggleImage(UI_SQUAD_WEAPONPARTITION ui_squad_weaponpartition)
  {
    switch (ui_squad_weaponpartition._Select_Partition)
    {
      case SELECT_PARTITION.WEAPON:
        ui_squad_weaponpartition._CheckMark.spriteName = "weapon_btn_sel";
        ui_squad_weaponpartition._CheckMark.spriteName = "add_btn_sel";
        break;
      case SELECT_PARTITION.PARTS0:
        ui_squad_weaponpartition._CheckMark.spriteName = "parts1_btn_sel";
        ui_squad_weaponpartition._CheckMark.spriteName = "add_btn_sel";
        break;
      case SELECT_PARTITION.PARTS1:
        ui_squad_weaponpartition._CheckMark.spriteName = "parts2_btn_sel";
        ui_squad_weaponpartition._CheckMark.spriteName = "add_btn_sel";
        break;
      case SELECT_PARTITION.PARTS2:
        ui_squad_weaponpartition._CheckMark.spriteName = "parts3_btn_sel";
        ui_squad_weaponpartition._CheckMark.spriteName = "add_btn_sel";
        break;
      case SELECT_PARTITION.PARTS3:
        ui_squad_weaponpartition._CheckMark.spriteName = "parts4_btn_sel";
        ui_squad_weaponpartition._CheckMark.spriteName = "add_btn_sel";
        break;
    }
  }
}
