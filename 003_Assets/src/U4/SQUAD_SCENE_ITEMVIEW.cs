/*
 * Builds and maintains an NGUI grid of item icons for the squad screen, and sends an equip request
 * for whichever icon is centered. OnRecvItemALL filters the user's items by UI_SQUAD's current
 * partition and by the current character. It then creates one icon per passing item, keyed by item
 * UID in _itemList. EquipItem reads the centered icon through _centerObject, checks it against the
 * item store and sends it for the player at _playerIndex. ShowItemInventory, or a re-enable after
 * a disable, must run before EquipItem so that _playerIndex is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_SQUAD_ITEMVIEW :MonoBehaviour
{
  public UIGrid grid;
  
  private int _selectItemType = 0;
  public int selectItemType {
    set { _selectItemType = value; }
    get { return _selectItemType; }
  }


  /// <summary>
  /// UID of the item being equipped; -1 means none, and it returns to -1 after each rebuild or
  /// equip attempt.
  /// </summary>
  private int _selectItemUID = -1;

  /// <summary>
  /// Set on disable so the next OnEnable rebuilds the grid; the first enable after load does not
  /// rebuild, leaving that to ShowItemInventory.
  /// </summary>
  private bool isReset = false;

  public UICenterOnChild _centerObject;
  /// <summary>
  /// The icon that UICenterOnChild has snapped to the center, or null when no centering component
  /// is assigned; EquipItem treats it as the selection.
  /// </summary>
  public UnityEngine.GameObject selectObject
  {
    get
    {
      if (_centerObject == null)
        return null;

      return _centerObject.centeredObject;
    }
  }

  private int _playerIndex = -1;
  public UIPanel SelectWindow;
  public GameObject _BtnEquip;
  public GameObject _ItemDesc;
  public GameObject _PendantDesc;
  public GameObject _LeaderSkillDesc;
  public GameObject _ActiveSkillDesc;
  /// <summary>
  /// Icon objects under the grid keyed by item UID and ordered by key; OnRecvItemALL rebuilds it
  /// and EquipItem removes entries.
  /// </summary>
  private SortedDictionary<int, GameObject> _itemList = new SortedDictionary<int, GameObject>();

  void Start()
  {
    selectItemType = 0;
  }

  void Update()
  {
  }

  void OnEnable()
  {
    if (isReset)
    {
      isReset = false;
      // The index refresh comes first so EquipItem targets the player UI_SQUAD currently shows.
      OnRecvUserDataInfo();
      OnRecvItemALL();
    }
  }

  void OnDisable()
  {
    isReset = true;
  }
  void OnRecvUserDataInfo()
  {
    // EquipItem reads this cached copy rather than reading UI_SQUAD directly.
    _playerIndex = MonoSingleton<UI_SQUAD>.instance.playerIndex;
  }

  /// <summary>
  /// Rebuilds the grid from scratch: it empties the cache and destroys the old icons, then adds one
  /// icon per item that matches the selected partition and that the current character can use.
  /// </summary>
  void OnRecvItemALL()
  {
    // Grid 초기화.
    _itemList.Clear();
    _selectItemUID = -1;

    if (grid.transform.childCount > 0)
    {
      foreach (Transform child in grid.transform)
      {
        GameObject.Destroy(child.gameObject);
      }
    }
    // Destroy only takes effect at the end of the frame, so detaching now keeps the old icons out
    // of the grid's children while new ones are added and repositioned.
    grid.transform.DetachChildren();

    GameObject gameobject = null;

    foreach (KeyValuePair<int, ItemObject> item in MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems())
    {
      bool IsEquip = false;

      switch (MonoSingleton<UI_SQUAD>.instance.Select_Partition)
      {
        case SELECT_PARTITION.NONE:
          // NONE ends the whole rebuild, not just this item, so the grid stays empty.
          return;
        case SELECT_PARTITION.WEAPON:
          {
            if (item.Value.GetItemType() != ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
              continue;
            
            // Weapons and talismans count as equipped when _useUID is above 0, while parts count
            // as equipped when it is above -1, so a part whose _useUID is 0 is marked equipped.
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key]._useUID > 0)
              IsEquip = true;
          }
          break;
        case SELECT_PARTITION.PARTS0:
          {
            if (item.Value.GetItemType() != ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
              continue;

            // Parts are split across PARTS0 to PARTS3 by _partsType 0 to 3; for example, under
            // PARTS2 a part with _partsType 1 is skipped.
            PartsItem parts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key] as PartsItem;
            if (parts._partsType != 0)
              continue;

            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key]._useUID > -1)
              IsEquip = true;
          }
          break;
        case SELECT_PARTITION.PARTS1:
          {
            if (item.Value.GetItemType() != ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
              continue;

            PartsItem parts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key] as PartsItem;
            if (parts._partsType != 1)
              continue;

            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key]._useUID > -1)
              IsEquip = true;
          }
          break;
        case SELECT_PARTITION.PARTS2:
          {
            if (item.Value.GetItemType() != ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
              continue;

            PartsItem parts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key] as PartsItem;
            if (parts._partsType != 2)
              continue;

            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key]._useUID > -1)
              IsEquip = true;
          }
          break;
        case SELECT_PARTITION.PARTS3:
          {
            if (item.Value.GetItemType() != ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
              continue;

            PartsItem parts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key] as PartsItem;
            if (parts._partsType != 3)
              continue;

            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key]._useUID > -1)
              IsEquip = true;
          }
          break;
        case SELECT_PARTITION.TALISMAN:
          {
            if (item.Value.GetItemType() != ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN)
              continue;

            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key]._useUID > 0)
              IsEquip = true;
          }
          break;
      }
      if (_itemList.ContainsKey(item.Key) == false)
      {
        // The prefab is instantiated as a temporary so ConfirmValidItem and InitItemUI can run on
        // it before it is cloned into the grid.
        GameObject iconObj = Resources.Load("Prefab/ui/NewUI/Squad/Item") as GameObject;

        GameObject obj = Instantiate(iconObj) as GameObject;

        int charID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(MonoSingleton<UI_SQUAD>.instance.playerIndex)._charID;

        // Items the current character cannot use are dropped, and the temporary is destroyed
        // immediately so it never appears in the scene.
        if (!obj.GetComponent<UI_SQUAD_ITEM>().ConfirmValidItem(charID, item.Key))
        {
          DestroyImmediate(obj);
          continue;
        }

        if (obj.GetComponent<UI_SQUAD_ITEM>().InitItemUI(item.Key))
        {
          // Equip state and the EQUIPED label are set on the temporary before cloning, so the grid
          // copy carries them.
          obj.GetComponent<UI_SQUAD_ITEM>().SetEquipedItem(IsEquip);
          if (IsEquip)
            obj.GetComponent<UI_SQUAD_ITEM>().SetCompareItemPerformance("EQUIPED");
          // AddChild makes a second copy under the grid; that copy is cached and the temporary is
          // discarded.
          gameobject = NGUITools.AddChild(grid.gameObject, obj);
          _itemList.Add(item.Key, gameobject);
          DestroyImmediate(obj);
        }
      }
      else
      {
        // A cached icon is re-parented and its local transform and layer are reset, so it lines up
        // like a freshly added child.
        gameobject = (GameObject)_itemList[item.Key];
        Transform t = gameobject.transform;
        t.parent = grid.gameObject.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        gameobject.layer = grid.gameObject.layer;
        gameobject.SetActive(true);
      }

      // Recenter and Reposition run after every item, so the layout and the centered selection
      // follow each addition.
      grid.GetComponent<UICenterOnChild>().Recenter();
      grid.Reposition();
    }
  }
  /// <summary>
  /// A rebuild that ignores the partition: it keeps _itemList and the icon objects, only
  /// deactivating and unparenting them, so cached icons can be reattached below without being
  /// recreated.
  /// </summary>
  void OnRecvItemALL_Partition()
  {
    // Grid 초기화.
    _selectItemUID = -1;

    // Unparenting the first child lowers childCount by one, so the loop always works on index 0
    // until the grid is empty.
    while (grid.transform.childCount > 0)
    {
      grid.transform.GetChild(0).transform.gameObject.SetActive(false);
      grid.transform.GetChild(0).transform.parent = null;
    }

    GameObject gameobject = null;

    foreach (KeyValuePair<int, ItemObject> item in MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems())
    {
      //장착된 아이템은 제외한다.
      if (item.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON
          && MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key]._useUID > 0)
        continue;
      //장착된 아이템은 제외한다.
      else if (item.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS
               && MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key]._useUID > -1)
        continue;
      //장착된 탈리스만은 제외한다.
      else if (item.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN
               && MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[item.Key]._useUID > 0)
        continue;

      // Items already in the cache take the re-parent path below instead of getting a new
      // instance.
      if (_itemList.ContainsKey(item.Key) == false)
      {
        GameObject iconObj = Resources.Load("Prefab/ui/NewUI/Squad/Item") as GameObject;

        GameObject obj = Instantiate(iconObj) as GameObject;

        if (obj.GetComponent<UI_SQUAD_ITEM>().InitItemUI(item.Key))
        {
          gameobject = NGUITools.AddChild(grid.gameObject, obj);
          _itemList.Add(item.Key, gameobject);
          DestroyImmediate(obj);
        }
      }
      else
      {
        gameobject = (GameObject)_itemList[item.Key];
        Transform t = gameobject.transform;
        t.parent = grid.gameObject.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        gameobject.layer = grid.gameObject.layer;
        gameobject.SetActive(true);
      }

      grid.Reposition();
    }
  }
  /// <summary>
  /// Refreshes the player index, then rebuilds the grid.
  /// </summary>
  public void ShowItemInventory()
  {
    OnRecvUserDataInfo();
    OnRecvItemALL();
  }

  /// <summary>
  /// Cycles SelectWindow off and on, then pins its render queue explicitly to this panel's starting
  /// queue so both panels start from the same queue position.
  /// </summary>
  public void OptionSetting()
  {
    UIPanel _panel = base.gameObject.GetComponent<UIPanel>();
    Debug.LogWarning("renderqueue = " + _panel.startingRenderQueue);

    SelectWindow.gameObject.SetActive(false);
    SelectWindow.gameObject.SetActive(true);
    SelectWindow.renderQueue = UIPanel.RenderQueue.Explicit;
    SelectWindow.startingRenderQueue = _panel.startingRenderQueue;
  }
  /// <summary>
  /// Routes the centered icon's item by type: weapons and talismans are sent to the player's
  /// character, and parts are sent to the player's _weapon1ID.
  /// </summary>
  public void EquipItem()
  {
    if (selectObject == null)
      return;


    int UID = selectObject.GetComponent<UI_SQUAD_ITEM>()._ItemUID;

    // An icon whose UID is no longer in the item store clears the selection and sends nothing.
    if (!MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems().ContainsKey(UID))
    {
      _selectItemUID = -1;
      return;
    }

    // Icons flagged as equipped by OnRecvItemALL are not sent again.
    if (selectObject.GetComponent<UI_SQUAD_ITEM>()._IsEquiped == true)
    {
      Debug.Log("Already Equiped!!");
      return;
    }

    _selectItemUID = UID;

    // Equip _selectItemUID
    if (_selectItemUID > -1)
    {
      switch (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectItemUID].GetItemType())
      {
        case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
          MonoSingleton<NordeRenProtocol>.instance.SendUserItem(_selectItemUID, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID, E_NORDEREN_OBJECT_TYPE.E_OBJECT_WEAPON);
          // Only the cache entry is removed; the icon object stays under the grid until the next
          // rebuild destroys it.
          _itemList.Remove(_selectItemUID);
          break;
        case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
          MonoSingleton<NordeRenProtocol>.instance.SendUserItem(_selectItemUID, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._weapon1ID, E_NORDEREN_OBJECT_TYPE.E_OBJECT_PARTS);
          _itemList.Remove(_selectItemUID);
          break;
        case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
          MonoSingleton<NordeRenProtocol>.instance.SendUserItem(_selectItemUID, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID, E_NORDEREN_OBJECT_TYPE.E_OBJECT_TALISMAN);
          _itemList.Remove(_selectItemUID);
          break;
        // Other item types send nothing.
        default:
          break;
      }

      _selectItemUID = -1;
    }
  }
}
