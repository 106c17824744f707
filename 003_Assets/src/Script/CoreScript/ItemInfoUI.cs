/*
 * Fills one item slot in the NGUI item interface for an item held by the user, looked up by
 * _ItemUID in UserDataMgr's item collection. CreateItemInfoUI is the entry point. It activates the
 * _B_ or _S_ widget set according to _ItemSize, then uses SetItemInfo to copy the item's ID, type,
 * rank and grade into private fields. It then draws a picture for the item's type and the rank
 * icons from those fields. Weapons get a preview image: a prefab is instantiated, stored in
 * _target and handed with a new RenderTexture to the TakePhotoCam on the tagged camera.
 * Separately, setting uid checks whether the currently selected squad member may equip an item and
 * shows or hides the lock icon.
 */
using UnityEngine;
using System.Collections;

public class ItemInfoUI : MonoBehaviour {

	/// <summary>
	/// Decides how Start treats the TweenPosition animation and whether CreateItemInfoUI shows the
	/// content label; INFO_NONE and INFO_RANDOMBOX get no special handling here.
	/// </summary>
	public enum	INFO_TYPE
	{
		INFO_NONE = 0,
		INFO_RESULT,
		INFO_INVEN,
        INFO_RANDOMBOX,
	}

	public INFO_TYPE _infoType = INFO_TYPE.INFO_NONE;

	/// <summary>
	/// Key into UserDataMgr's item collection, which must be set before CreateItemInfoUI. For
	/// bullets it is compared directly against fixed values instead of being looked up.
	/// </summary>
	public int _ItemUID;
	/// <summary>
	/// TYPE_B fills the _B_ fields and TYPE_S fills the _S_ fields. TYPE_BULLET always uses the _B_
	/// fields, and any other value makes CreateItemInfoUI return false.
	/// </summary>
	public Zombie.ITEM_UI_TYPE _ItemSize;
	
	private	ItemObject.E_ITEM_TYPE _ItemType;
	private int _ItemGrade;
	private int _ItemRank = 0;
	public int _ItemID;
	private int _ItemPartsType;
    public int _ItemAttribute;
	/// <summary>
	/// Gates every text write to _B_ItemContent in OnBulletPicture and SetItemInfoLog.
	/// </summary>
	private bool _ShowItemContent = false;

	public GameObject _B_UIObject = null;
	public UITexture _B_ItemTexture = null;
	public UISprite _B_ItemSprite = null;
	public UISprite _B_ItemBack = null;
	/// <summary>
	/// OnItemRankInfo indexes slots 0 to 3, so this array must keep at least four entries.
	/// </summary>
	public UISprite[] _B_ItemRank = new UISprite[4];
	public UISprite _B_ItemRankBack = null;
    public UISprite _B_ImgClose=null;

	public UILabel _B_ItemParts = null;
	public UILabel _B_ItemBulletCnt = null;

	public UISprite _B_TalismanRank = null;
	public UISprite _B_TailsmanBG = null;
	public UILabel _B_ItemContent = null;

	public GameObject _S_UIObject = null;
	public UITexture _S_ItemTexture = null;
	public UISprite _S_ItemSprite = null;
	public UISprite _S_ItemBack = null;
	public UISprite[] _S_ItemRank = new UISprite[4];
	public UISprite _S_ItemRankBack = null;

	public UILabel _S_ItemParts = null;
	public UILabel _S_ItemBulletCnt = null;

	public UISprite _S_TalismanRank = null;
	public UISprite _S_TailsmanBG = null;

	public GameObject BtnSelected = null;
	
	/// <summary>
	/// Instantiated weapon model waiting to be photographed; OnTakePicture returns at once while it
	/// is null.
	/// </summary>
	private GameObject _target = null;
	/// <summary>
	/// Copied into the TweenPosition delay in Start, for INFO_RESULT slots only.
	/// </summary>
	public float _DelayTime = 0f;

	/// <summary>
	/// Set only when SetItemInfo reads a talisman; switches OnItemRankInfo to pendant icons.
	/// </summary>
	private bool _IsTalisman = false;

    private bool _select = false;
    /// <summary>
    /// Holds the result of the last uid assignment that had a valid key; false before any such
    /// assignment.
    /// </summary>
    public bool isCanEquip { get { return _isCanEquip; } }

    private bool _isCanEquip = false;
    /// <summary>
    /// Also shows or hides the BtnSelected marker, so assign through this property rather than
    /// through _select.
    /// </summary>
    public bool select
    {
        get { return _select; }
        set
        {
            _select = value;
            if ( BtnSelected )
            {
                BtnSelected.gameObject.SetActive(_select);
            }
        }
    }

    private int _uid = -1;
    public int uid
    {
        get { return _uid; }
        // Every assignment, even of the same value, reruns the equip check against the squad
        // member selected in UISquad_List. Assigning -1 skips the check and leaves _isCanEquip and
        // the lock icon as they were.
        set
        {
            if ( _uid != value )
            {
                _uid = value;
            }

            int nCharID = 0;
            if (_uid != -1)
            {
                // The selected list entry must carry a UISquad_Item; its playerIndex picks the
                // player whose character and level are tested.
                int nSquadIndex = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;

                int nEquipCharID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(nSquadIndex)._charID;
                int nWeapon1ID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(nSquadIndex)._weapon1ID;

                //무기인지 체크
                if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON )
                {
                    // The WeaponTable row for the weapon names one using character, which is
                    // compared with the player's _charID below.
                    int nUseChar = CSVLoader<WeaponTable>.instance.GetData()[(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid] as WeaponItem)._weaponID].useChar;
                    nCharID = CSVLoader<CharTable>.instance.GetData()[nUseChar].job_Id;
                    
                    WeaponItem item = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid] as WeaponItem;

                    _B_ImgClose.gameObject.SetActive(false);
                    // Example: a weapon whose useChar is 3 is equippable only when the player's
                    // _charID is 3; otherwise the lock icon shows.
                    if (nEquipCharID == nUseChar)
                    {
                        _B_ImgClose.gameObject.SetActive(false);
                        _isCanEquip = true;
                    }
                    else
                    {
                        _B_ImgClose.gameObject.SetActive(true);
                        _isCanEquip = false;
                    }
                }
                else if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS )
                {
					//부품인지 체크
                    _B_ImgClose.gameObject.SetActive(false);
                    // Parts have no restriction in this check.
                    _isCanEquip = true;
                }
                else if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN )
                {
                    int nTalismanID = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid] as TalismanItem)._talismanID;
                    TalismanItem talisman = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid] as TalismanItem;

                    //부적인지 체크
                    _B_ImgClose.gameObject.SetActive(false);
                    _isCanEquip = true;

                    int nPlayerLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(nSquadIndex)._level;
                    // The player's level must reach the talisman's level: player level 10 with a
                    // level-10 talisman passes, level 9 does not.
                    if (nPlayerLevel >= talisman._level)
                    {
                        _B_ImgClose.gameObject.SetActive(false);
                        _isCanEquip = true;
                    }
                    else
                    {
                        _B_ImgClose.gameObject.SetActive(true);
                        _isCanEquip = false;
                    }
                }
            }
        }
    }

	// Use this for initialization
	void Start () {
		select = false;

		// Result slots animate from their placed position after _DelayTime, and inventory slots
		// switch the tween off. Both branches need a TweenPosition on this object.
		if(_infoType == INFO_TYPE.INFO_RESULT)
		{
			Vector3 locpos = this.transform.localPosition;
			this.gameObject.GetComponent<TweenPosition>().from = locpos;
			this.gameObject.GetComponent<TweenPosition>().delay = _DelayTime;
		}
		else if(_infoType == INFO_TYPE.INFO_INVEN)
		{
			this.gameObject.GetComponent<TweenPosition>().enabled= false;
		}
	}

	public bool CreateItemInfoUI()
	{
		// Only result slots reveal the content label; its text is filled later by OnBulletPicture
		// or SetItemInfoLog.
		if(_infoType == INFO_TYPE.INFO_RESULT)
			_B_ItemContent.gameObject.SetActive(true);

		// Bullets skip the item lookup, the rank icons and the content log.
		if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_BULLET)
		{
			_B_UIObject.SetActive(true);
			OnBulletPicture();
		}
		else
		{
			if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_B)
				_B_UIObject.SetActive(true);
			else if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_S)
				_S_UIObject.SetActive(true);
			else
			{
				Debug.Log("ItemInfoUI's size is notting");
				return false;
			}

			// SetItemInfo must run first, because the picture, rank and text methods below read
			// the fields it fills.
			if(SetItemInfo()==true)
			{
				switch(_ItemType)
				{
				case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
					OnWeaponPicture();
					break;
				case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
					OnPartsPicture();
					break;
				case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
					OnTalismanPicture();
					break;
				default:
					break;
				}

				OnItemRankInfo(_ItemRank);
				SetItemInfoLog();
			}
			else
			{
				Debug.Log("'SetItemInfo()' funtion is fail");
				return false;
			}
		}

		return true;
	}

	private bool SetItemInfo()
	{
		bool result = false;

		// Copies data for each type from the stored item into fields. For any other type the
		// result stays false, which CreateItemInfoUI treats as failure.
		switch(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_ItemUID].GetItemType())
		{
		case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
			{
                WeaponItem item = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_ItemUID] as WeaponItem;
				_ItemID = item._weaponID;
				_ItemType = ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON;
				_ItemRank = item.rank;
				_ItemGrade = item.grade;

				result = true;
			}
			break;
		case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
			{
                PartsItem item = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_ItemUID] as PartsItem;
				_ItemID = item._partsID;
				_ItemType = ItemObject.E_ITEM_TYPE.E_ITEM_PATRS;
				_ItemRank = item.rank;
				_ItemGrade = item.grade;
				// Only parts record a parts type, which later picks their letter label.
				_ItemPartsType = item._partsType;

				result = true;
			}
			break;
		case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
			{
				_IsTalisman = true;
                TalismanItem item = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_ItemUID] as TalismanItem;
				_ItemID = item._talismanID;
				_ItemType = ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN;
				_ItemRank = item.rank;
				_ItemGrade = item.grade;
                // The element comes from TalismanStatTable keyed by the talisman ID, not from the
                // item. OnTalismanPicture uses it to pick the gem sprite.
                _ItemAttribute = CSVLoader<TalismanStatTable>.instance.GetData()[_ItemID].element;

				result = true;
			}
			break;
		default:
			break;
		}

		return result;
	}

	private void OnWeaponPicture()
	{
		// Loads the weapon's model prefab from the path in its WeaponTable row and instantiates a
		// copy used only for the preview picture.
		GameObject uiPreObject = Resources.Load(CSVLoader<WeaponTable>.instance.GetData()[_ItemID].prefabPath) as GameObject;
		GameObject uiObject = Instantiate(uiPreObject) as GameObject;
		WeaponObject weaponInfo = uiObject.GetComponent<WeaponObject>();

        weaponInfo._initData = false;
		weaponInfo.weaponUID = _ItemUID;

		// Each of the four part slots starts at level 1 and becomes 2 when the stored weapon has a
		// part UID above -1 there. Example: parts0UID 5 with the rest -1 gives levels 2,1,1,1
		// before UpdateParts applies them.
		weaponInfo._partsLevel[0] = 1;
		weaponInfo._partsLevel[1] = 1;
		weaponInfo._partsLevel[2] = 1;
		weaponInfo._partsLevel[3] = 1;
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems().ContainsKey(_ItemUID))
        {
            WeaponItem item = (WeaponItem)MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_ItemUID];
            if (item._parts0UID > -1)
            {
                weaponInfo._partsLevel[0] = 2;
            }
            if (item._parts1UID > -1)
            {
                weaponInfo._partsLevel[1] = 2;
            }
            if (item._parts2UID > -1)
            {
                weaponInfo._partsLevel[2] = 2;
            }
            if (item._parts3UID > -1)
            {
                weaponInfo._partsLevel[3] = 2;
            }
        }
		weaponInfo.UpdateParts();

		// OnTakePicture reads the model from this field rather than from a parameter, so it must
		// be set before the coroutine starts.
		_target = uiObject;

		if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_B)
		{
			_B_ItemBack.spriteName = GetGradeItemSpriteName(_ItemGrade);
			_B_ItemTexture.gameObject.SetActive(true);
			// Started by name, which passes the texture as the single argument.
			StartCoroutine("OnTakePicture", _B_ItemTexture);
		}
		else if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_S)
		{
			_S_ItemBack.spriteName = GetGradeItemSpriteName(_ItemGrade);
			_S_ItemTexture.gameObject.SetActive(true);
			StartCoroutine("OnTakePicture", _S_ItemTexture);
		}
	}

	/// <summary>
	/// Has no waiting yield, so it runs to the end inside StartCoroutine. If no object tagged
	/// UI_PIC_CAM exists, or that object has no Camera, the texture gets no picture.
	/// </summary>
	protected IEnumerator OnTakePicture(UITexture texture)
	{
		if(_target == null) yield break;

		GameObject camObject = GameObject.FindGameObjectWithTag("UI_PIC_CAM");
		if( camObject )
		{
			Camera photoCam = camObject.GetComponent<Camera>();
			
			if( photoCam )
			{
                // Each call creates a new 256x256 ARGB32 target with a 24-bit depth buffer.
                RenderTexture photoTex = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32);
                photoTex.filterMode = FilterMode.Bilinear;
                // Giving the widget its own copy of the material means that swapping the main
                // texture leaves other widgets sharing the original material unchanged.
                Material phothmat = new Material(texture.material);
                texture.material = phothmat;
                texture.mainTexture = photoTex;

                // Hands the render target and the model to TakePhotoCam; the first argument is
                // passed as null.
                camObject.GetComponent<TakePhotoCam>().Add(null, texture.mainTexture as RenderTexture, _target);
			}
		}
	}

	private void OnPartsPicture()
	{
		if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_B)
		{
			_B_ItemBack.spriteName = GetGradeItemSpriteName(_ItemGrade);
			_B_ItemSprite.gameObject.SetActive(true);
			_B_ItemParts.gameObject.SetActive(true);
			// Sets the letter label as a side effect and returns the matching sprite name.
			// MakePixelPerfect then resizes the sprite to its native size.
			_B_ItemSprite.spriteName = GetPartsSpriteName(_ItemPartsType, _B_ItemParts);
            _B_ItemSprite.MakePixelPerfect();
		}
		else if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_S)
		{
			_S_ItemBack.spriteName = GetGradeItemSpriteName(_ItemGrade);
			_S_ItemSprite.gameObject.SetActive(true);
			_S_ItemParts.gameObject.SetActive(true);
			_S_ItemSprite.spriteName = GetPartsSpriteName(_ItemPartsType, _S_ItemParts);
            _S_ItemSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Types 1 to 4 map to part_A to part_D and the letters A to D. Any other type gives an empty
	/// sprite name and clears the label.
	/// </summary>
	private string GetPartsSpriteName(int type, UILabel label)
	{
		string spriteName = string.Empty;
		string text = string.Empty;
		switch(type)
		{
		case 1:
			spriteName = "part_A";
			text = "A";
			break;
		case 2:
			spriteName = "part_B";
			text = "B";
			break;
		case 3:
			spriteName = "part_C";
			text = "C";
			break;
		case 4:
			spriteName = "part_D";
			text = "D";
			break;
		}

		label.text = text;
		return spriteName;
	}

	private void OnTalismanPicture()
	{
		if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_B)
		{
			// Talismans use a fixed background for each widget set instead of a grade background.
			_B_ItemBack.spriteName = "item_pendant";

			_B_ItemSprite.gameObject.SetActive(true);
			// The sprite name is the ID appended to a prefix: ID 12 gives pendant_12.
			_B_ItemSprite.spriteName = string.Format("pendant_{0}", _ItemID.ToString());

			_B_TalismanRank.gameObject.SetActive(true);

            _B_TailsmanBG.spriteName = "item_pendant_bg";
            _B_TailsmanBG.gameObject.SetActive(true);
			 
            // Elements 1 to 5 pick a gem sprite; any other value leaves the rank sprite unchanged.
            switch(_ItemAttribute)
            {
			case 1:
				_B_TalismanRank.spriteName = "pendant_iron";
				break;
			case 2:
				_B_TalismanRank.spriteName = "pendant_sapphire";
				break;
			case 3:
				_B_TalismanRank.spriteName = "pendant_ruby";
				break;
			case 4:
				_B_TalismanRank.spriteName = "pendant_topaz";
				break;
			case 5:
				_B_TalismanRank.spriteName = "pendant_onyx";
				break;
			default:
				break;
            }
		}
		else if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_S)
		{
			_S_ItemBack.spriteName = "on_pendant";

			_S_ItemSprite.gameObject.SetActive(true);
			_S_ItemSprite.spriteName = string.Format("pendant_{0}", _ItemID.ToString());

			_S_TalismanRank.gameObject.SetActive(true);

			_S_TailsmanBG.spriteName = "on_pendant_bg";
			_S_TailsmanBG.gameObject.SetActive(true);

            switch(_ItemAttribute)
            {
			case 1:
				_S_TalismanRank.spriteName = "pendant_iron";
				break;
			case 2:
				_S_TalismanRank.spriteName = "pendant_sapphire";
				break;
			case 3:
				_S_TalismanRank.spriteName = "pendant_ruby";
				break;
			case 4:
				_S_TalismanRank.spriteName = "pendant_topaz";
				break;
			case 5:
				_S_TalismanRank.spriteName = "pendant_onyx";
				break;
			default:
				break;
            }
		}
	}

	private void OnBulletPicture()
	{
		// Bullets always use the _B_ widgets and hide the rank background.
		_B_ItemBack.spriteName = "item_bullet";
		_B_ItemSprite.gameObject.SetActive(true);
		_B_ItemBulletCnt.gameObject.SetActive(true);
		_B_ItemRankBack.gameObject.SetActive(false);

        // Four fixed UIDs pick the bullet sprite and, when content is shown, its label. Any other
        // UID leaves the sprite name unchanged.
        if (_ItemUID   == 1016)
		{
			_B_ItemSprite.spriteName = "bullet_2";
			if(_ShowItemContent == true)
				_B_ItemContent.text = "[fcff00]화염속성";
		}
        else if (_ItemUID == 1017)
		{
			_B_ItemSprite.spriteName = "bullet_3";
			if(_ShowItemContent == true)
				_B_ItemContent.text = "[fcff00]빙결속성";
		}
        else if (_ItemUID == 1018)
		{
			_B_ItemSprite.spriteName = "bullet_1";
			if(_ShowItemContent == true)
				_B_ItemContent.text = "[fcff00]전격속성";
		}
        else if (_ItemUID == 1019)
		{
			_B_ItemSprite.spriteName = "bullet_4";
			if(_ShowItemContent == true)
				_B_ItemContent.text = "[fcff00]독속성";
		}

        // The count label always reads x10, whatever the item.
        _B_ItemBulletCnt.text = "x10";
	}

	/// <summary>
	/// Activates icons 0 through itemRank and stops, so rank 0 shows one icon and rank 2 shows
	/// three. A rank of 3 or more, or a negative rank, shows all four. Icons past the rank are not
	/// deactivated here.
	/// </summary>
	private void OnItemRankInfo(int itemRank)
	{
		if (_IsTalisman)
		{
			if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_B)
			{
				for(int i=0; i<4; i++)
				{
					// Talismans get the pendant icon and one fixed background, whatever their
					// grade.
					_B_ItemRank[i].spriteName = "pendant";
					_B_ItemRankBack.spriteName = "star_bg4";
					_B_ItemRank[i].gameObject.SetActive(true);
					if(i==itemRank)
						break;
				}
			}
			else if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_S)
			{
				for(int i=0; i<4; i++)
				{
					_S_ItemRank[i].spriteName = "pendant";
					_S_ItemRankBack.spriteName = "star_bg4";
					_S_ItemRank[i].gameObject.SetActive(true);
					if(i==itemRank)
						break;
				}
			}
		}
		else
		{
			if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_B)
			{
				for(int i=0; i<4; i++)
				{
					// Other items take their star and background sprites from their grade.
					_B_ItemRank[i].spriteName = GetGradeSpecificStarSpriteName(_ItemGrade);
					_B_ItemRankBack.spriteName = GetGradeBackSpriteName(_ItemGrade);
					_B_ItemRank[i].gameObject.SetActive(true);
					if(i==itemRank)
						break;
				}
			}
			else if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_S)
			{
				for(int i=0; i<4; i++)
				{
					_S_ItemRank[i].spriteName = GetGradeSpecificStarSpriteName(_ItemGrade);
					_S_ItemRankBack.spriteName = GetGradeBackSpriteName(_ItemGrade);
					_S_ItemRank[i].gameObject.SetActive(true);
					if(i==itemRank)
						break;
				}
			}
		}
	}

	/// <summary>
	/// Grades 1 to 3 map to star_1 to star_3; any other grade returns an empty name.
	/// </summary>
	private string GetGradeSpecificStarSpriteName(int grade)
	{
		string spriteName = string.Empty;

		switch(grade)
		{
		case 1:
			spriteName = "star_1";
			break;
		case 2:
			spriteName = "star_2";
			break;
		case 3:
			spriteName = "star_3";
			break;
		default:
			break;
		}

		return spriteName;
	}

	private string GetSpriteName(int grade)
	{
		string spriteName = string.Empty;

		switch(grade)
		{
		case 1:
			spriteName = "star_bg1";
			break;
		case 2:
			spriteName = "star_bg2";
			break;
		case 3:
			spriteName = "star_bg3";
			break;
		default:
			break;
		}

		return spriteName;
	}

	/// <summary>
	/// Grades 1 to 3 map to star_bg1 to star_bg3; any other grade returns an empty name.
	/// </summary>
	private string GetGradeBackSpriteName(int grade)
	{
		string spriteName = string.Empty;
		
		switch(grade)
		{
		case 1:
			spriteName = "star_bg1";
			break;
		case 2:
			spriteName = "star_bg2";
			break;
		case 3:
			spriteName = "star_bg3";
			break;
		default:
			break;
		}
		
		return spriteName;
	}

	/// <summary>
	/// The result depends on both grade and _ItemSize: grade 2 gives item_2 in the _B_ set and on_2
	/// in the _S_ set. Other grades or sizes give an empty string.
	/// </summary>
	private string GetGradeItemSpriteName(int grade)
	{
		string spriteName = string.Empty;
		
		if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_B)
		{
			switch(grade)
			{
			case 1:
				spriteName = "item_1";
				break;
			case 2:
				spriteName = "item_2";
				break;
			case 3:
				spriteName = "item_3";
				break;
			default:
				break;
			}
		}
		else if(_ItemSize == Zombie.ITEM_UI_TYPE.TYPE_S)
		{
			switch(grade)
			{
			case 1:
				spriteName = "on_1";
				break;
			case 2:
				spriteName = "on_2";
				break;
			case 3:
				spriteName = "on_3";
				break;
			default:
				break;
			}
		}
		
		return spriteName;
	}

	/// <summary>
	/// Ranks 0 to 3 map to fixed display names; any other rank gives an empty string.
	/// </summary>
	private string GetRankName(int itemRank)
	{
		string str = string.Empty;
		
		switch(itemRank)
		{
		case 0:
			str = "노말";
			break;
		case 1:
			str = "레어";
			break;
		case 2:
			str = "유니크";
			break;
		case 3:
			str = "레전드";
			break;
		default:
			break;
		}
		
		return str;
	}

	private void SetItemInfoLog()
	{
        // Looks the item up again by _ItemUID to pick the text format; [fcff00] is NGUI colour
        // markup.
        switch (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_ItemUID].GetItemType())
		{
        case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
		case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
			// Weapons and parts show the grade number, a fixed suffix and the rank name. For
			// example, grade 2 with rank 1 starts with 2 and ends with the rank-1 name.
			if(_ShowItemContent == true)
				_B_ItemContent.text = string.Format("[fcff00]{0}등급{1}", _ItemGrade.ToString(), GetRankName(_ItemRank));
			break;
        case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
			// Talismans show only the rank name.
			if(_ShowItemContent == true)
				_B_ItemContent.text = string.Format("[fcff00]{0}", GetRankName(_ItemRank));
			break;
		}
	}
}
