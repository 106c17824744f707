/*
 * Switches the weapon area between an equip view and a status view according to two NGUI toggles,
 * and opens the item view for a chosen slot.
 */
using UnityEngine;

public class UI_SQUAD_WEAPONINFO : MonoBehaviour
{
  public GameObject _WeaponEquip;
  public GameObject _WeaponStatus;
  public UIToggle _ToggleWeaponInfo;

  public UIToggle Btn_Weapon;
  public UIToggle Btn_WeaponStatus;
  public UI_SQUAD_WEAPONINFO()
  {
  }

  // Use this for initialization
  void Start()
  {
    _WeaponEquip.SetActive(true);
    _WeaponStatus.SetActive(false);
  }

  /// <summary>
  /// Closes the item view first; the status view is initialized again each time it is shown.
  /// </summary>
  public void ToggleWeaponInfo()
  {
    MonoSingleton<UI_SQUAD>.instance.CloseItemView();

    if (Btn_Weapon.value == true)
      _WeaponEquip.SetActive(true);
    else
      _WeaponEquip.SetActive(false);

    if (Btn_WeaponStatus.value == true)
    {
      _WeaponStatus.SetActive(true);
      _WeaponStatus.GetComponent<UI_SQUAD_WEAPONSTATUS>().InitWeaponStatus();
    }
    else
      _WeaponStatus.SetActive(false);

  }

  public void SetSelectedItemPartition(GameObject obj)
  {
    // Only a toggle that is on sets the partition and opens the item view, so a call from a toggle
    // being turned off does nothing.
    if (obj.GetComponent<UIToggle>().value)
    {
      MonoSingleton<UI_SQUAD>.instance.Select_Partition = obj.GetComponent<UI_SQUAD_WEAPONPARTITION>()._Select_Partition;
      MonoSingleton<UI_SQUAD>.instance.OpenItemView();
    }
  }

  public void ResetToggle()
  {
    _ToggleWeaponInfo.value = true;
  }
}
