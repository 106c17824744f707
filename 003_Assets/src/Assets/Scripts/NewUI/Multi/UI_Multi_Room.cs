/*
 * Drives a multiplayer room screen that shows each room user's row, the local squad slots, the
 * selected point-shop item, and the items and boosters chosen for the next game. The room, slot,
 * user-data and mission displays are rebuilt from the UserDataMgr, PhotonProtocol and Zombie
 * singletons whenever the panel is re-enabled. The buy and use handlers edit the shared
 * currentUseItem list, and each edit that changes it is followed by refreshUseItem so the icons
 * match the list. Buttons send ready, start, mission-change and shop requests through the network
 * singletons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_Multi_Room : MonoBehaviour {

	/// <summary>
	/// Per-user row arrays. OnRecvRoomInfo fills index n for the n-th entry of roomUserInfo, so
	/// each array must be at least as long as the room's user count.
	/// </summary>
	public GameObject[]		playerList;
	public UILabel[]		playerName;
	public UILabel[]		playerLevel;
	public UILabel[]		playerAward;
	public UILabel[]		playerState;

	public UILabel	itemName;
	public UILabel	itemDesc;
	public UILabel	itemPrice;

	public UISprite[]	playerChar;
	public UISprite[]	playerClass;
	public UISprite[]	playerRoomMasterMark;
	public UISprite[]	playerStateMark;

	/// <summary>
	/// Four squad slot sprites, indexed 0 to 3, one per GetSlot index.
	/// </summary>
	public UISprite[]	squadSlot;

	public GameObject[]	itemList;

	/// <summary>
	/// Two-slot arrays for chosen items and boosters, which refreshUseItem fills from index 0. The
	/// CountList labels always show owned counts, while the Counts labels appear only beside a
	/// chosen icon.
	/// </summary>
	public UISprite[]	useItemList;
	public UILabel[]	useItemCounts;
	public UILabel[]	useItemNameList;
	public UILabel[]	useItemCountList;

	public UISprite[]	useBoosterList;
	public UILabel[]	useBoosterCounts;
	public UILabel[]	useBoosterNameList;
	public UILabel[]	useBoosterCountList;

	public GameObject		startBtn;
	public GameObject		missionBtn;


	/// <summary>
	/// Item type and point-shop index of the last selection. OnClickBuyItem buys _currentItemID and
	/// marks _currentSelectItem as used, so the select handlers must set both together.
	/// </summary>
	private ItemController.E_ITEM_TYPE _currentSelectItem = ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL;
	private	int		_currentItemID	= 0;
	/// <summary>
	/// Position in _missionList that OnChangeMap steps through.
	/// </summary>
	private int		_currentMission = 0;

	private List<int>	_missionList = new List<int>();
	/// <summary>
	/// Starts false, so the first OnEnable skips the rebuild. OnDisable sets it, so every later
	/// enable rebuilds the screen once.
	/// </summary>
	private bool		isReset		 = false;
	
	void OnEnable () {
		if(isReset == true) {

			OnRecvRoomInfo();
			OnRecvSlotInfo();
			OnRecvUserDataInfo();
			refreshUseItem();

			isReset = false;

			// Name labels come from fixed point-shop indices. Booster slot 0 reads index 30 and
			// slot 1 reads 29, matching OnSelectBooster1 and OnSelectBooster2.
			useItemNameList[0].text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[27].name;
			useItemNameList[1].text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[28].name;

			useBoosterNameList[0].text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[30].name;
			useBoosterNameList[1].text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[29].name;

			// The mission list is emptied here, so OnChangeMap returns at once until entries are
			// added. The button sprite is then set from the mission Zombie currently holds.
			_missionList.Clear();

			int missionID = MonoSingleton<Zombie>.instance.GetMission();
			OnRecvMissionInfo(missionID);
		}
	}

	void OnDisable()
	{
		isReset = true;
	}



	// Use this for initialization
	void Start () {

		// Start runs once, so the chosen items are emptied only on the first activation and
		// survive later disable and enable cycles.
		MonoSingleton<UserDataMgr>.instance.currentUseItem.Clear();
	}

	
	// Update is called once per frame
	void Update () {	}
	

	/// <summary>
	/// Sends the purchase for the current point-shop index, then marks the item as chosen without
	/// waiting for a reply. The Contains check keeps the list free of duplicates.
	/// </summary>
	void OnClickBuyItem()
	{
		MonoSingleton<NordeRenProtocol>.instance.SendPointShop(_currentItemID);

		if(false == MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(_currentSelectItem))
		{
			MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(_currentSelectItem);
			refreshUseItem();
		}
	}

	/// <summary>
	/// Toggle callback where only activation (true) updates the detail labels. The description key
	/// is the shop index plus 5000; for example, index 27 reads text row 5027.
	/// </summary>
	void OnSelectItem1(bool active)
	{
		if(active)
		{
			_currentSelectItem	= ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL;
			_currentItemID		= 27;

			itemPrice.text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].price.ToString();
			itemName.text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].name;
			itemDesc.text	= CSVLoader<GameTextTable>.instance.GetData()[_currentItemID + 5000].desc;
		}
	}

	void OnSelectItem2(bool active)
	{
		if(active)
		{
			_currentSelectItem	= ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB;
			_currentItemID		= 28;

			itemPrice.text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].price.ToString();
			itemName.text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].name;
			itemDesc.text	= CSVLoader<GameTextTable>.instance.GetData()[_currentItemID + 5000].desc;
		}
	}

	void OnSelectBooster1(bool active)
	{
		if(active)
		{
			_currentSelectItem	= ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP;
			_currentItemID		= 30;

			itemPrice.text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].price.ToString();
			itemName.text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].name;
			itemDesc.text	= CSVLoader<GameTextTable>.instance.GetData()[_currentItemID + 5000].desc;
		}
	}

	void OnSelectBooster2(bool active)
	{
		if(active)
		{
			_currentSelectItem	= ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP;
			_currentItemID		= 29;

			itemPrice.text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].price.ToString();
			itemName.text	= MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].name;
			itemDesc.text	= CSVLoader<GameTextTable>.instance.GetData()[_currentItemID + 5000].desc;
		}
	}

	/// <summary>
	/// Use toggle for one item type. True adds the type when absent, false removes it when present,
	/// and refreshUseItem runs only when the list actually changes. The three handlers below follow
	/// the same pattern.
	/// </summary>
	void OnUseItem1(bool active)
	{
		if(active)
		{
			if(false == MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL))
			{
				MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL);
				refreshUseItem();
			}
		}
		else
		{
			if(true == MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL))
			{
				MonoSingleton<UserDataMgr>.instance.currentUseItem.Remove(ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL);
				refreshUseItem();
			}
		}
	}

	void OnUseItem2(bool active)
	{
		if(active)
		{
			if(false == MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB))
			{
				MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB);
				refreshUseItem();
			}
		}
		else
		{
			if(true == MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB))
			{
				MonoSingleton<UserDataMgr>.instance.currentUseItem.Remove(ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB);
				refreshUseItem();
			}
		}
	}

	void OnUseBooster1(bool active)
	{
		if(active)
		{
			if(false == MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP))
			{
				MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP);
				refreshUseItem();
			}
		}
		else
		{
			if(true == MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP))
			{
				MonoSingleton<UserDataMgr>.instance.currentUseItem.Remove(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP);
				refreshUseItem();
			}
		}
	}

	void OnUseBooster2(bool active)
	{
		if(active)
		{
			if(false == MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP))
			{
				MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP);
				refreshUseItem();
			}
		}
		else
		{
			if(true == MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP))
			{
				MonoSingleton<UserDataMgr>.instance.currentUseItem.Remove(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP);
				refreshUseItem();
			}
		}
	}

	/// <summary>
	/// Hides all four icons and their count labels and rewrites the owned counts. It then walks
	/// currentUseItem in order, showing the next free slot of the matching kind. For example, the
	/// list [MONEYUP, REVIVAL, EXPUP] puts booster2 in booster slot 0, item1 in item slot 0 and
	/// booster1 in booster slot 1. Types outside the four cases are skipped.
	/// </summary>
	void refreshUseItem()
	{
		int useItemIdx	= 0;
		int useBoosterIdx = 0;

		useBoosterList[0].gameObject.SetActive(false);
		useBoosterList[1].gameObject.SetActive(false);

		useItemList[0].gameObject.SetActive(false);
		useItemList[1].gameObject.SetActive(false);

		useItemCounts[0].gameObject.SetActive(false);
		useItemCounts[1].gameObject.SetActive(false);

		useBoosterCounts[0].gameObject.SetActive(false);
		useBoosterCounts[1].gameObject.SetActive(false);

		useItemCountList[0].text	= MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt.ToString();
		useItemCountList[1].text	= MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt.ToString();

		useBoosterCountList[0].text	= MonoSingleton<UserDataMgr>.instance.userGameInfo.itemEXP_Cnt.ToString();
		useBoosterCountList[1].text	= MonoSingleton<UserDataMgr>.instance.userGameInfo.itemMONEY_Cnt.ToString();

		// Each slot index advances only after its slot is filled. With no duplicate types, each
		// kind uses at most its two slots.
		for(int i = 0; i < MonoSingleton<UserDataMgr>.instance.currentUseItem.Count; ++i)
		{
			switch(MonoSingleton<UserDataMgr>.instance.currentUseItem[i])
			{
				case ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL:
					useItemCounts[useItemIdx].gameObject.SetActive(true);
					useItemCounts[useItemIdx].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt.ToString();

					useItemList[useItemIdx].gameObject.SetActive(true);
					useItemList[useItemIdx++].spriteName = "item1";
				break;
				case ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB:
					useItemCounts[useItemIdx].gameObject.SetActive(true);
					useItemCounts[useItemIdx].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt.ToString();

					useItemList[useItemIdx].gameObject.SetActive(true);
					useItemList[useItemIdx++].spriteName = "item2";
				break;
				case ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP:
					useBoosterCounts[useBoosterIdx].gameObject.SetActive(true);
					useBoosterCounts[useBoosterIdx].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemEXP_Cnt.ToString();

					useBoosterList[useBoosterIdx].gameObject.SetActive(true);
					useBoosterList[useBoosterIdx++].spriteName = "booster1";
				break;

				case ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP:
					useBoosterCounts[useBoosterIdx].gameObject.SetActive(true);
					useBoosterCounts[useBoosterIdx].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemMONEY_Cnt.ToString();

					useBoosterList[useBoosterIdx].gameObject.SetActive(true);
					useBoosterList[useBoosterIdx++].spriteName	= "booster2";
				break;
			}
		}

	}

	void OnChangeMap()
	{
		if(_missionList.Count == 0)
			return;
		// Steps to the next mission and wraps around; with three entries, index 2 becomes 3 and
		// resets to 0.
		_currentMission++;

		if(_currentMission >= _missionList.Count)
			_currentMission = 0;

		// Only a mission that differs from Zombie's current one is applied locally, redrawn and
		// sent to the room.
		if(_missionList[_currentMission] != MonoSingleton<Zombie>.instance.GetMission())
		{
			MonoSingleton<Zombie>.instance.SetMission(_missionList[_currentMission]);
			OnRecvMissionInfo(_missionList[_currentMission]);

			PhotonProtocol.instance.SendChangeMission(_missionList[_currentMission]);
		}
	}

	void OnRecvMissionInfo(int mission)
	{
		// Resolves the mission to a map through the mission table, then picks the button art by
		// map type. Types 1, 2 and 3 each get their own sprite, and any other type falls back to
		// multistage_4.
		int mapID = CSVLoader<MissionTable>.instance.GetData()[mission].mapID;

		if(CSVLoader<MapTable>.instance.GetData()[mapID].mapType == 1)
		{
			missionBtn.GetComponent<UIImageButton>().normalSprite		= "multistage_1";
			missionBtn.GetComponent<UIImageButton>().pressedSprite		= "multistage_1";
			missionBtn.GetComponent<UIImageButton>().hoverSprite		= "multistage_1";
			missionBtn.GetComponent<UIImageButton>().disabledSprite		= "multistage_1";
		}
		else if(CSVLoader<MapTable>.instance.GetData()[mapID].mapType == 2)
		{
			missionBtn.GetComponent<UIImageButton>().normalSprite		= "multistage_2";
			missionBtn.GetComponent<UIImageButton>().pressedSprite		= "multistage_2";
			missionBtn.GetComponent<UIImageButton>().hoverSprite		= "multistage_2";
			missionBtn.GetComponent<UIImageButton>().disabledSprite		= "multistage_2";
		}
		else if(CSVLoader<MapTable>.instance.GetData()[mapID].mapType == 3)
		{
			missionBtn.GetComponent<UIImageButton>().normalSprite		= "multistage_3";
			missionBtn.GetComponent<UIImageButton>().pressedSprite		= "multistage_3";
			missionBtn.GetComponent<UIImageButton>().hoverSprite		= "multistage_3";
			missionBtn.GetComponent<UIImageButton>().disabledSprite		= "multistage_3";
		}
		else
		{	
			missionBtn.GetComponent<UIImageButton>().normalSprite		= "multistage_4";
			missionBtn.GetComponent<UIImageButton>().pressedSprite		= "multistage_4";
			missionBtn.GetComponent<UIImageButton>().hoverSprite		= "multistage_4";
			missionBtn.GetComponent<UIImageButton>().disabledSprite		= "multistage_4";
		}
	}

	void OnRecvSlotInfo()
	{
		// Sprite names are built as skill_ followed by the slot's character ID; for example, ID 12
		// gives skill_12.
		squadSlot[0].spriteName = "skill_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID;
		squadSlot[1].spriteName = "skill_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._charID;
		squadSlot[2].spriteName = "skill_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._charID;
		squadSlot[3].spriteName = "skill_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._charID;
	}

	/// <summary>
	/// Refreshes the owned item and booster counts from userGameInfo, then rebuilds the chosen-item
	/// icons so their count labels match.
	/// </summary>
	void OnRecvUserDataInfo()
	{
		useItemCountList[0].text	= MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt.ToString();
		useItemCountList[1].text	= MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt.ToString();

		useBoosterCountList[0].text	= MonoSingleton<UserDataMgr>.instance.userGameInfo.itemEXP_Cnt.ToString();
		useBoosterCountList[1].text	= MonoSingleton<UserDataMgr>.instance.userGameInfo.itemMONEY_Cnt.ToString();
		
		refreshUseItem();
	}

	void OnRecvRoomInfo()
	{
		// All rows are hidden first so that rows of users who left stay hidden. Only rows reached
		// by the loop below are shown again.
		foreach(GameObject go in playerList)
			go.SetActive(false);

		int index	= 0;
		bool allReady	= true;

		// A lone user can never start, so allReady begins false in that case. Otherwise, any
		// non-host user who is not ready clears it.
		if(PhotonProtocol.instance.roomUserInfo.Count == 1)
			allReady = false;

		foreach(KeyValuePair<int, SurvivalPlayerInfo> pair in PhotonProtocol.instance.roomUserInfo)
		{
			playerList[index].SetActive(true);

			playerName[index].text	= pair.Value._player.name;
			playerLevel[index].text = "Lv." + pair.Value._level;
			playerAward[index].text	= "WIN : " + pair.Value._winGame;
			// A character value of 0 or below means no lead character, so the portrait is hidden.
			if(pair.Value._charInfo[0] > 0)
			{
				playerChar[index].gameObject.SetActive(true);
				playerChar[index].spriteName  = "skill_" + pair.Value._charInfo[0].ToString();
			}
			else
			{
				playerChar[index].gameObject.SetActive(false);
			}
			// Non-host rows show Ready! and a mark only when the user is ready. The host row
			// always shows HOST with the master mark.
			if(false == pair.Value._player.isMasterClient)
			{
				if(pair.Value._ready)
				{
					playerState[index].gameObject.SetActive(true);
					playerState[index].text = "Ready!";

					playerStateMark[index].gameObject.SetActive(true);
				}
				else
				{
					allReady = false;
					playerState[index].gameObject.SetActive(false);
					playerStateMark[index].gameObject.SetActive(false);
				}
				playerRoomMasterMark[index].gameObject.SetActive(false);
			}
			else
			{
				playerRoomMasterMark[index].gameObject.SetActive(true);
				playerStateMark[index].gameObject.SetActive(false);
				playerState[index].gameObject.SetActive(true);
				playerState[index].text	= "HOST";
			}
			index++;
		}

		// The local host gets a start button only when allReady holds, and may change the mission.
		// Other users get a ready button and a disabled mission button.
		if(PhotonNetwork.player.isMasterClient)
		{
			if(allReady)
			{
				startBtn.SetActive(true);
				startBtn.GetComponent<UIImageButton>().normalSprite		= "multiplay_play_btn_nor";
				startBtn.GetComponent<UIImageButton>().pressedSprite	= "multiplay_play_btn_sel";
				startBtn.GetComponent<UIImageButton>().hoverSprite		= "multiplay_play_btn_sel";
				// UIButtonMessage sends the named method, so the same button switches between
				// start, ready and ready-cancel by changing functionName.
				startBtn.GetComponent<UIButtonMessage>().functionName	= "OnClickGameStart";
			}
			else
			{
				startBtn.SetActive(false);
			}

			missionBtn.GetComponent<UIImageButton>().isEnabled = true;
		}
		else
		{
			startBtn.SetActive(true);
			startBtn.GetComponent<UIImageButton>().normalSprite		= "multiplay_ready_btn_nor";
			startBtn.GetComponent<UIImageButton>().pressedSprite	= "multiplay_ready_btn_sel";
			startBtn.GetComponent<UIImageButton>().hoverSprite		= "multiplay_ready_btn_sel";
			
			// If the local player has no entry yet, the button offers Ready. A player who is
			// already ready gets the cancel handler instead.
			if(PhotonProtocol.instance.roomUserInfo.ContainsKey(PhotonNetwork.player.ID))
			{
				if(PhotonProtocol.instance.roomUserInfo[PhotonNetwork.player.ID]._ready)
				{
					startBtn.GetComponent<UIButtonMessage>().functionName	= "OnClickReadyCancel";
				}
				else
				{
					startBtn.GetComponent<UIButtonMessage>().functionName	= "OnClickReady";
				}
			}
			else
			{
				startBtn.GetComponent<UIButtonMessage>().functionName	= "OnClickReady";
			}

			missionBtn.GetComponent<UIImageButton>().isEnabled = false;
		}
	}

	/// <summary>
	/// Ready handlers only send the new flag. The button keeps its current handler until
	/// OnRecvRoomInfo runs again with updated room data.
	/// </summary>
	void OnClickReadyCancel()
	{
		PhotonProtocol.instance.SendGameReady(false);
	}

	void OnClickReady()
	{
		PhotonProtocol.instance.SendGameReady(true);
	}

	/// <summary>
	/// Sends the start request. Only the host's button is wired to this handler, in OnRecvRoomInfo.
	/// </summary>
	void OnClickGameStart()
	{
		PhotonProtocol.instance.SendGameStart();
	}
}
