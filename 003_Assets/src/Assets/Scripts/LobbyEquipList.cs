/*
 * Lists the current character's weapons, or its parts of one slot type, as a grid of
 * LobbyEquipItem entries, and equips or unequips the selected one. Setting listType or calling
 * OnRecvItemInfo rebuilds the grid. Clicking an entry runs OnClickItem, which records _selectUID
 * and points the single equip button at OnClickEQUIP or OnClickUNEQUIP by method name. Those
 * handlers change the item and weapon records held by UserDataMgr in place. They then queue a
 * Command 10013 JSON request through NordeRenProtocol that lists each item whose USEUID changed.
 */
using UnityEngine;
using System.Collections.Generic;


public class LobbyEquipList : MonoSingleton<LobbyEquipList> 
{
	public GridItemAdder _gridItem;
	public GameObject _scrollView;
	public GameObject _equipBtn;

	/// <summary>
	/// UID of the last clicked entry, -1 until an entry is clicked. The equip handlers do nothing
	/// when it is not in the item table.
	/// </summary>
	private int _selectUID = -1;

	/// <summary>
	/// E_PARTS_NONE lists weapons; any other value lists the parts whose table type equals its
	/// numeric value.
	/// </summary>
	private E_PARTS_TYPE _listType = E_PARTS_TYPE.E_PARTS_NONE;
	public E_PARTS_TYPE listType
	{
		set {
			_listType = value;

			OnRefreshList();
		}

		get { return _listType;}
	}


	/// <summary>
	/// Moves the scroll view's collider against this object's local offset, so a list at local
	/// (100, -50) gets a collider centre of (-100, 50, 0).
	/// </summary>
	void Update ()
	{
		if(_scrollView)
		{
			_scrollView.GetComponent<BoxCollider>().center = new Vector3(-transform.localPosition.x, -transform.localPosition.y, 0.0f);
		}
	}
	
	void OnClickItem(GameObject obj)
	{
		// Every entry is deselected first, so the toggle below always turns the clicked one on.
		for(int i = 0, max = _gridItem.transform.childCount; i < max; i++)
		{
			_gridItem.transform.GetChild(i).GetComponent<LobbyEquipItem>().selected = false;
		}
		
		int curSelectItemUID = obj.GetComponent<LobbyEquipItem>().itemUID;
        _selectUID = curSelectItemUID;
        obj.GetComponent<LobbyEquipItem>().selected = !obj.GetComponent<LobbyEquipItem>().selected;

		// The button depends on the clicked item. A weapon already in use (_useUID above 0) hides
		// it, a free weapon or free part offers equip, and a part in use offers unequip. A UID
		// missing from the table hides it.
		if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems().ContainsKey(curSelectItemUID))
		{
			if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curSelectItemUID].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
			{
				if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curSelectItemUID] as WeaponItem)._useUID > 0)
				{
					_equipBtn.SetActive(false);
				}
				else
				{                
					_equipBtn.SetActive(true);
					_equipBtn.GetComponentInChildren<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[60049].desc;
		
					// UIButtonMessage calls the named method on this object, so the string has to
					// match OnClickEQUIP or OnClickUNEQUIP exactly.
					_equipBtn.GetComponent<UIButtonMessage>().target = this.gameObject;
					_equipBtn.GetComponent<UIButtonMessage>().functionName = "OnClickEQUIP";
				}
			}
			else
			{
				if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curSelectItemUID] as PartsItem)._useUID == -1)
				{
					_equipBtn.SetActive(true);
					_equipBtn.GetComponentInChildren<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[60049].desc;
					
					_equipBtn.GetComponent<UIButtonMessage>().target = this.gameObject;
					_equipBtn.GetComponent<UIButtonMessage>().functionName = "OnClickEQUIP";
				}
				else
				{
					_equipBtn.SetActive(true);
					_equipBtn.GetComponentInChildren<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[60026].desc;
						
					_equipBtn.GetComponent<UIButtonMessage>().target = this.gameObject;
					_equipBtn.GetComponent<UIButtonMessage>().functionName = "OnClickUNEQUIP";
				}
			}
		}
		else
		{
			_equipBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Only parts can be unequipped here; a weapon UID passes through with no change.
	/// </summary>
	void OnClickUNEQUIP()
	{
		if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems().ContainsKey(_selectUID))
		{
			if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectUID].GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
			{
				_equipBtn.SetActive(true);
				_equipBtn.GetComponent<UIButtonMessage>().target = this.gameObject;
				_equipBtn.GetComponent<UIButtonMessage>().functionName = "OnClickEQUIP";
				_equipBtn.GetComponentInChildren<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[60028].desc;
				

				int partsID = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectUID] as PartsItem)._partsID;
                int partsType = CSVLoader<PartsTable>.instance.GetData()[partsID].type;
				
				// Clears the slot matching the part's table type on the weapon that holds it. A
				// type outside 0 to 3 leaves the weapon as it is, yet the part itself is still
				// freed below.
				if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectUID] as PartsItem)._useUID != -1)
				{
					int useUID = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectUID] as PartsItem)._useUID;
					
					if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems().ContainsKey(useUID))
					{
						switch(partsType)
						{
						case 0:
                            (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[useUID]as WeaponItem)._parts0UID = -1;
								break;
						case 1:
                            (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[useUID]as WeaponItem)._parts1UID = -1;
								break;
						case 2:
                            (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[useUID]as WeaponItem)._parts2UID = -1;
								break;
						case 3:
                            (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[useUID]as WeaponItem)._parts3UID = -1;
								break;
						}
					}
				}
				(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectUID]as PartsItem)._useUID = -1;
				
				// Builds, for example, {"Command":10013, "UserID":"u", "ITEMS": [{"UID":57,
				// "USEUID":-1 }]}; the doubled braces are literal braces in string.Format.
				string req = string.Format("{{\"Command\":10013, \"UserID\":\"{0}\", \"ITEMS\": [{{\"UID\":{1}, \"USEUID\":-1 }}]}}" , 
				                            MonoSingleton<UserDataMgr>.instance.userInfo.userID, _selectUID);
				
				MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(req);
			}
		}
	}

	/// <summary>
	/// Both branches act on the current character's _weapon1ID. A weapon replaces it, and a part is
	/// fitted onto it.
	/// </summary>
	void OnClickEQUIP()
	{

		if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems().ContainsKey(_selectUID))
		{
            int indexOfPlayer = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(MonoSingleton<LobbyChar>.instance.curCharID);
            int curequipWeapon = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(indexOfPlayer)._weapon1ID;

			switch(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectUID].GetItemType())
			{
				case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
				{
					// Hides the button, then frees the old weapon before marking the selected one,
					// so if both UIDs were equal the item would stay held by the character. The
					// player record and a two-entry request follow.
					_equipBtn.SetActive(false);

					(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curequipWeapon] as WeaponItem)._useUID = 0;
					(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectUID] as WeaponItem)._useUID = MonoSingleton<LobbyChar>.instance.curCharID;

                    MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(indexOfPlayer)._weapon1ID = _selectUID;
	
					string req = string.Format("{{\"Command\":10013, \"UserID\":\"{0}\", \"ITEMS\": [{{\"UID\":{1}, \"USEUID\":0}}, {{\"UID\":{2}, \"USEUID\":{3} }}]}}" , 
                                               new object[] {
                                                   MonoSingleton<UserDataMgr>.instance.userInfo.userID, 
                                                   curequipWeapon,
                                                   _selectUID,
                                                   MonoSingleton<LobbyChar>.instance.curCharID} );
	
					MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(req);
					
					break;
				}
				case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
				{
					_equipBtn.SetActive(true);
					_equipBtn.GetComponent<UIButtonMessage>().target = this.gameObject;
					_equipBtn.GetComponent<UIButtonMessage>().functionName = "OnClickUNEQUIP";
					_equipBtn.GetComponentInChildren<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[60026].desc;
					
					
					int partsID = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectUID] as PartsItem)._partsID;
					int partsType = CSVLoader<PartsTable>.instance.GetData()[partsID].type;


					// Remembers what the slot held before the swap. A value of -1 means the slot
					// was empty, and it also stays -1 when the type is outside 0 to 3.
					int compulsorilyExchangedItemUID = -1;

					switch(partsType)
					{
					case 0:
                        compulsorilyExchangedItemUID = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curequipWeapon]as WeaponItem)._parts0UID;
                        (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curequipWeapon]as WeaponItem)._parts0UID = _selectUID;
							break;
					case 1:
						compulsorilyExchangedItemUID = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curequipWeapon] as WeaponItem)._parts1UID;
						(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curequipWeapon] as WeaponItem)._parts1UID = _selectUID;
						break;
					case 2:
						compulsorilyExchangedItemUID = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curequipWeapon]as WeaponItem)._parts2UID;
						(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curequipWeapon]as WeaponItem)._parts2UID = _selectUID;
						break;
					case 3:
						compulsorilyExchangedItemUID = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curequipWeapon]as WeaponItem)._parts3UID;
						(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[curequipWeapon]as WeaponItem)._parts3UID = _selectUID;
						break;
					}

					(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_selectUID]as PartsItem)._useUID = curequipWeapon;

					// An empty slot needs a one-entry request; otherwise the displaced part is
					// freed too. For example, if slot 1 of weapon 7 held part 42 and part 57 is
					// equipped, the request lists 42 with USEUID -1 and 57 with USEUID 7.
					if(compulsorilyExchangedItemUID == -1)
					{
						string req = string.Format("{{\"Command\":10013, \"UserID\":\"{0}\", \"ITEMS\": [{{\"UID\":{1}, \"USEUID\":{2} }}]}}" , 
						                            MonoSingleton<UserDataMgr>.instance.userInfo.userID, _selectUID, curequipWeapon);
						
						MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(req);
					}
					else
					{
						(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[compulsorilyExchangedItemUID] as PartsItem)._useUID = -1;

						string req = string.Format("{{\"Command\":10013, \"UserID\":\"{0}\", \"ITEMS\": [{{\"UID\":{1}, \"USEUID\":-1}}, {{\"UID\":{2}, \"USEUID\":{3} }}]}}" , 
						                            MonoSingleton<UserDataMgr>.instance.userInfo.userID, compulsorilyExchangedItemUID, _selectUID, curequipWeapon);
						
						MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(req);
					}
						
					break;
				}
			}
		}
	}

	void OnRecvItemInfo()
	{
		// Rebuilds the grid from the current item table.
		OnRefreshList();
	}
	
	void OnRefreshList()
	{
		if(_gridItem)
		{                                                
            _equipBtn.SetActive(false);
			// Removes child 0 once per original child. DestroyImmediate detaches it at once, so
			// the next child moves to index 0; with deferred Destroy the same child would be hit
			// again.
			for(int i = _gridItem.transform.childCount, el = 0; el < i; el++)
			{
				DestroyImmediate(_gridItem.transform.GetChild(0).gameObject);
			}

			switch(_listType)
			{
				case E_PARTS_TYPE.E_PARTS_NONE:
				{
					foreach(KeyValuePair<int, ItemObject> iter in MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems())
					{
						if(iter.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
						{
							int weaponID = (iter.Value as WeaponItem)._weaponID;

							// Only weapons that the weapon table assigns to the current character
							// are listed.
							if(CSVLoader<WeaponTable>.instance.GetData()[weaponID].useChar == MonoSingleton<LobbyChar>.instance.curCharID)
							{
								GameObject originalWeapon = Resources.Load(CSVLoader<WeaponTable>.instance.GetData()[weaponID].prefabPath) as GameObject;
								
								GameObject weapon = Instantiate(originalWeapon) as GameObject;
								
								WeaponObject weaponObj = weapon.GetComponent<WeaponObject>(); 
								weaponObj.weaponUID = iter.Key;

								// Sets every parts level to 1 and applies the levels with
								// UpdateParts before the model is handed to the grid entry.
								weaponObj._partsLevel[0] = 1;
								weaponObj._partsLevel[1] = 1;
								weaponObj._partsLevel[2] = 1;
								weaponObj._partsLevel[3] = 1;
								weaponObj.UpdateParts();

								GameObject item = _gridItem.addItem();

								// Setting target starts the picture of this new instance; itemUID
								// then fills the labels and the used marker.
								item.GetComponent<LobbyEquipItem>().target  = weapon;
								item.GetComponent<LobbyEquipItem>().itemUID = iter.Key;

								item.GetComponent<UIButtonMessage>().target = this.gameObject;
								item.GetComponent<UIButtonMessage>().functionName = "OnClickItem";
							}
						}
					}
					break;
				}
				default:
				{
					foreach(KeyValuePair<int, ItemObject> iter in MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems())
                    {
						if(iter.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS)
                        {
                            int type = CSVLoader<PartsTable>.instance.GetData()[(iter.Value as PartsItem)._partsID].type;

                            int weaponID = CSVLoader<PartsTable>.instance.GetData()[(iter.Value as PartsItem)._partsID].weaponID;
							// Relies on E_PARTS_TYPE's numeric values matching the parts table
							// type. A part also needs its weapon to belong to the current
							// character.
							if(type == (int)_listType)
							{
								if(CSVLoader<WeaponTable>.instance.GetData()[weaponID].useChar == MonoSingleton<LobbyChar>.instance.curCharID)
								{
									GameObject originalWeapon = Resources.Load(CSVLoader<WeaponTable>.instance.GetData()[weaponID].prefabPath) as GameObject;
									
									GameObject weapon = Instantiate(originalWeapon) as GameObject;
									
									WeaponObject weaponObj = weapon.GetComponent<WeaponObject>();

									weaponObj._initData = false;

									MeshRenderer[] meshList = weapon.GetComponentsInChildren<MeshRenderer>();
									// Collected before UpdateParts. GetComponentsInChildren
									// without arguments returns only components on active objects.
									WeaponParts[] currentActiveParts = weapon.GetComponentsInChildren<WeaponParts>();

									// Hides every mesh whose object is not itself a part, so only
									// part geometry is left for the picture.
									foreach(MeshRenderer renderer in meshList)
									{
										if(renderer.gameObject.GetComponent<WeaponParts>() == null)
										{
											renderer.gameObject.SetActive(false);
										}
									}

									// Every slot level is 0 except the listed part's slot, which
									// is set to 2; for example, type 1 gives levels 0, 2, 0, 0.
									weaponObj._partsLevel[0] = 0;
									weaponObj._partsLevel[1] = 0;
									weaponObj._partsLevel[2] = 0;
									weaponObj._partsLevel[3] = 0;
									weaponObj._partsLevel[type] = 2;
									weaponObj.UpdateParts();

									if(currentActiveParts != null)
									{
										// For the first part still active after UpdateParts, a
										// parent that is also a part is activated with its own
										// mesh hidden, so the child can show while the parent's
										// geometry stays out of view. The loop stops after that
										// first active part.
										foreach(WeaponParts parts in currentActiveParts)
										{
											if(parts.gameObject.activeSelf)
											{
												if(parts.transform.parent != null && parts.transform.parent.gameObject.GetComponent<WeaponParts>() != null)
												{
													parts.transform.parent.gameObject.SetActive(true);
													parts.transform.parent.gameObject.renderer.enabled = false;
												}

												break;
											}
										}
									}
									
									// Same grid hookup as the weapon branch: the picture and
									// labels are set, and clicks route to OnClickItem.
									GameObject item = _gridItem.addItem();
									
									item.GetComponent<LobbyEquipItem>().target  = weapon;
									item.GetComponent<LobbyEquipItem>().itemUID = iter.Key;

									item.GetComponent<UIButtonMessage>().target = this.gameObject;
									item.GetComponent<UIButtonMessage>().functionName = "OnClickItem";
								}
                            }
                        }
                    }

					break;
				}
			}
		}
	}
}
