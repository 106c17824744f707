/*
 * Drives a lobby inventory panel built on NGUI. It lists the player's unequipped items in a grid,
 * shows the stats of what the current squad member has equipped, and sends equip, sell and
 * inventory-expansion requests to the server. OnRecvUserDataInfo must run before OnRecvItemALL,
 * because it sets _playerIndex from the squad list's selection, and every equip lookup and the
 * rebuild depend on that index. The grid's item objects are cached in _itemList by item UID, so
 * they are reused across rebuilds instead of being recreated. The equipWeapon_* fields are shared
 * state: the UpdateEquip* methods fill them, CompareitemStat reads them, and each fill method
 * overwrites the previous values.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class UI_Equip_Inventory : MonoSingleton<UI_Equip_Inventory> {
	public UIGrid grid;

	public UILabel invItemTitle;
	public UILabel invCount;
	public UILabel selectDMG_title;
	public UILabel selectRNG_title;
	public UILabel selectROF_title;
	public UILabel selectACC_title;
	public UILabel selectAMM_title;
	public UILabel equipDMG_title;
	public UILabel equipRNG_title;
	public UILabel equipROF_title;
	public UILabel equipACC_title;
	public UILabel equipAMM_title;
	public UILabel equipDMG;
	public UILabel equipRNG;
	public UILabel equipROF;
	public UILabel equipACC;
	public UILabel equipAMM;
	public UILabel SelectDMG;
	public UILabel SelectRNG;
	public UILabel SelectROF;
	public UILabel SelectACC;
	public UILabel SelectAMM;
	public UILabel selectItemPrice;
	public UILabel selectItemOptionLv;
	public UILabel txt_btnEquip;
	public UISprite itemTypeicon;
	public UISprite CharTypeicon;

	public UISprite selectPartsA;
	public UISprite selectPartsB;
	public UISprite selectPartsC;
	public UISprite selectPartsD;
	public UISprite selectPendant;
	public UISprite selectWeapon;

	public GameObject btnEquip;

	public GameObject obj_PartsA;
	public GameObject obj_PartsB;
	public GameObject obj_PartsC;
	public GameObject obj_PartsD;
	public GameObject obj_Weapon;
	public GameObject obj_Pendant;

	/// <summary>
	/// Per-slot values of the parts attached to the equipped weapon. UpdateEquipWeapon adds each
	/// one to its matching stat, and Reset_equipValue clears them so values from a previously shown
	/// weapon are not carried over.
	/// </summary>
	float parts_A_value = 0.0f;
	float parts_B_value = 0.0f;
	float parts_C_value = 0.0f;
	float parts_D_value = 0.0f;
	/// <summary>
	/// Stats of whatever is currently shown as equipped (weapon, part or talisman). The names
	/// follow the weapon layout even when a talisman's att/def/agi/cri/hp are stored here.
	/// </summary>
	double equipWeapon_aveDmg;

	float equipWeapon_RNG;
	float equipWeapon_ROF;
	float equipWeapon_CRI;
	float equipWeapon_AMM;

	string txtsellPrice;
	string txtbucks;
	/// <summary>
	/// Starts false, so the first OnEnable skips the refresh. Every later enable that follows an
	/// OnDisable rebuilds the panel.
	/// </summary>
	bool isReset = false;

	/// <summary>
	/// -1 means nothing is selected. EquipItem and SellItem do nothing while it is negative, and
	/// both set it back to -1 after sending.
	/// </summary>
	int _selectItemUID = -1;
	int _playerIndex = -1;
	int _selectItemType = 0;
	public int selectItemType { get { return _selectItemType; } set { _selectItemType = value; } }

	/// <summary>
	/// Result of CompareItem: the selected value plus an NGUI colour tag to prefix it with.
	/// </summary>
	public struct ItemCompareValue
	{
		public float val;
		public string UpDown;
	}
	private GameObject selectObj;
	/// <summary>
	/// Maps item UID to its grid object. Because the dictionary is sorted, enumeration runs in
	/// ascending UID order.
	/// </summary>
	SortedDictionary<int, GameObject> _itemList = new SortedDictionary<int, GameObject>();

	void OnEnable()
	{
		if( isReset )
		{
			isReset = false;
			// Must run first, because it sets _playerIndex, which OnRecvItemALL uses to find the
			// equipped weapon.
			OnRecvUserDataInfo();
			OnRecvItemALL();
			TextSet();
			InvStatLabelOnOTHER();
			SetONSelectIcon();

		}
	}
	void OnDisable()
	{
		isReset = true;
		// Clears the highlight on the selected grid entry so it does not stay lit when the panel
		// reopens.
		if( selectObj != null ) selectObj.GetComponent<ItemInfoUI>().select = false;
		SetOffSelectIcon();
	}

	void Start() 
	{
		selectItemType = 0;
		// The equip button stays hidden until something elsewhere activates it; OnRecvItemALL
		// hides it again on every rebuild.
		btnEquip.gameObject.SetActive( false );
	}

	void EquipItem()
	{
		if( _selectItemUID > -1 )
		{
			// The target id passed to the server depends on the item type. Weapons and talismans
			// go to the character's id, while parts go to the player's first weapon id.
			switch (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectItemUID].GetItemType()) 
			{
				
				case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
					MonoSingleton<NordeRenProtocol>.instance.SendUserItem(this._selectItemUID, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( _playerIndex )._charID, E_NORDEREN_OBJECT_TYPE.E_OBJECT_WEAPON);
					// Dropping the entry from the cache means the next rebuild creates a new grid
					// object for this UID if the item is listed again.
					_itemList.Remove( _selectItemUID );
					break;
				case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
					MonoSingleton<NordeRenProtocol>.instance.SendUserItem(this._selectItemUID,  MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( _playerIndex )._weapon1ID, E_NORDEREN_OBJECT_TYPE.E_OBJECT_PARTS);
					_itemList.Remove( _selectItemUID );
					break;
				case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
					MonoSingleton<NordeRenProtocol>.instance.SendUserItem(this._selectItemUID, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( _playerIndex )._charID, E_NORDEREN_OBJECT_TYPE.E_OBJECT_TALISMAN);
					_itemList.Remove( _selectItemUID );
					break;
			}
			_selectItemUID = -1;
		}
	}

	void SellItem()
	{
		if( _selectItemUID < 0 ) return;

		var itemObject = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[_selectItemUID];
		int type = 500;
		// The sell price is grade times 500; for example, a grade 3 item sends 1500 as the dollar
		// amount to add.
		int cprice = itemObject.grade * type;
		// Sends the delete request and the currency grant as two separate calls, in that order.
		MonoSingleton<NordeRenProtocol>.instance.SendDelItem(_selectItemUID);
		MonoSingleton<NordeRenProtocol>.instance.SendUserItemAdd(E_NORDEREN_ITEM_USERDATA.E_ITEM_DOLLAR, cprice);
		_itemList.Remove( _selectItemUID );
		_selectItemUID = -1;

	}
	void OnClickItem(GameObject obj)
	{
	}
	/// <summary>
	/// Maps codes 1 to 5 to sprite names. Any other code returns an empty string.
	/// </summary>
	private string GetItemType(int type)
	{
		string typestr = string.Empty;
		switch(type)
		{
		case 1:typestr =  "icon_a_dealer";
			break;
		case 2:typestr = "icon_b_dealer";
			break;
		case 3:typestr = "icon_tank";
			break;
		case 4:typestr = "icon_healer";
			break;
		case 5:typestr = "icon_supporter";
			
			break;
		}
		return typestr;
	}
	
	private void ResetItemInfo()
	{
		SelectDMG.text = string.Empty;
		SelectAMM.text = string.Empty;
		SelectACC.text = string.Empty;			
		SelectRNG.text = string.Empty;
		SelectROF.text = string.Empty;
		invItemTitle.text = "Item name";
	}
	/// <summary>
	/// Requires all five Select labels to hold plain numbers; the empty strings set by
	/// ResetItemInfo make float.Parse throw. ACC is compared against the stored CRI value.
	/// </summary>
	private void CompareitemStat()
	{
		float selectACC_val = float.Parse( SelectACC.text );
		float selectAMM_val = float.Parse( SelectAMM.text );
		float selectDMG_val = float.Parse( SelectDMG.text );
		float selectRNG_val = float.Parse( SelectRNG.text );
		float selectROF_val = float.Parse( SelectROF.text );

		float equipACC_val = equipWeapon_CRI;
		float equipAMM_val = equipWeapon_AMM;
		//C#4.0 이상충돌. 형변환.
		float equipDMG_val = (float)equipWeapon_aveDmg; 
		float equipRNG_val = equipWeapon_RNG;
		float equipROF_val = equipWeapon_ROF;

		// Writes the colour tag in front of the number, so the label text is no longer a plain
		// number after this runs.
		SelectACC.text = CompareItem( selectACC_val, equipACC_val).UpDown	+ CompareItem( selectACC_val, equipACC_val).val.ToString();
		SelectAMM.text = CompareItem( selectAMM_val, equipAMM_val).UpDown + CompareItem( selectAMM_val, equipAMM_val).val.ToString();
		SelectDMG.text = CompareItem( selectDMG_val, equipDMG_val).UpDown + CompareItem( selectDMG_val, equipDMG_val).val.ToString();
		SelectRNG.text = CompareItem( selectRNG_val, equipRNG_val).UpDown + CompareItem( selectRNG_val, equipRNG_val).val.ToString();
		SelectROF.text = CompareItem( selectROF_val, equipROF_val).UpDown + CompareItem( selectROF_val, equipROF_val).val.ToString();

	}
	/// <summary>
	/// val is always the selected value, and only the tag changes. A lower value gets "[e9450d]", a
	/// higher one "[6cff00]", and an equal one no tag. If either input is NaN, no branch matches,
	/// leaving val at 0 and UpDown at null.
	/// </summary>
	private ItemCompareValue CompareItem(float selectItem, float compareItem)
	{
		ItemCompareValue compareValue;
		compareValue = new ItemCompareValue();
		if( selectItem < compareItem )
		{
			compareValue.val = selectItem;
			compareValue.UpDown = "[e9450d]";
		}
		else if( selectItem == compareItem )
		{
			compareValue.val = selectItem;
			compareValue.UpDown = string.Empty;
		}
		else if( selectItem > compareItem )
		{
			compareValue.val = selectItem;
			compareValue.UpDown = "[6cff00]";
		}
		return compareValue;
	}
	
	void AddInven()
	{
		// Sends a fixed point-shop code to the server.
		MonoSingleton<NordeRenProtocol>.instance.SendPointShop( 22 );
	}

	void OnRecvUserDataInfo()
	{
		_playerIndex = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;
		int cnt = MonoSingleton<UserDataMgr>.instance.userGameInfo.weaponInvCnt;
		// Counts the grid's children as they are before any rebuild, so OnRecvItemALL rewrites
		// this label after refilling the grid.
		invCount.text = string.Format( "[fff000]{0}/{1}", grid.transform.childCount.ToString(), cnt.ToString() );
	}
	void OnRecvItemALL()
	{
		_selectItemUID = -1;
		Default_EquipTextValue();
		btnEquip.SetActive( false );
		// Read here but not used later in this method.
		int weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( _playerIndex )._weapon1ID;

		// Setting the parent to null takes the child out of the grid, which lowers childCount;
		// without that step, this loop would never end. The objects stay alive in _itemList for
		// reuse.
		while( grid.transform.childCount > 0 )
		{
			grid.transform.GetChild( 0 ).transform.gameObject.SetActive( false );
			grid.transform.GetChild( 0 ).transform.parent = null;
		}
		
		GameObject _obj = null;
		foreach (KeyValuePair<int,ItemObject> itr in MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems())
		{
			// Skips items already in use. Weapons and talismans count as in use when _useUID is
			// above 0, and parts when it is 0 or above.
			if( itr.Value.GetItemType () == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON && MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itr.Key]._useUID > 0 ) continue;

			if( itr.Value.GetItemType () == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS && MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itr.Key]._useUID > (-1) ) continue;

			if( itr.Value.GetItemType () == ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN && MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[itr.Key]._useUID > 0 ) continue;
			
			if( !_itemList.ContainsKey(itr.Key))
			{
				// GetItemInfoUI returns a template object. AddChild clones it under the grid,
				// after which the template itself is destroyed immediately.
				GameObject _create = MonoSingleton<Zombie>.instance.GetItemInfoUI(itr.Key, Zombie.ITEM_UI_TYPE.TYPE_B);
				_obj = NGUITools.AddChild(grid.gameObject,  _create);
				_obj.GetComponent<ItemInfoUI>().uid = itr.Key;

				_obj.GetComponent<UIButtonMessage>().target = this.gameObject;
				// Clicks are routed to OnClickItem on this component by name, so renaming that
				// method breaks the link.
				_obj.GetComponent<UIButtonMessage>().functionName = "OnClickItem";
				
				_itemList.Add( itr.Key, _obj);

				//too heavy..
				Object.Destroy(_obj.GetComponent<UIPanel>());
				Object.DestroyImmediate( _create );

			}
			else
			{
				_obj = _itemList[itr.Key];
				_obj.SetActive(true);
				_obj.GetComponent<ItemInfoUI>().uid = itr.Key;				

				Transform grid_transform = _obj.transform;
				// Reattaches a cached object and resets its local transform and layer, since it
				// was detached and may have been moved.
				grid_transform.parent = grid.gameObject.transform;
				grid_transform.localPosition = Vector3.zero;
				grid_transform.localRotation = Quaternion.identity;
				grid_transform.localScale = Vector3.one;
				
				_obj.layer = grid.gameObject.layer;
			}

			// Runs once per listed item inside the loop; if the inventory is empty, it is never
			// called.
			grid.Reposition();
		}
		ResetItemInfo();
		int cnt = MonoSingleton<UserDataMgr>.instance.userGameInfo.weaponInvCnt;
		invCount.text = string.Format( "[fff000]{0}/{1}", grid.transform.childCount.ToString(), cnt.ToString() );
		OnTalismanSetEffet();
	}

	/// <summary>
	/// Builds a set bonus from the four talisman slots; an empty slot contributes -1. A bonus is
	/// granted only when all four attributes are equal and match one of the listed cases. For
	/// example, four slots with attribute 2 set CBT to 2, while four empty slots give -1 and grant
	/// nothing.
	/// </summary>
	void OnTalismanSetEffet()
	{
		// Cleared first, so the previous bonus is removed when the set is broken.
		MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.Clear();
		List<int> attList = new List<int>();

		for( int i = 0; i < 4; ++i )
		{
			int attribute = -1;
			int talismanUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID;
			if( talismanUID != -1 )
			{
				// Builds a temporary UI object only to read the talisman's attribute, then
				// destroys it immediately.
				GameObject _create = MonoSingleton<Zombie>.instance.GetItemInfoUI( talismanUID, Zombie.ITEM_UI_TYPE.TYPE_S );
				attribute = _create.GetComponent<ItemInfoUI>()._ItemAttribute;
				Object.DestroyImmediate( _create );
			}
			attList.Add( attribute );			
		}
		if( attList[0] ==attList[1] && attList[1] == attList[2] && attList[2] == attList[3] && attList[3] == attList[0] )
		{
			switch (attList[0])
			{
			case 1:MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.CBT = 1;
				break;
			case 5: MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.SkillCool = 5;
				break;
			case 3: MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.HP = 2;
				break;
			case 2: MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.CBT = 2;
				break;
			case 4: MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.MRK = 2;
				break;
			}
		}
	}

	void UpdateEquipPendant()
	{		
		// -1 means no talisman is equipped, and the else branch then shows zeros.
		int talismanUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( _playerIndex )._talismanUID;
		if( talismanUID != -1 )
		{
			TalismanItem talismanpItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[talismanUID] as TalismanItem;
			
			equipWeapon_aveDmg = talismanpItem._att;
			equipWeapon_RNG = talismanpItem._def;
			equipWeapon_ROF = talismanpItem._agi;			
			equipWeapon_CRI = talismanpItem._cri;
			equipWeapon_AMM = talismanpItem._hp;

			
			// Casting to int truncates toward zero before formatting, so a stat of 12.7 displays
			// as "12".
			equipDMG.text = string.Format("{0:D}", (int) equipWeapon_aveDmg);
			equipRNG.text = string.Format("{0:D}", (int) equipWeapon_RNG);
			equipROF.text = string.Format("{0:D}", (int) equipWeapon_ROF);
			equipACC.text = string.Format("{0:D}", (int) equipWeapon_CRI);
			equipAMM.text = string.Format("{0:D}", (int) equipWeapon_AMM);
		}
		else
		{
			equipWeapon_aveDmg = 0.0;
			equipWeapon_RNG = 0.0f;
			equipWeapon_ROF = 0.0f;
			equipWeapon_CRI = 0.0f;
			equipWeapon_AMM = 0.0f;			
			
			equipDMG.text = string.Format("{0:D}", (int) equipWeapon_aveDmg);
			equipRNG.text = string.Format("{0:D}", (int) equipWeapon_RNG);
			equipROF.text = string.Format("{0:D}", (int) equipWeapon_ROF);
			equipACC.text = string.Format("{0:D}", (int) equipWeapon_CRI);
			equipAMM.text = string.Format("{0:D}", (int) equipWeapon_AMM);
		}
	}

	/// <summary>
	/// Shows only the equipped part in the same slot as the selected part. _partsType 1 to 4 maps
	/// to weapon slots 0 to 3 and to RNG, ROF, ACC and AMM. For example, type 2 reads slot 1's
	/// value into ROF and leaves the others at 0. Any other type shows all zeros.
	/// </summary>
	void UpdateEquipParts( int useitemUID)
	{

		// Assumes useitemUID and the player's weapon UID are both present in the item dictionary.
		PartsItem selectpItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[useitemUID] as PartsItem;
		int WeaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( _playerIndex )._weapon1ID;
		WeaponItem weaponItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[WeaponUID] as WeaponItem;				

		equipWeapon_aveDmg = 0.0;
		equipWeapon_RNG = 0.0f;
		equipWeapon_ROF = 0.0f;
		equipWeapon_CRI = 0.0f;
		equipWeapon_AMM = 0.0f;

		switch( selectpItem._partsType )
		{
		case 1:
			if( weaponItem._parts0UID != -1 )
			{
				PartsItem pitem0 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponItem._parts0UID] as PartsItem;
				equipWeapon_RNG = pitem0._value;
			}
			break;
		case 2:
			if( weaponItem._parts1UID != -1 )
			{
				PartsItem pitem1 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponItem._parts1UID] as PartsItem;
				equipWeapon_ROF = pitem1._value;
			}
			break;
		case 3:
			if( weaponItem._parts2UID != -1 )
			{
				PartsItem pitem2 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponItem._parts2UID] as PartsItem;
				equipWeapon_CRI = pitem2._value;
			}
			break;
		case 4:
			if( weaponItem._parts3UID != -1 )
			{
				PartsItem pitem3 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponItem._parts3UID] as PartsItem;
				equipWeapon_AMM = pitem3._value;
			}
			break;
		}


		equipDMG.text = equipWeapon_aveDmg.ToString();
		equipRNG.text = equipWeapon_RNG.ToString();
		equipROF.text = equipWeapon_ROF.ToString();
		equipACC.text = equipWeapon_CRI.ToString();
		equipAMM.text = equipWeapon_AMM.ToString();
	}
	/// <summary>
	/// Each stat is the table base for the weapon id, plus the item's own bonus, plus the attached
	/// part in the matching slot. For example, a base range of 10, _RANGE of 2 and part A at 1.5
	/// give 13.5, which displays as "13.50".
	/// </summary>
	void UpdateEquipWeapon()
	{		
		int WeaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( _playerIndex )._weapon1ID;
		int weaponID = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[WeaponUID] as WeaponItem)._weaponID;
		// Clears the part values before the slots are read, so an empty slot contributes 0 instead
		// of an older value.
		Reset_equipValue();
		WeaponItem weaponItem = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[WeaponUID] as WeaponItem;
		if( weaponItem._parts0UID != -1 )
		{
			PartsItem pitem0 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponItem._parts0UID] as PartsItem;
			parts_A_value = pitem0._value;
		}
		if( weaponItem._parts1UID != -1 )
		{
			PartsItem pitem1 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponItem._parts1UID] as PartsItem;
			parts_B_value = pitem1._value;
		}
		if( weaponItem._parts2UID != -1 )
		{
			PartsItem pitem2 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponItem._parts2UID] as PartsItem;
			parts_C_value = pitem2._value;
		}
		if( weaponItem._parts3UID != -1 )
		{
			PartsItem pitem3 = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weaponItem._parts3UID] as PartsItem;
			parts_D_value = pitem3._value;
		}
		
		
		equipWeapon_aveDmg = weaponItem.weaponAttack;
		equipWeapon_RNG = CSVLoader<WeaponTable>.instance.GetData()[weaponID].range + weaponItem._RANGE+parts_A_value;
		equipWeapon_ROF = CSVLoader<WeaponTable>.instance.GetData()[weaponID].rateOfFire + weaponItem._ROF+parts_B_value;
		equipWeapon_CRI = CSVLoader<WeaponTable>.instance.GetData()[weaponID].critical + weaponItem._CRI+parts_C_value;
		equipWeapon_AMM = CSVLoader<WeaponTable>.instance.GetData()[weaponID].ammoCap + weaponItem._AMMO+parts_D_value;
		
		equipDMG.text = string.Format("{0:F2}", (float)equipWeapon_aveDmg);
		equipRNG.text = string.Format("{0:F2}", (float)equipWeapon_RNG);
		equipROF.text = string.Format("{0:F2}", (float)equipWeapon_ROF);
		equipACC.text = string.Format("{0:F2}", (float)equipWeapon_CRI);
		// Ammo is truncated to a whole number, while the other four stats show two decimals.
		equipAMM.text = string.Format("{0:D}", (int)equipWeapon_AMM);
	}
	void InvStatLabelOnOTHER()
	{
		
	}
	
	void InvStatLabelOnPANDENT()
	{
		
	}
	private void Reset_equipValue()
	{		
		equipWeapon_aveDmg = 0.0;
		equipWeapon_RNG = 0.0f;
		equipWeapon_ROF = 0.0f;
		equipWeapon_CRI = 0.0f;
		equipWeapon_AMM = 0.0f;
		parts_A_value = 0.0f;
		parts_B_value = 0.0f;
		parts_C_value = 0.0f;
		parts_D_value = 0.0f;
	}

	/// <summary>
	/// Blanks the equipped-stat labels without touching the stored values, so CompareitemStat still
	/// uses the last filled numbers.
	/// </summary>
	private void Default_EquipTextValue()
	{
		equipDMG.text = string.Empty;
		equipACC.text = string.Empty;
		equipAMM.text = string.Empty;
		equipRNG.text = string.Empty;
		equipROF.text = string.Empty;
	}
	private void SetOffSelectIcon()
	{
		selectPartsA.gameObject.SetActive( false );
		selectPartsB.gameObject.SetActive( false );
		selectPartsC.gameObject.SetActive( false );
		selectPartsD.gameObject.SetActive( false );
		selectPendant.gameObject.SetActive( false );
		selectWeapon.gameObject.SetActive( false );
	}
	private void SetONSelectIcon()
	{
		selectPartsA.gameObject.SetActive( true );
		selectPartsB.gameObject.SetActive( true );
		selectPartsC.gameObject.SetActive( true );
		selectPartsD.gameObject.SetActive( true );
		selectPendant.gameObject.SetActive( true );
		selectWeapon.gameObject.SetActive( true );
	}
	private void TextSet()
	{
		// Reads display strings from the game text table by fixed row ids. Every id must exist in
		// the table, or the lookup fails.
		txtsellPrice = CSVLoader<GameTextTable>.instance.GetData()[60078].desc;
		txtbucks = CSVLoader<GameTextTable>.instance.GetData()[60079].desc;
		selectItemPrice.text = txtsellPrice;
		txt_btnEquip.text = CSVLoader<GameTextTable>.instance.GetData()[60077].desc;
	}
}
