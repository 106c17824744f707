/*
 * Shows the user's weapons in a grid, with one entry per weapon item, blank slots up to
 * weaponInvCnt and a trailing slot whose click queues a command-10023 request. For each weapon, a
 * prefab is instantiated with four parts levels set to 1 and attached to its entry as the target.
 * Clicking an entry sets selectItemUID, whose setter shows or hides the detail panel and enables
 * selling only for weapons whose _useUID is not positive. OnClickItem then fills the stats, option
 * labels, character picture and names from WeaponTable, CharTable and GameTextTable. The sale
 * handler queues a command-10015 request with the selected UID, and the grid is rebuilt on the
 * next enable after any disable.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponListPage : MonoBehaviour
{
    public UITexture _selectTex;
    public UILabel _damage;
    public UILabel _range;
    public UILabel _fireRate;
    public UILabel _acc;
    public UILabel _ammo;
    public UILabel _itemName;
    public UILabel _name;
    public UISprite _charPic;
    public UILabel[] _optionLabel;
    public UIImageButton _saleBtn;
    public GridItemAdder _gridItem;

    public GameObject _scrollView;
	
    /// <summary>
    /// OnDisable sets this flag and OnEnable clears it after rebuilding the grid.
    /// </summary>
    bool _change = false; // 다른 페이지 갔다가 처음 페이지로 돌아올때 재로딩할것인가

    public Dictionary<int, GameObject> _listItems = new Dictionary<int, GameObject>();

    /// <summary>
    /// -1 means no selection; any other value is used as a key into the user's item collection and
    /// is expected to refer to a WeaponItem.
    /// </summary>
    private int _selectItemUID = -1;
    public int selectItemUID
    {
        get
        {
            return _selectItemUID;
        }
        set
        {
            _selectItemUID = value;
            // 선택된 아이템이 없을 때
            if (_selectItemUID < 0)
            {
                // With no selection, every detail widget and all three option labels are hidden
                // and selling is disabled.
                _selectTex.gameObject.SetActive(false);
                _damage.gameObject.SetActive(false);
                _range.gameObject.SetActive(false);
                _fireRate.gameObject.SetActive(false);
                _acc.gameObject.SetActive(false);
                _ammo.gameObject.SetActive(false);
                _itemName.gameObject.SetActive(false);
                _name.gameObject.SetActive(false);
                _charPic.gameObject.SetActive(false);
                _optionLabel[0].gameObject.SetActive(false);
                _optionLabel[1].gameObject.SetActive(false);
                _optionLabel[2].gameObject.SetActive(false);
                _saleBtn.isEnabled = false;
            }
            else
            {
                _selectTex.gameObject.SetActive(true);
                _damage.gameObject.SetActive(true);
                _range.gameObject.SetActive(true);
                _fireRate.gameObject.SetActive(true);
                _acc.gameObject.SetActive(true);
                _ammo.gameObject.SetActive(true);
                _itemName.gameObject.SetActive(true);
                _name.gameObject.SetActive(true);
                _charPic.gameObject.SetActive(true);
                _optionLabel[0].gameObject.SetActive(true);
                _optionLabel[1].gameObject.SetActive(true);
                _optionLabel[2].gameObject.SetActive(true);

                _selectTex.gameObject.SetActive(true);
                // Selling stays disabled while the weapon's _useUID is positive and is enabled
                // when it is 0 or below.
                var dic = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems();
                var weapon = dic[_selectItemUID] as WeaponItem;
                if (0 < weapon._useUID)
                {
                    _saleBtn.isEnabled = false;
                }
                else
                {
                    _saleBtn.isEnabled = true;
                }
            }
        }
    }

	// Use this for initialization
	void Start () 
	{
        // Starts with the panel hidden and the sale button disabled.
        selectItemUID = -1;
	}
	
	// Update is called once per frame
	void Update () 
    {
		if (_scrollView)
		{
			// Runs every frame and offsets the scroll view's collider by the opposite of this
			// page's local position, the same as on the supply box page.
			_scrollView.GetComponent<BoxCollider>().center = new Vector3(-transform.localPosition.x, -transform.localPosition.y, 0f);
		}
	}
	
    void OnEnable()
    {
        // The first enable finds the flag false and does not rebuild, so until a disable has
        // happened the grid is filled only by a direct call to OnRecvWeaponInfo.
        if( _change ) {
            OnRecvWeaponInfo();
            _change = false;
        }
    }
	
    void OnDisable()
    {
        _change = true;
    }
	
    void OnAddInventory()
    {
        // Queues the same command 10023 as the supply box page, but with ITEMID 22.
        string msg = string.Format("{{\"Command\":10023, \"UserID\":\"{0}\", \"ITEMID\":{1}}}",
                                   MonoSingleton<UserDataMgr>.instance.userInfo.userID,
                                   22);
        MonoSingleton<NordeRenProtocol>.instance.AddReqMSG( msg );
    }

    void OnClickSaleItem()
    {
        // Does nothing when no weapon is selected.
        if (-1 < selectItemUID)
        {
            InvenItem[] items = _gridItem.transform.GetComponentsInChildren<InvenItem>();
            foreach (InvenItem item in items)
            {
                if (-1 < item.itemUID)
                {
                    item.selected = false;
                }
            }
            // 판매하기
            string msg = string.Format("{{\"Command\":10015, \"UserID\":\"{0}\", \"UID\":{1}}}",
                                       MonoSingleton<UserDataMgr>.instance.userInfo.userID, selectItemUID);
            // The message was formatted before this reset, so it carries the selected UID; the
            // reset then hides the panel and disables selling.
            selectItemUID = -1;
            MonoSingleton<NordeRenProtocol>.instance.AddReqMSG( msg );
        }
    }

    void OnClickItem(GameObject obj)
    {
        // Removes the highlight from every entry with a real UID so only the clicked one stays
        // marked.
        InvenItem[] items = _gridItem.transform.GetComponentsInChildren<InvenItem>();
        foreach (InvenItem item in items)
        {
            if (-1 < item.itemUID)
            {
                item.selected = false;
            }
        }
		
        // Assigned through the setter first, so the panel visibility and sale button state are
        // settled before the texture and labels are filled.
        selectItemUID = obj.GetComponent<InvenItem>().itemUID;
        obj.GetComponent<InvenItem>().selected = true;
		
        _selectTex.gameObject.SetActive(true);
        _selectTex.material = obj.GetComponent<InvenItem>()._itemImage.material;
		
		
        // All three option labels are blanked first, so labels left over from the previous
        // selection do not remain.
        for (int i = 0; i < 3; ++i)
        {
            _optionLabel[i].text = string.Empty;
        }        
		
        // The positive option stats fill the labels in order ATT, RANGE, ROF, CRI, AMMO; for
        // example, ATT 5 and CRI 3 put the ATT text in label 0, the CRI text in label 1, and leave
        // label 2 empty.
        int cnt = 0;
        if (-1 < obj.GetComponent<InvenItem>().itemUID)
        {
            int itemUID = obj.GetComponent<InvenItem>().itemUID;
            int weaponId = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._weaponID;
			
            if ((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._ATT > 0.0f)
            {
                _optionLabel[cnt++].text = string.Format("{0}%공격력증가", (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._ATT);
            }
            if ((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._RANGE > 0.0f)
            {
                _optionLabel[cnt++].text = string.Format("{0}%사거리증가", (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._RANGE);
            }
            if ((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._ROF > 0.0f)
            {
                _optionLabel[cnt++].text = string.Format("{0}%연사력증가", (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._ROF);
            }
            if ((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._CRI > 0.0f)
            {
                _optionLabel[cnt++].text = string.Format("{0}%크리티컬증가", (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._CRI);
            }
            if ((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._AMMO > 0.0f)
            {
                _optionLabel[cnt++].text = string.Format("{0}%탄창수증가", (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itemUID] as WeaponItem)._AMMO);
            }
			
            // Base stats come from the WeaponTable row of the weapon's _weaponID; damage is shown
            // as min~max, so 10 and 20 display as "10~20".
            int minDamage = CSVLoader<WeaponTable>.instance.GetData()[weaponId].damege_min;
            int maxDamage = CSVLoader<WeaponTable>.instance.GetData()[weaponId].damege_max;
            _damage.text = string.Format("{0}~{1}", minDamage.ToString(), maxDamage.ToString());
            float range = CSVLoader<WeaponTable>.instance.GetData()[weaponId].range;
            _range.text = range.ToString();
            float rateOfFire = CSVLoader<WeaponTable>.instance.GetData()[weaponId].rateOfFire;
            _fireRate.text = rateOfFire.ToString();
            int critical = CSVLoader<WeaponTable>.instance.GetData()[weaponId].critical;
            _acc.text = critical.ToString();
            int ammoCap = CSVLoader<WeaponTable>.instance.GetData()[weaponId].ammoCap;
            _ammo.text = ammoCap.ToString();
            int charID = CSVLoader<WeaponTable>.instance.GetData()[weaponId].useChar;
            // The character picture sprite is "char_" plus useChar, so useChar 3 selects sprite
            // char_3.
            _charPic.spriteName = "char_" + charID.ToString();
            // The character name goes through two lookups: CharTable gives a text id, and
            // GameTextTable gives the displayed text. The weapon name then reuses nameId for its
            // own text id.
            int nameId = CSVLoader<CharTable>.instance.GetData()[charID].name_Id;
            _name.text = CSVLoader<GameTextTable>.instance.GetData()[nameId].desc;
            nameId = CSVLoader<WeaponTable>.instance.GetData()[weaponId].nameID;
            _itemName.text = CSVLoader<GameTextTable>.instance.GetData()[nameId].desc;
        }
    }

    void OnRecvWeaponInfo()
    {
        if (_gridItem)
        {
            int childCnt = _gridItem.transform.childCount;
            for (int i = 0; i < childCnt; ++i)
            {
                // The loop runs a fixed number of times and always takes child 0; DestroyImmediate
                // removes it at once, so the next child moves to index 0.
                GameObject.DestroyImmediate(_gridItem.transform.GetChild(0).gameObject);
            }
			
            int weaponId = 0;
            int nameId = 0;
            foreach (KeyValuePair<int, ItemObject> item in MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems())
            {
                if (item.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
                {
                    // Weapons whose UID is already a key in _listItems get no entry.
                    if (_listItems.ContainsKey(item.Key))
                    {
                        continue;
                    }
					
                    weaponId = (item.Value as WeaponItem)._weaponID;
                    // Each weapon gets its own instance of the prefab path from WeaponTable; it is
                    // stored as the entry's target and keeps its UID in weaponUID.
                    GameObject orgObj = Resources.Load(CSVLoader<WeaponTable>.instance.GetData()[weaponId].prefabPath) as GameObject;
                    GameObject obj = Instantiate(orgObj) as GameObject;
                    WeaponObject wpnOjb = obj.GetComponent<WeaponObject>();
                    wpnOjb.weaponUID = item.Key;
                    // All four parts levels are set to 1 before UpdateParts, so the preview is
                    // built at level 1.
                    wpnOjb._partsLevel[0] = 1;
                    wpnOjb._partsLevel[1] = 1;
                    wpnOjb._partsLevel[2] = 1;
                    wpnOjb._partsLevel[3] = 1;
                    wpnOjb.UpdateParts();
					
                    GameObject item1 = _gridItem.addItem();
                    item1.GetComponent<InvenItem>().target = obj;
                    nameId = CSVLoader<WeaponTable>.instance.GetData()[weaponId].nameID;
                    item1.GetComponent<InvenItem>()._itemName.text = CSVLoader<GameTextTable>.instance.GetData()[nameId].desc;
                    item1.GetComponent<InvenItem>().itemUID = item.Key;
                    UIButtonMessage um = item1.AddComponent<UIButtonMessage>();
                    um.target = this.gameObject;
                    um.functionName = "OnClickItem";
                }
            }
			
            // Asks the UIGrid to lay its children out again after the weapon entries were added.
            _gridItem.GetComponent<UIGrid>().repositionNow = true;
            int count = _gridItem.transform.childCount;
            // Fills blank slots from the current child count up to weaponInvCnt; with 6 weapons
            // and a capacity of 10, four blanks are added.
            for (int i = count; i < MonoSingleton<UserDataMgr>.instance.userGameInfo.weaponInvCnt; ++i)
            {
                var obj =_gridItem.addItem();
                obj.GetComponent<InvenItem>().target = null;
                obj.GetComponent<InvenItem>().itemUID = -1;
                obj.GetComponent<InvenItem>()._itemName.text = string.Empty;
            }
			
            // The add slot is appended only while the child count is at most weaponInvCnt, so it
            // is skipped when there are more weapons than slots; its click calls OnAddInventory.
            if (_gridItem.transform.childCount < MonoSingleton<UserDataMgr>.instance.userGameInfo.weaponInvCnt + 1)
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
