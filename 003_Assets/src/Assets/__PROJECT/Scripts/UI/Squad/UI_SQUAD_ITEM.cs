/// <summary>
/// Shows one inventory item on the squad screen, looked up by UID in the user's item dictionary,
/// with a picture and name taken from the CSV tables and an icon marking whether it rates above or
/// below what the current player has equipped. InitItemUI must run first: SetItemInfo copies the
/// item's table ID and type into fields, and the picture method for that type reads them. Holding a
/// press for half a second opens the squad screen's shared description panel through Update and
/// ShowItemInfo, and releasing closes it. The uid setter and ConfirmValidItem judge equip
/// eligibility against a character. SelItem sends delete requests and a fixed currency credit
/// through the protocol singleton.
/// </summary>
public class UI_SQUAD_ITEM : UnityEngine.MonoBehaviour
{
    public UISprite _MainSprite;
    public UnityEngine.GameObject _IsEquipSprite;
    public UISprite _Performance;
    public UILabel _ItemName;
    public UnityEngine.GameObject _partsBack;
    public UnityEngine.GameObject _BtnSell;
    public int _ItemUID;
    public ItemObject.E_ITEM_TYPE _ItemType;
    public int _ItemID;
    public int _ItemPartsType;
    public int _WeaponID;
    /// <summary>
    /// Four slot indicators matched index for index to a weapon's _parts0UID.._parts3UID;
    /// ConfirmValidItem switches each one on when that slot holds a part.
    /// </summary>
    public UnityEngine.GameObject[] _parts = new UnityEngine.GameObject[4];
    /// <summary>
    /// Stays -1 until OnWeaponPicture or OnPartsPicture copies in the table's useChar; talismans
    /// leave it unchanged.
    /// </summary>
    public int _UseCharID = -1;

    public bool _IsEquiped;
    private bool _IsCanEquip;

    private UnityEngine.GameObject _Desc;
    private bool _IsPress;
    private bool _IsShowInfo;
    private float _PressingTime;
    /// <summary>
    /// -1 means no item is bound; the uid setter returns early on -1 and leaves _IsCanEquip as it
    /// was.
    /// </summary>
    private int _uid = -1;
    /// <summary>
    /// Long-press threshold in seconds; Update adds Time.deltaTime each frame, so at 60 frames per
    /// second the panel opens on about the 30th held frame.
    /// </summary>
    private float _PressingMaxTime = 0.5f;

    public bool IsCanEquip
    {
        get
        {
            return _IsCanEquip;
        }
    }

    public int uid
    {
        get
        {
            return this._uid;
        }
        set
        {
            // Only the assignment is guarded; eligibility below is recomputed on every set, even
            // when the value is unchanged.
            if (this._uid != value)
            {
                this._uid = value;
            }
            int conID = 0;
            if (this._uid == -1)
            {
                return;
            }
            // Eligibility is judged against the player currently selected on the squad screen, not
            // against the character stored on this slot.
            int _Index = MonoSingleton<UI_SQUAD>.instance.playerIndex;
            int charID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_Index)._charID;
            int equipWeaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_Index)._weapon1ID;
            

            // A weapon is equippable only when its table useChar equals the player's _charID; for
            // example useChar 3 against a player with _charID 3 gives true, and against 5 gives
            // false.
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._uid].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
            {
                int useCharID = CSVLoader<WeaponTable>.instance.GetData()[(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._uid] as WeaponItem)._weaponID].useChar;
                conID = CSVLoader<CharTable>.instance.GetData()[useCharID].job_Id;

                WeaponItem invWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._uid] as WeaponItem;
                if (charID == useCharID)
                {
                    _IsCanEquip = true;
                }
                else
                {
                    _IsCanEquip = false;
                }
            }
            else if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._uid].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
            {
                _IsCanEquip = true;
            }
            else if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._uid].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN)
            {
                int talismanId = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._uid] as TalismanItem)._talismanID;
                
                TalismanItem invTalismanItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._uid] as TalismanItem;
                _IsCanEquip = true;

                int playerLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_Index)._level;
                if (playerLevel >= invTalismanItem._level)
                {
                    _IsCanEquip = true;
                }
                else
                {
                    _IsCanEquip = false;
                }
            }
        }
    }

    /// <summary>
    /// Turns the press state set by OnPress into a timed long press; _IsShowInfo makes
    /// ShowItemInfo(true) fire once per hold rather than every frame.
    /// </summary>
    private void Update()
    {
        if (this._IsPress)
        {
            this._PressingTime = this._PressingTime + UnityEngine.Time.deltaTime;
            if (!this._IsShowInfo && this._PressingTime >= this._PressingMaxTime)
            {
                this._IsShowInfo = true;
                this.ShowItemInfo(true);
            }
        }
        else
        {
            // Runs every frame while released; after the first call ShowItemInfo(false) does
            // nothing, because it clears _Desc.
            this._PressingTime = 0f;
            this._IsShowInfo = false;
            this.ShowItemInfo(false);
        }
    }

    /// <summary>
    /// Showing stores this slot's UID on the squad screen so the shared panel describes this item;
    /// hiding only touches the panel this slot opened itself, which it tracks through _Desc.
    /// </summary>
    public void ShowItemInfo(bool IsShow)
    {
        if (IsShow)
        {
            MonoSingleton<UI_SQUAD>.instance.SelectedItemUID = this._ItemUID;
            switch (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._ItemUID].GetItemType())
            {
                case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
                case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
                case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
                    // _Desc is assigned only for these three types; for any other type it keeps
                    // its earlier value.
                    this._Desc = MonoSingleton<UI_SQUAD>.instance._ItemViewObj.GetComponent<UI_SQUAD_ITEMVIEW>()._ItemDesc;
                    break;
            }
            this._Desc.SetActive(true);
        }
        else if (this._Desc)
        {
            this._Desc.SetActive(false);
            this._Desc = null;
        }
    }
    
    /// <summary>
    /// UI event callback: true on press, false on release; Update reads the flag on later frames.
    /// </summary>
    private void OnPress(bool pressed)
    {
        this._IsPress = pressed;
    }

    /// <summary>
    /// Returns false for item types outside the three handled, leaving sprite and name untouched.
    /// On success exactly one picture method runs, chosen by the _ItemType that SetItemInfo just
    /// wrote.
    /// </summary>
    public bool InitItemUI(int uid)
    {
        this._ItemUID = uid;
        if (this.SetItemInfo())
        {
            switch (this._ItemType)
            {
                case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
                    this.OnWeaponPicture();
                    break;
                case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
                    this.OnPartsPicture();
                    break;
                case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
                    this.OnTalismanPicture();
                    break;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Copies the table key (_weaponID, _partsID or _talismanID) into _ItemID, so the picture
    /// methods can index the matching CSV table; parts also record _partsType.
    /// </summary>
    private bool SetItemInfo()
    {
        switch (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._ItemUID].GetItemType())
        {
            case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
            {
                WeaponItem invWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._ItemUID] as WeaponItem;
                this._ItemID = invWeapon._weaponID;
                this._ItemType = ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON;
                return true;
            }
            case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
            {
                PartsItem invParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._ItemUID] as PartsItem;
                this._ItemID = invParts._partsID;
                this._ItemType = ItemObject.E_ITEM_TYPE.E_ITEM_PATRS;
                this._ItemPartsType = invParts._partsType;
                
                return true;
            }
            case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
            {
                TalismanItem invTalisman = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._ItemUID] as TalismanItem;
                this._ItemID = invTalisman._talismanID;
                this._ItemType = ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sells the bound item. A weapon first sends a delete for each attached part, then for itself;
    /// every type then credits the same fixed amount of dollars.
    /// </summary>
    public void SelItem()
    {
        switch (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._ItemUID].GetItemType())
        {
            case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
                {
                    WeaponItem invWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._ItemUID] as WeaponItem;
                    int[] tempParts = new int[4];
                    tempParts[0] = -1;
                    tempParts[1] = -1;
                    tempParts[2] = -1;
                    tempParts[3] = -1;

                    tempParts[0] = invWeapon._parts0UID;
                    tempParts[1] = invWeapon._parts1UID;
                    tempParts[2] = invWeapon._parts2UID;
                    tempParts[3] = invWeapon._parts3UID;

                    for (int i = 0; i < tempParts.Length; i++)
                    {
                        // -1 marks an empty part slot, so only real part UIDs are deleted; a
                        // weapon with parts in slots 0 and 2 sends three deletes in total.
                        if (tempParts[i] != -1)
                        {
                            MonoSingleton<NordeRenProtocol>.instance.SendDelItem(tempParts[i]);
                        }
                    }

                    ItemObject itemObject = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[this._ItemUID];
                    
                    // The credit does not depend on the item or its table data.
                    int sellingPrice = 1000;

                   
                    MonoSingleton<NordeRenProtocol>.instance.SendDelItem(this._ItemUID);

                    MonoSingleton<NordeRenProtocol>.instance.SendUserItemAdd(E_NORDEREN_ITEM_USERDATA.E_ITEM_DOLLAR, sellingPrice);
                    break;
                }
            case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
                {
                    
                    ItemObject aaa = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[this._ItemUID];

                    int sellingPrice = 1000;
                    MonoSingleton<NordeRenProtocol>.instance.SendDelItem(this._ItemUID);

                    MonoSingleton<NordeRenProtocol>.instance.SendUserItemAdd(E_NORDEREN_ITEM_USERDATA.E_ITEM_DOLLAR, sellingPrice);
                    break;
                }
            case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
                {
                   
                    ItemObject aaa = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[this._ItemUID];

                    int sellingPrice = 1000;
                    MonoSingleton<NordeRenProtocol>.instance.SendDelItem(this._ItemUID);

                    MonoSingleton<NordeRenProtocol>.instance.SendUserItemAdd(E_NORDEREN_ITEM_USERDATA.E_ITEM_DOLLAR, sellingPrice);
                    break;
                }
        }
    }

    /// <summary>
    /// Keeps the flag and the equipped marker in step; change both through this method.
    /// </summary>
    public void SetEquipedItem(bool IsEquiped)
    {
        this._IsEquiped = IsEquiped;
        this._IsEquipSprite.SetActive(IsEquiped);
    }

    /// <summary>
    /// Only "HIGH" and "LOW" show the icon; any other string, including the "EQUAL" and "NONE"
    /// passed elsewhere, hides it.
    /// </summary>
    public void SetCompareItemPerformance(string compare)
    {
        this._Performance.gameObject.SetActive(true);
        switch (compare)
        {
            case "HIGH":
                this._Performance.spriteName = "item_high";
                break;
            case "LOW":
                this._Performance.spriteName = "item_low";
                break;
            default:
                this._Performance.gameObject.SetActive(false);
                break;
        }
    }
    
    private void OnWeaponPicture()
    {
        int useCharID = CSVLoader<WeaponTable>.instance.GetData()[this._ItemID].useChar;
        this._UseCharID = useCharID;
        // The sprite name is the character ID plus "_4"; for example useChar 12 gives "12_4".
        this._MainSprite.spriteName =  this._UseCharID.ToString() + "_4";
        this._MainSprite.MakePixelPerfect();

        // ItemName 설정
        this._ItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<WeaponTable>.instance.GetData()[this._ItemID].nameID].desc;

        // Equipment Compare
        int _Index = MonoSingleton<UI_SQUAD>.instance.playerIndex;
        // The comparison is always against the player's _weapon1ID weapon.
        int equipWeaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_Index)._weapon1ID;
        WeaponItem equiptWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equipWeaponUID] as WeaponItem;
        int equipWeaponID = equiptWeapon._weaponID;
        float equipPartStat = -1;
        // Only the part in slot 1 adds to the score, and an empty slot 1 subtracts 1 through the
        // -1 default.
        if (equiptWeapon._parts1UID != -1)
        {
            PartsItem equipParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equiptWeapon._parts1UID] as PartsItem;
            equipPartStat = equipParts._value;
        }
        // Score = (damage_min + damage_max) / 2 + _ATT + slot-1 part value. Example: min 10, max
        // 20, _ATT 5, no part gives 15 + 5 - 1 = 19.
        float equipWeaponStatus = (CSVLoader<WeaponTable>.instance.GetData()[equipWeaponID].damege_min + CSVLoader<WeaponTable>.instance.GetData()[equipWeaponID].damege_max)  * 0.5f + equiptWeapon._ATT + equipPartStat;
        
        
        float idCheckedWeaponStatus = 0;
        // When this UID is not in the item dictionary, the score is only the table's damage
        // average, with no _ATT or part.
        if (!MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems().ContainsKey(_ItemUID) == true)
        {
            idCheckedWeaponStatus = (CSVLoader<WeaponTable>.instance.GetData()[this._ItemID].damege_min + CSVLoader<WeaponTable>.instance.GetData()[this._ItemID].damege_max) * 0.5f;
        }
        else
        {
            // Reads the stored item's own uID and looks the weapon up again by that key, then
            // scores it with the same formula as the equipped weapon.
            int tempUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._ItemUID].uID;
            WeaponItem idCheckedWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[tempUID] as WeaponItem;
            int idCheckedWeaponID = idCheckedWeapon._weaponID;
            float idCheckedPartStat = -1;
            if (idCheckedWeapon._parts1UID != -1)
            {
                PartsItem idCheckedParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[idCheckedWeapon._parts1UID] as PartsItem;
                idCheckedPartStat = idCheckedParts._value;
            }
            idCheckedWeaponStatus = (CSVLoader<WeaponTable>.instance.GetData()[idCheckedWeaponID].damege_min + CSVLoader<WeaponTable>.instance.GetData()[idCheckedWeaponID].damege_max) * 0.5f + idCheckedWeapon._ATT + idCheckedPartStat;
        }

        // An equipped weapon that scores higher marks this item LOW, a lower one marks it HIGH,
        // and an equal score hides the icon.
        if (equipWeaponStatus > idCheckedWeaponStatus)
        {
            SetCompareItemPerformance("LOW");
        }
        else if (equipWeaponStatus < idCheckedWeaponStatus)
        {
            SetCompareItemPerformance("HIGH");
        }
        else if (equipWeaponStatus == idCheckedWeaponStatus)
        {
            SetCompareItemPerformance("EQUAL");
        }
    }
    
    /// <summary>
    /// Derives the owning weapon and character from PartsTable and builds the sprite name from
    /// character and part type; for example useChar 12 with type 2 gives "12_2".
    /// </summary>
    private void OnPartsPicture()
    {
        int WeaponID = CSVLoader<PartsTable>.instance.GetData()[this._ItemID].weaponID;
        int useCharID = CSVLoader<WeaponTable>.instance.GetData()[WeaponID].useChar;
        int useType = CSVLoader<PartsTable>.instance.GetData()[this._ItemID].type;
        this._UseCharID = useCharID;
        this._WeaponID = WeaponID;
        this._MainSprite.spriteName = this._UseCharID.ToString() + "_" + useType.ToString();
        this._MainSprite.MakePixelPerfect();

        // ItemName 설정
        this._ItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[this._ItemID].nameID].desc;

        // Stays 0 when the equipped weapon has no part in the matching slot, so any selected part
        // with a positive value then shows HIGH.
        float equipPartStat = 0;

        PartsItem selectedParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[this._ItemUID] as PartsItem;
        float selectedPartsStat = selectedParts._value;

        int _Index = MonoSingleton<UI_SQUAD>.instance.playerIndex;
        int equipWeaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_Index)._weapon1ID;
        WeaponItem equiptWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equipWeaponUID] as WeaponItem;
        int equipWeaponID = equiptWeapon._weaponID;

        // Part type maps to the equipped weapon's slot as 1 to parts3, 2 to parts0, 3 to parts1
        // and 4 to parts2; any other type compares against 0.
        switch(useType)
        {
            case 1:
                if(equiptWeapon._parts3UID != -1)
                {
                    PartsItem equiptParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equiptWeapon._parts3UID] as PartsItem;
                    equipPartStat = equiptParts._value;
                }
                break;
            case 2:
                if(equiptWeapon._parts0UID != -1)
                {
                    PartsItem equiptParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equiptWeapon._parts0UID] as PartsItem;
                    equipPartStat = equiptParts._value;
                }
                break;
            case 3:
                if (equiptWeapon._parts1UID != -1)
                {
                    PartsItem equiptParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equiptWeapon._parts1UID] as PartsItem;
                    equipPartStat = equiptParts._value;
                }
                break;
            case 4:
                if (equiptWeapon._parts2UID != -1)
                {
                    PartsItem equiptParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[equiptWeapon._parts2UID] as PartsItem;
                    equipPartStat = equiptParts._value;
                }
                break;
        }

        // Same rule as for weapons: a stronger equipped part gives LOW, a weaker one HIGH, and
        // equal values hide the icon.
        if(equipPartStat > selectedPartsStat)
        {
            SetCompareItemPerformance("LOW");
        }
        else if(equipPartStat < selectedPartsStat)
        {
            SetCompareItemPerformance("HIGH");
        }
        else if(equipPartStat == selectedPartsStat)
        {
            SetCompareItemPerformance("EQUAL");
        }
    }

    /// <summary>
    /// Talismans get a "pendant_" sprite named after the table row's _id, and the comparison icon
    /// is always hidden.
    /// </summary>
    private void OnTalismanPicture()
    {
        int talismanID = CSVLoader<TalismanTable>.instance.GetData()[this._ItemID]._id;
        
        this._MainSprite.spriteName = "pendant_" +  talismanID.ToString();
        this._MainSprite.MakePixelPerfect();

        this._ItemName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<TalismanTable>.instance.GetData()[this._ItemID]._name].desc;

        SetCompareItemPerformance("NONE");
    }

    /// <summary>
    /// Reports whether the item at uid belongs to selCharID; talismans always pass. For weapons it
    /// also shows the parts background and lights one indicator per filled part slot, which changes
    /// this slot's display.
    /// </summary>
    public bool ConfirmValidItem(int selCharID, int uid)
    {
        int weaponID = -1;
        int useCharID = -1;
        switch (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[uid].GetItemType())
        {
            case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
            {
                WeaponItem invWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[uid] as WeaponItem;
                weaponID =  invWeapon._weaponID;
                useCharID = CSVLoader<WeaponTable>.instance.GetData()[weaponID].useChar;

                int[] tempParts = new int[4];
                tempParts[0] = invWeapon._parts0UID;
                tempParts[1] = invWeapon._parts1UID;
                tempParts[2] = invWeapon._parts2UID;
                tempParts[3] = invWeapon._parts3UID;
                this._partsBack.SetActive(true);

                for (int i = 0; i < tempParts.Length; i++)
                {
                    if (tempParts[i] == -1)
                    {
                        this._parts[i].SetActive(false);
                    }
                    else
                    {
                        this._parts[i].SetActive(true);
                    }
                }

                break;
            }
            case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
            {
                PartsItem invParts = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[uid] as PartsItem;
                // weaponID holds the parts ID here; it keys PartsTable to find the owning weapon,
                // whose WeaponTable row supplies useChar.
                weaponID = invParts._partsID;
                useCharID = CSVLoader<WeaponTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[weaponID].weaponID].useChar;
                break;
            }
            case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
            {
                TalismanItem invTalisman = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[uid] as TalismanItem;
                weaponID = invTalisman._talismanID;
                return true;
            }

        }
        // Types outside the switch leave useCharID at -1, so they pass only when selCharID is also
        // -1.
        if (selCharID == useCharID)
        {
            return true;
        }
        return false;
    }
}
