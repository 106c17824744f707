/*
 * Drives one equipment slot button, which shows the item for its SELECT_PARTITION, an empty ADD
 * state or a check mark. InitItemInfo looks up the given ID in the weapon, parts or talisman
 * tables. It sets the slot sprite and the button's normal sprite to the same name so the button
 * keeps it after hover or press, and fills the name label from GameTextTable. ClearItemInfo puts
 * the slot back into the add state.
 */
using UnityEngine;

public class UI_SQUAD_WEAPONPARTITION : MonoBehaviour
{
  public SELECT_PARTITION _Select_Partition;
  public UISprite _ItemSprite;
  public UILabel _ItemName;
  public UISprite _CheckMark;

  public GameObject _PressingInfo;

  public UI_SQUAD_WEAPONPARTITION()
  {
  }

  /// <summary>
  /// ItemUID serves directly as the key into the CSV tables.
  /// </summary>
  public void InitItemInfo(int ItemUID)
  {
    switch (_Select_Partition)
    {
      case SELECT_PARTITION.WEAPON:
        _PressingInfo.GetComponent<UI_SQUAD_EquipDescInfo>().Init(_Select_Partition, ItemUID);
        int charID = CSVLoader<WeaponTable>.instance.GetData()[ItemUID].useChar;
        // Weapon sprites are the using character's ID plus _4; for example, useChar 12 gives 12_4.
        _ItemSprite.spriteName = charID.ToString() + "_4";
        this.gameObject.GetComponent<UIButton>().normalSprite = charID.ToString() + "_4";
        _ItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<WeaponTable>.instance.GetData()[ItemUID].nameID].desc;
        _ItemSprite.MakePixelPerfect();
        break;
      case SELECT_PARTITION.PARTS0:
      case SELECT_PARTITION.PARTS1:
      case SELECT_PARTITION.PARTS2:
      case SELECT_PARTITION.PARTS3:
         _PressingInfo.GetComponent<UI_SQUAD_EquipDescInfo>().Init(_Select_Partition, ItemUID);
        // Parts find their character through their weapon: for example, a part with weaponID 30,
        // whose weapon has useChar 12, and with type 2 gives 12_2.
        int weaponID = CSVLoader<PartsTable>.instance.GetData()[ItemUID].weaponID;
        int CharID = CSVLoader<WeaponTable>.instance.GetData()[weaponID].useChar;
        int PartsType = CSVLoader<PartsTable>.instance.GetData()[ItemUID].type;
        _ItemSprite.spriteName = CharID.ToString() + "_" + PartsType.ToString();
        this.gameObject.GetComponent<UIButton>().normalSprite = CharID.ToString() + "_" + PartsType.ToString();
        _ItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[ItemUID].nameID].desc;
        _ItemSprite.MakePixelPerfect();
        break;

      // The talisman case leaves _PressingInfo untouched, and its sprite is pendant_ plus the
      // table's _id.
      case SELECT_PARTITION.TALISMAN:

        int talismanCode = CSVLoader<TalismanTable>.instance.GetData()[ItemUID]._id;
        _ItemSprite.spriteName = "pendant_" + talismanCode.ToString();
        this.gameObject.GetComponent<UIButton>().normalSprite = "pendant_" + talismanCode.ToString();
        _ItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<TalismanTable>.instance.GetData()[ItemUID]._name].desc;
        _ItemSprite.MakePixelPerfect();

        break;
    }
  }
  /// <summary>
  /// Same steps as the parts branch of InitItemInfo, for a slot known to hold parts.
  /// </summary>
  private void InitPartsItem(int ItemUID)
  {
    _PressingInfo.GetComponent<UI_SQUAD_EquipDescInfo>().Init(_Select_Partition, ItemUID);
    int weaponID = CSVLoader<PartsTable>.instance.GetData()[ItemUID].weaponID;
    int CharID = CSVLoader<WeaponTable>.instance.GetData()[weaponID].useChar;
    int PartsType = CSVLoader<PartsTable>.instance.GetData()[ItemUID].type;
    _ItemSprite.spriteName = CharID.ToString() + "_" + PartsType.ToString();
    this.gameObject.GetComponent<UIButton>().normalSprite = CharID.ToString() + "_" + PartsType.ToString();
    _ItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[ItemUID].nameID].desc;
    _ItemSprite.MakePixelPerfect();
  }
  /// <summary>
  /// Puts the slot into the empty state, with the add sprite on both the widget and the button and
  /// ADD as the label.
  /// </summary>
  public void ClearItemInfo()
  {
    _ItemSprite.spriteName = "add_btn_nor";
    _ItemSprite.MakePixelPerfect();

    this.gameObject.GetComponent<UIButton>().normalSprite = "add_btn_nor";
    _ItemName.text = "ADD";
  }
  /// <summary>
  /// Checked and unchecked marks differ only in depth, 0 versus 2; in NGUI a widget with higher
  /// depth draws above lower-depth widgets in the same panel.
  /// </summary>
  public void InitCheckMarkImage(string spritename)
  {
    _CheckMark.spriteName = spritename;
    _CheckMark.GetComponent<UISprite>().depth = 0;
    _CheckMark.MakePixelPerfect();
  }
  public void InitUnCheckMarkImage(string spritename)
  {
    _CheckMark.spriteName = spritename;
    _CheckMark.GetComponent<UISprite>().depth = 2;
    _CheckMark.MakePixelPerfect();
  }
}
