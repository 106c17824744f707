/*
 * Builds a grid with one entry for every supply box the user owns, plus empty slots up to the box
 * inventory size and a final slot whose click queues the command-10023 request. Clicking a box
 * entry stores its kind (1–11) in selectItemType, and the setter refreshes the detail panel: icon,
 * name, description and use button. The use handler first checks that the matching inventory
 * (weapon, parts or talisman) still has room. It then opens a TakeItemUI popup, queues a
 * command-10024 request and clears the selection. Every time the page is enabled, the selection is
 * reset and the whole grid is rebuilt from UserDataMgr.
 */
using UnityEngine;
using System.Collections.Generic;

public class SupplyBoxListPage : MonoBehaviour
{
    public UISprite _itemImage;
    public UILabel _itemName;
    public UILabel _itemDesc;
    public UIImageButton _useBtn;
    public GridItemAdder _gridItem;

    public GameObject _scrollView;

    public Dictionary<int, GameObject> _listItems = new Dictionary<int, GameObject>();

    /// <summary>
    /// Zero means nothing is selected; 1–11 are the box kinds that OnRecvSupplyBoxInfo writes into
    /// each entry's itemType.
    /// </summary>
    private int _selectItemType = 0;
    public int selectItemType
    {
        get
        {
            return _selectItemType;
        }
        set
        {
            _selectItemType = value;
            // With nothing selected, the name, description and icon are hidden and the use button
            // is disabled.
            if( 0 == _selectItemType )
            {
                _itemName.gameObject.SetActive(false);
                _itemDesc.gameObject.SetActive(false);
                _itemImage.gameObject.SetActive(false);
                _useBtn.enabled = false;
            }
            else
            {
                _itemName.gameObject.SetActive(true);
                _itemDesc.gameObject.SetActive(true);
                _itemImage.gameObject.SetActive(true);
				
                // Kinds 1–3 use sprite inven_sbox3, 4–6 use inven_sbox1, and 7 and above use
                // inven_sbox2, the same sprites the grid entries get for those kinds.
                if (_selectItemType <= 3)
                {
                    _itemImage.spriteName = "inven_sbox3";
                }
                else if (_selectItemType <= 6)
                {
                    _itemImage.spriteName = "inven_sbox1";
                }
                else
                {
                    _itemImage.spriteName = "inven_sbox2";
                }
				
                _useBtn.enabled = true;
                // The text ids are offsets of the kind; for example, kind 5 reads GameTextTable
                // rows 1605 for the name and 1705 for the description.
                int nameId = _selectItemType + 1600;
                int descId = _selectItemType + 1700;
                _itemName.text = CSVLoader<GameTextTable>.instance.GetData()[nameId].desc;
                _itemDesc.text = CSVLoader<GameTextTable>.instance.GetData()[descId].desc;
            }
        }
    }

	// Use this for initialization
	void Start () {
        // Starts in the empty state so the detail panel is hidden until something is clicked.
        selectItemType = 0;
	}

	void Update ()
	{
		if (_scrollView)
		{
			// Runs every frame and moves the scroll view's collider center to the negation of this
			// page's local position; a page at (100, -50) gives a center of (-100, 50, 0).
			_scrollView.GetComponent<BoxCollider>().center = new Vector3(-transform.localPosition.x, -transform.localPosition.y, 0f);
		}
	}

    void OnEnable()
    {
        // The reset goes through the property so the panel is hidden before the grid is rebuilt;
        // this happens on every enable, not only the first.
        selectItemType = 0;
        OnRecvSupplyBoxInfo();
    }
	
    void OnDisable()
    {
    }

    void OnAddInventory()
    {
        // Doubled braces are string.Format escapes for the literal JSON braces; the request
        // carries command 10023, the user id and ITEMID 26, and is queued rather than sent here.
        string msg = string.Format("{{\"Command\":10023, \"UserID\":\"{0}\", \"ITEMID\":{1}}}",
                                   MonoSingleton<UserDataMgr>.instance.userInfo.userID,
                                   26);
        MonoSingleton<NordeRenProtocol>.instance.AddReqMSG( msg );
    }

    void OnClickUseItem()
    {
        // With kind 0 (nothing selected) the click does nothing.
        if (_selectItemType > 0)
        {
            // 무기 가방
            if( 1 <= _selectItemType && _selectItemType <= 3)
            {
                // Kinds 1–3 count the user's weapon items; if that count has reached weaponInvCnt
                // (say 20 weapons with a capacity of 20), text row 70003 is shown and the method
                // returns before any popup or request.
                int weaponItemCnt = 0;
                var itemDic = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems();                
                foreach(KeyValuePair<int, ItemObject> item in itemDic)
                {
                    if (item.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
                    {
                        weaponItemCnt++;
                    }
                }
                // 현재 무기의 개수가 인벤토리 개수보다 크거나 같습니다.
                if (MonoSingleton<UserDataMgr>.instance.userGameInfo.weaponInvCnt <= weaponItemCnt)
                {
                    NoticePopup.instance.NoticeBtn = CSVLoader<GameTextTable>.instance.GetData()[70003].desc;
                    return;
                }
            }
            if( 4 <= _selectItemType && _selectItemType <= 6)
            {
                // Kinds 4–6 apply the same capacity check to items of type E_ITEM_PATRS against
                // partsInvCnt.
                int partsItemCnt = 0;
                var itemDic = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems();                
                foreach(KeyValuePair<int, ItemObject> item in itemDic)
                {
                    if (item.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
                    {
                        partsItemCnt++;
                    }
                }
                // 현재 파츠의 개수가 인벤토리 개수보다 크거나 같습니다.
                if (MonoSingleton<UserDataMgr>.instance.userGameInfo.partsInvCnt <= partsItemCnt)
                {
                    NoticePopup.instance.NoticeBtn = CSVLoader<GameTextTable>.instance.GetData()[70003].desc;
                    return;
                }
            }
            if( 7 <= _selectItemType && _selectItemType <= 11)
            {
                // Kinds 7–11 check talisman items against talismanInvCnt; a kind above 11 matches
                // none of the three ranges and goes straight to opening.
                int talismanItemCnt = 0;
                var itemDic = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems();                
                foreach(KeyValuePair<int, ItemObject> item in itemDic)
                {
                    if (item.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN)
                    {
                        talismanItemCnt++;
                    }
                }
                // 현재 부적의 개수가 인벤토리 개수보다 크거나 같습니다.
                if (MonoSingleton<UserDataMgr>.instance.userGameInfo.talismanInvCnt <= talismanItemCnt)
                {
                    NoticePopup.instance.NoticeBtn = CSVLoader<GameTextTable>.instance.GetData()[70003].desc;
                    return;
                }
            }
            
            // Only reached when the capacity check passed; the popup is loaded from Resources and
            // told which box kind it shows, with the raw number passed through the cast.
            GameObject orgObj = Resources.Load("Prefab/ui/TakeItemUI") as GameObject;
            GameObject obj = Instantiate(orgObj) as GameObject;
            obj.GetComponent<TakeItemUI>()._boxType = (E_GAMEITEM_TYPE)selectItemType;
			
            // Queues command 10024 with the selected kind as GAMEITEM_TYPE, after the popup
            // already exists.
            string msg = string.Format("{{\"Command\":10024, \"UserID\":\"{0}\", \"GAMEITEM_TYPE\":{1}}}",
                                       MonoSingleton<UserDataMgr>.instance.userInfo.userID, _selectItemType);
            MonoSingleton<NordeRenProtocol>.instance.AddReqMSG( msg );
			
            // Clearing through the setter hides the panel and disables the button, so another use
            // needs a fresh click on an entry.
            selectItemType = 0;
        }
    }

    void OnRecvGetItem(ItemObject item)
    {
		
    }

    void OnClickItem(GameObject obj)
    {
        // Removes the highlight from every box entry (itemType above 0) before highlighting the
        // clicked one, so at most one box entry stays marked.
        InvenItem[] items = _gridItem.transform.GetComponentsInChildren<InvenItem>();
        foreach (InvenItem item in items)
        {
            if (item.itemType > 0)
            {
                item.selected = false;
            }
        }
		
        obj.GetComponent<InvenItem>().selected = true;

        // 활성화 된 공급상자만 선택할 수 있도록 
        if( obj.GetComponent<InvenItem>().itemType > 0 )
        {
            // The clicked entry is highlighted whatever its kind, but only a positive kind changes
            // the selection and the detail panel.
            selectItemType = obj.GetComponent<InvenItem>().itemType;
        }
    }

    void OnRecvSupplyBoxInfo()
    {
        if (_gridItem)
        {
            // Writes the field directly, so the panel is not refreshed here; OnEnable has already
            // hidden it through the property.
            _selectItemType = 0;
            // DestroyImmediate is needed because Destroy is deferred to the end of the frame, so
            // childCount would not drop and this loop would never finish.
            while (_gridItem.transform.childCount > 0)
            {
                GameObject.DestroyImmediate(_gridItem.transform.GetChild(0).gameObject);
            }

            // Each of the eleven loops adds one entry per owned box of one kind; for example, a
            // wbox2_Cnt of 3 adds three entries with kind 2. The entries are grouped in kind order
            // 1 to 11.
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.wbox1_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox3";
                item.GetComponent<InvenItem>()._itemName.text = "무기1";
                item.GetComponent<InvenItem>().itemType = 1;
                // UIButtonMessage sends a click to OnClickItem on this page, which receives the
                // clicked entry's GameObject.
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.wbox2_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox3";
                item.GetComponent<InvenItem>()._itemName.text = "무기2";
                item.GetComponent<InvenItem>().itemType = 2;
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.wbox3_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox3";
                item.GetComponent<InvenItem>()._itemName.text = "무기3";
                item.GetComponent<InvenItem>().itemType = 3;
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.pbox1_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox1";
                item.GetComponent<InvenItem>()._itemName.text = "파츠1";
                item.GetComponent<InvenItem>().itemType = 4;
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.pbox2_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox1";
                item.GetComponent<InvenItem>()._itemName.text = "파츠2";
                item.GetComponent<InvenItem>().itemType = 5;
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.pbox3_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox1";
                item.GetComponent<InvenItem>()._itemName.text = "파츠3";
                item.GetComponent<InvenItem>().itemType = 6;
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox1_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox2";
                item.GetComponent<InvenItem>()._itemName.text = "부적1";
                item.GetComponent<InvenItem>().itemType = 7;
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox2_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox2";
                item.GetComponent<InvenItem>()._itemName.text = "부적2";
                item.GetComponent<InvenItem>().itemType = 8;
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox3_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox2";
                item.GetComponent<InvenItem>()._itemName.text = "부적3";
                item.GetComponent<InvenItem>().itemType = 9;
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox4_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox2";
                item.GetComponent<InvenItem>()._itemName.text = "부적4";
                item.GetComponent<InvenItem>().itemType = 10;
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
            for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox5_Cnt; ++i)
            {
                GameObject item = _gridItem.addItem();
                item.GetComponent<InvenItem>().spriteName = "inven_sbox2";
                item.GetComponent<InvenItem>()._itemName.text = "부적5";
                item.GetComponent<InvenItem>().itemType = 11;
                UIButtonMessage um = item.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnClickItem";
            }
			
            // Adds blank slots from supplyBox_Cnt up to boxInvCnt; with boxInvCnt 10 and
            // supplyBox_Cnt 7 that is three slots, and none when supplyBox_Cnt is already at or
            // above boxInvCnt.
            for (int i = MonoSingleton<UserDataMgr>.instance.userGameInfo.supplyBox_Cnt; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.boxInvCnt; ++i)
            {
                var obj =_gridItem.addItem();
                obj.GetComponent<InvenItem>().target = null;
                obj.GetComponent<InvenItem>().itemUID = -1;
                obj.GetComponent<InvenItem>()._itemName.text = string.Empty;
            }

            // The condition holds whenever supplyBox_Cnt is at most boxInvCnt (7 < 11 in the
            // example above); the slot gets the inven_none_nor background and its click calls
            // OnAddInventory instead of OnClickItem.
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.supplyBox_Cnt < MonoSingleton<UserDataMgr>.instance.userGameInfo.boxInvCnt + 1 )
            {
                var obj = _gridItem.addItem();
                obj.GetComponent<InvenItem>().target = null;
                obj.GetComponent<InvenItem>()._itemName.text = string.Empty;
                obj.GetComponent<InvenItem>().itemUID = -1;
                obj.GetComponent<InvenItem>()._itemImageBack.spriteName = "inven_none_nor";
                UIButtonMessage um = obj.AddComponent<UIButtonMessage>();
                um.target = this.gameObject;
                um.functionName = "OnAddInventory";
            }
        }
    }
}
