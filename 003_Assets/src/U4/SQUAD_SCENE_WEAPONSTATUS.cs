/*
 * Shows the stats of the weapon equipped by the player chosen in UI_SQUAD: which part slots are
 * filled, the weapon sprite, and four stat gauges with number labels. InitWeaponStatus adds up the
 * table base value, the weapon's own bonus and one part's _value for each stat. SetInitStat then
 * writes a gauge fill and a number into each stat object. When no weapon is equipped nothing is
 * updated, so whatever was shown before stays.
 */
using UnityEngine;

public class UI_SQUAD_WEAPONSTATUS : MonoBehaviour
{
  public UISprite _WeaponSprite;

  public GameObject _DPS;
  public GameObject _RNG;
  public GameObject _AMM;
  public GameObject _CRT;

  /// <summary>
  /// There is one object per part slot, in the same order as _parts0UID to _parts3UID, and the
  /// array needs at least four entries.
  /// </summary>
  public GameObject[] _parts = new GameObject[4];

  public UI_SQUAD_WEAPONSTATUS()
  {

  }

  public void InitWeaponStatus()
  {
    int weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UI_SQUAD>.instance.playerIndex)._weapon1ID;
    if (weaponUID == -1)
      return;

    WeaponItem equipWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponUID] as WeaponItem;
    int weaponID = equipWeapon._weaponID;
    int[] parts = new int[4] { equipWeapon._parts0UID, equipWeapon._parts1UID, equipWeapon._parts2UID, equipWeapon._parts3UID };

    // A slot's object is shown only when that part UID is not -1.
    for (int i = 0; i < parts.Length; i++)
    {
      if (parts[i] == -1)
      {
        _parts[i].SetActive(false);
      }
      else
      {
        _parts[i].SetActive(true);
      }
    }

    int charID = CSVLoader<WeaponTable>.instance.GetData()[weaponID].useChar;
    // The sprite name is the table's useChar followed by "_4"; for example, useChar 3 gives "3_4".
    _WeaponSprite.spriteName = charID.ToString() + "_4";
    _WeaponSprite.MakePixelPerfect();

    //추가로 붙은 부품 스텟
    float addpart0stat = 0.0f;
    float addpart1stat = 0.0f;
    float addpart2stat = 0.0f;
    float addpart3stat = 0.0f;

    // Each part slot raises one fixed stat: part 0 range, part 1 damage, part 2 critical and part
    // 3 ammo; empty slots add 0.
    if (equipWeapon._parts0UID != -1)
    {
      PartsItem addpart0 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equipWeapon._parts0UID] as PartsItem;
      addpart0stat = addpart0._value;
    }
    if (equipWeapon._parts1UID != -1)
    {
      PartsItem addpart1 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equipWeapon._parts1UID] as PartsItem;
      addpart1stat = addpart1._value;
    }
    if (equipWeapon._parts2UID != -1)
    {
      PartsItem addpart2 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equipWeapon._parts2UID] as PartsItem;
      addpart2stat = addpart2._value;
    }
    if (equipWeapon._parts3UID != -1)
    {
      PartsItem addpart3 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equipWeapon._parts3UID] as PartsItem;
      addpart3stat = addpart3._value;
    }

    float calcRNG = CSVLoader<WeaponTable>.instance.GetData()[weaponID].range + equipWeapon._RANGE + addpart0stat;
    float calcDPS = (CSVLoader<WeaponTable>.instance.GetData()[weaponID].damege_min +
                           CSVLoader<WeaponTable>.instance.GetData()[weaponID].damege_max) * 0.5f + equipWeapon._ATT + addpart1stat;
    float calcCRT = CSVLoader<WeaponTable>.instance.GetData()[weaponID].critical + equipWeapon._CRI + addpart2stat;
    float calcAMM = CSVLoader<WeaponTable>.instance.GetData()[weaponID].ammoCap + equipWeapon._AMMO + addpart3stat;

    // Example: damage 10 to 20 averages 15, plus _ATT 5 and no part gives 20, and a rateOfFire of
    // 2 makes 40.
    calcDPS *= CSVLoader<WeaponTable>.instance.GetData()[weaponID].rateOfFire;

    // Each gauge divides by its own scale (DPS 500, range 10, ammo and critical 100), so 40 DPS
    // fills 0.08. Only DPS is truncated to an integer for its label; the others print their float
    // value.
    float calcDPSAmount = (calcDPS / 500.0f);
    int calcDPSValue = (int)(calcDPS);
    SetInitStat(_DPS, calcDPSAmount, calcDPSValue);

    float calcRNGAmount = (calcRNG / 10.0f);
    SetInitStat(_RNG, calcRNGAmount, calcRNG);

    float calcAMMAmount = (calcAMM / 100.0f);
    SetInitStat(_AMM, calcAMMAmount, calcAMM);

    float calcCRTAmount = (calcCRT / 100.0f);
    SetInitStat(_CRT, calcCRTAmount, calcCRT);

  }
  /// <summary>
  /// StatObj must have a child named Guage with a UISprite and a child named Value with a UILabel.
  /// </summary>
  private void SetInitStat(GameObject StatObj, float amount, float value)
  {
    StatObj.transform.FindChild("Guage").GetComponent<UISprite>().fillAmount = amount;
    StatObj.transform.FindChild("Value").GetComponent<UILabel>().text = value.ToString();
  }
}
