/*
 * Drives the in-game HUD for a multiplayer match of up to four room users. Start binds each entry
 * of PhotonProtocol's roomUserInfo to a slot 0..3, storing its key in _roomUserID_dev, its name in
 * userName and its job sprites in userJobs; later handlers use these maps to find the slot for a
 * Photon ID or a nickname. Network callbacks mark deaths, revivals and incoming item attacks. Each
 * incoming attack queues a timed entry on its slot, which Update counts down and draws as up to
 * three icons. The remaining methods toggle the pause and option panels, aim mode and sound
 * settings, send item attacks at a chosen player, and reconnect after a disconnect.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameScene : MonoBehaviour {
	public GameObject _gameOptionUI;
	public GameObject _multiGameOptionUI;
    public UILabel _MultiSkillName;
    public UILabel _MultiSkillInfo;
	
	public GameObject _attackModeSpr;

	public GameObject Btn_BGM;
	public GameObject Btn_SFX;
	public UISprite[] _gameItemList_dev = new UISprite[4];
	public GameObject[] _roomUser_dev = new GameObject[4];
	public GameObject[] _roomUserMini_dev = new GameObject[4];
	public GameObject[] _roomUserState_dev = new GameObject[4];
	public UISprite[] _roomUserSkillButtonPic = new UISprite[4];
	public UISprite[] _roomUserPic = new UISprite[4];
	public UILabel[] _roomUserName_dev = new UILabel[4];
	/// <summary>
	/// Photon key of the room user in each HUD slot; Start sets -1 to mark an empty slot.
	/// </summary>
	int[] _roomUserID_dev = new int[4];

	public UISprite[] _roomUserSkill1_dev = new UISprite[3];
	public UISprite[] _roomUserSkill2_dev = new UISprite[3];
	public UISprite[] _roomUserSkill3_dev = new UISprite[3];
	public UISprite[] _roomUserSkill4_dev = new UISprite[3];

	public UISprite[] _roomUserJob1_dev = new UISprite[4];
	public UISprite[] _roomUserJob2_dev = new UISprite[4];
	public UISprite[] _roomUserJob3_dev = new UISprite[4];
	public UISprite[] _roomUserJob4_dev = new UISprite[4];

    /// <summary>
    /// These values are row keys into GameTextTable for the name and description of the
    /// multi-attack item shown in item slot 0.
    /// </summary>
    public enum MULTISKILL_INFO
    {
        ZOMBIEDOG_NAME_ = 3901,
        BLIND_NAME_ = 3902,
        STRUN_NAME_ = 3903,
        NOSKILL_NAME_ = 3904,

        ZOMBIEDOG_INFO_ = 3905,
        BLIND_INFO_ = 3906,
        STRUN_INFO_ = 3907,
        NOSKILL_INFO = 3908,
    }

	/// <summary>
	/// One incoming attack shown on a user's slot: _type is the item type appended to the icon
	/// sprite name, and _coolTime is the seconds left before the entry is dropped.
	/// </summary>
	struct sItemInfo {
		public float _coolTime;
		public int _type;
	}

	/// <summary>
	/// Active incoming attacks for HUD slots 0..3, added by OnRecvItemAttack and aged by Update.
	/// </summary>
	List<sItemInfo> user1Item = new List<sItemInfo>();
	List<sItemInfo> user2Item = new List<sItemInfo>();
	List<sItemInfo> user3Item = new List<sItemInfo>();
	List<sItemInfo> user4Item = new List<sItemInfo>();

	/// <summary>
	/// Maps a Photon key to that user's four job sprites, which OnRecvCharDead and
	/// OnRecvCharRevival hide and show.
	/// </summary>
	Dictionary<int, UISprite[]> userJobs = new Dictionary<int, UISprite[]>();

	/// <summary>
	/// Maps a HUD slot to a player name, so that nickname-based events and player clicks can be
	/// matched to a slot.
	/// </summary>
	Dictionary<int, string> userName = new Dictionary<int, string>();
	// Use this for initialization
	void Start () {
		if (_gameOptionUI) {
			_gameOptionUI.SetActive(false);
		}
		if (_multiGameOptionUI) {
			_multiGameOptionUI.SetActive(false);
		}
		
		OnRefreshItemList();
		// Every slot starts empty with its state marker hidden; the loop below then overwrites the
		// slots that have a room user.
		for (int i=0; i<4; i++) {
			_roomUserID_dev[i] = -1;
			_roomUserState_dev[i].transform.FindChild("state").gameObject.SetActive(false);
		}

		for (int i=0; i<4; i++) {
			_roomUserMini_dev[i].SetActive(false);
			_roomUserState_dev[i].SetActive(false);
			_roomUserJob1_dev[i].gameObject.SetActive(false);
			_roomUserJob2_dev[i].gameObject.SetActive(false);
			_roomUserJob3_dev[i].gameObject.SetActive(false);
			_roomUserJob4_dev[i].gameObject.SetActive(false);
		}
		int iTemp = 0;
		// Slots are assigned in the dictionary's enumeration order, so the room must hold at most
		// four users to fit the four-element arrays.
		foreach (KeyValuePair<int, SurvivalPlayerInfo> kv in PhotonProtocol.instance.roomUserInfo) {
			userName.Add(iTemp, kv.Value._player.name);
			// Slot 0 keeps its mini panel hidden, while slots 1..3 show theirs.
			if (iTemp == 0) {
				_roomUserMini_dev[iTemp].SetActive(false);
			} else {
				_roomUserMini_dev[iTemp].SetActive(true);
			}
			_roomUserState_dev[iTemp].SetActive(true);
			// The local player's name is tinted blue, and every other name white.
			if (kv.Value._player.isLocal) {
				_roomUserName_dev[iTemp].color = new Color(0f, 0f, 1f);
			} else {
				_roomUserName_dev[iTemp].color = new Color(1f, 1f, 1f);
			}

			// Sprite names are built from the first element of _charInfo; for example, 3 gives
			// "skill_3" and "team_s_3".
			_roomUserSkillButtonPic[iTemp].spriteName = string.Format("skill_{0}", kv.Value._charInfo[0].ToString());
			_roomUserPic[iTemp].spriteName = string.Format("team_s_{0}", kv.Value._charInfo[0].ToString());

			switch (iTemp) {
			case 0:
				SetUserJobSprite(_roomUserJob1_dev, kv);
				break;
			case 1:
				SetUserJobSprite(_roomUserJob2_dev, kv);
				break;
			case 2:
				SetUserJobSprite(_roomUserJob3_dev, kv);
				break;
			case 3:
				SetUserJobSprite(_roomUserJob4_dev, kv);
				break;
			}

			// The post-increment stores the key in the current slot and then moves on to the next
			// slot.
			_roomUserID_dev[iTemp++] = kv.Key;
		}
		confirmBGM();
		confirmEffect();
	}
	
	void Update () {
		// Iterating backwards lets RemoveAt drop an expired entry without skipping the next one.
		// sItemInfo is a struct, so the list entry is copied out, decremented and written back;
		// changing the indexer's result directly would not update the list.
		for (int i=user1Item.Count-1; i>=0; i--) {
			if (user1Item[i]._coolTime > 0f) {
				sItemInfo a = user1Item[i];
				a._coolTime -= Time.deltaTime;
				user1Item[i] = a;
				if (user1Item[i]._coolTime <= 0f) {
					user1Item.RemoveAt(i);
				}
			}
		}
		// With more than three entries the newest three are shown; for a count of 5, k runs 2..4
		// into icons 0..2. Otherwise entries fill the icons from the front and the unused icons
		// are hidden.
		if (user1Item.Count > 3) {
			int i = user1Item.Count - 3;
			int j = 0;
			for (int k = i; k<i+3; k++) {
				_roomUserSkill1_dev[j].gameObject.SetActive(true);
				_roomUserSkill1_dev[j++].spriteName = "multi_mini_atk" + user1Item[k]._type;
			}
		} else {
			for (int i=0; i<3; i++) {
				if (i < user1Item.Count) {
					_roomUserSkill1_dev[i].gameObject.SetActive(true);
					_roomUserSkill1_dev[i].spriteName = "multi_mini_atk" + user1Item[i]._type;
				} else {
					_roomUserSkill1_dev[i].gameObject.SetActive(false);
				}
			}
		}

		// Same countdown and display as above, for slot 1; the blocks for slots 2 and 3 follow the
		// same pattern.
		for (int i=user2Item.Count-1; i>=0; i--) {
			if (user2Item[i]._coolTime > 0f) {
				sItemInfo a = user2Item[i];
				a._coolTime -= Time.deltaTime;
				user2Item[i] = a;
				if (user2Item[i]._coolTime <= 0f) {
					user2Item.RemoveAt(i);
				}
			}
		}
		if (user2Item.Count > 3) {
			int i = user2Item.Count - 3;
			int j = 0;
			for (int k = i; k<i+3; k++) {
				_roomUserSkill2_dev[j].gameObject.SetActive(true);
				_roomUserSkill2_dev[j++].spriteName = "multi_mini_atk" + user2Item[k]._type;
			}
		} else {
			for (int i=0; i<3; i++) {
				if (i < user2Item.Count) {
					_roomUserSkill2_dev[i].gameObject.SetActive(true);
					_roomUserSkill2_dev[i].spriteName = "multi_mini_atk" + user2Item[i]._type;
				} else {
					_roomUserSkill2_dev[i].gameObject.SetActive(false);
				}
			}
		}

		for (int i=user3Item.Count-1; i>=0; i--) {
			if (user3Item[i]._coolTime > 0f) {
				sItemInfo a = user3Item[i];
				a._coolTime -= Time.deltaTime;
				user3Item[i] = a;
				if (user3Item[i]._coolTime <= 0f) {
					user3Item.RemoveAt(i);
				}
			}
		}
		if (user3Item.Count > 3) {
			int i = user3Item.Count - 3;
			int j = 0;
			for (int k = i; k<i+3; k++) {
				_roomUserSkill3_dev[j].gameObject.SetActive(true);
				_roomUserSkill3_dev[j++].spriteName = "multi_mini_atk" + user3Item[k]._type;
			}
		} else {
			for (int i=0; i<3; i++) {
				if (i < user3Item.Count) {
					_roomUserSkill3_dev[i].gameObject.SetActive(true);
					_roomUserSkill3_dev[i].spriteName = "multi_mini_atk" + user3Item[i]._type;
				} else {
					_roomUserSkill3_dev[i].gameObject.SetActive(false);
				}
			}
		}

		for (int i=user4Item.Count-1; i>=0; i--) {
			if (user4Item[i]._coolTime > 0f) {
				sItemInfo a = user4Item[i];
				a._coolTime -= Time.deltaTime;
				user4Item[i] = a;
				if (user4Item[i]._coolTime <= 0f) {
					user4Item.RemoveAt(i);
				}
			}
		}
		if (user4Item.Count > 3) {
			int i = user4Item.Count - 3;
			int j = 0;
			for (int k = i; k<i+3; k++) {
				_roomUserSkill4_dev[j].gameObject.SetActive(true);
				_roomUserSkill4_dev[j++].spriteName = "multi_mini_atk" + user4Item[k]._type;
			}
		} else {
			for (int i=0; i<3; i++) {
				if (i < user4Item.Count) {
					_roomUserSkill4_dev[i].gameObject.SetActive(true);
					_roomUserSkill4_dev[i].spriteName = "multi_mini_atk" + user4Item[i]._type;
				} else {
					_roomUserSkill4_dev[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Finds the slot by nickname and switches its state panel to the dead view, hiding the live
	/// state, alive marker, picture and skill button.
	/// </summary>
	void OnRecvDeadUser(string userNickname){
		foreach (var element in userName) {
			if (element.Value == userNickname){	
				_roomUserState_dev[element.Key].transform.FindChild("DeadState").gameObject.SetActive(true);
				_roomUserState_dev[element.Key].transform.FindChild("Curstate").gameObject.SetActive(false);
				_roomUserState_dev[element.Key].transform.FindChild("Isalive").gameObject.SetActive(false);
				_roomUserState_dev[element.Key].transform.FindChild("pic").gameObject.SetActive(false);
				_roomUserState_dev[element.Key].transform.FindChild("skillButton").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows the state marker with the "atk_out" sprite on the slot of the user with this nickname.
	/// </summary>
	void OnRecvMultiRoomInfo(string userNickname) {
		foreach (var element in userName) {
			if (element.Value == userNickname){	
				_roomUserState_dev[element.Key].transform.FindChild("state").gameObject.SetActive(true);
				_roomUserState_dev[element.Key].transform.FindChild("state").GetComponent<UISprite>().spriteName = "atk_out";
			}
		}
	}

	/// <summary>
	/// A timeScale of zero halts gameplay and also the deltaTime-based cooldowns in Update while
	/// the option panel is open.
	/// </summary>
	public void GamePause() {
		Time.timeScale = 0.0f;
		if (_gameOptionUI) {
			_gameOptionUI.SetActive(true);
		}
	}

	public void MultiGameOption() {
		if (_multiGameOptionUI) {
			_multiGameOptionUI.SetActive(true);
		}
	}

	public void GameCancel()
	{
		if (_multiGameOptionUI) {
			_multiGameOptionUI.SetActive(false);
		}
	}

	/// <summary>
	/// Resumes play by setting timeScale to 1.3, which also undoes the zero set by GamePause.
	/// </summary>
	public void GameContinue() {
		Time.timeScale = 1.3f;
		if (_gameOptionUI) {
			_gameOptionUI.SetActive(false);
		}
	}

	/// <summary>
	/// Clears the back-to-lobby flag before loading "_lobby" through the loading scene.
	/// </summary>
	public void GameExit_Disconnect() {
		Zombie.instance._BackLobby = false;
		LoadingScene.instance.nextScene = "_lobby";
		LoadingScene.instance.run(false);
	}

	public void ReStart () {
	}

	/// <summary>
	/// Auto mode is set to the inverse of the checkbox. A floating text appears 1.8 units above the
	/// player, from text row 50001 when unchecked and row 50000 when checked; nothing is shown when
	/// there is no player controller.
	/// </summary>
	public void OnClickModeChangeDefence (bool bChecked) {
    	Zombie.instance.SetAutoMode(!bChecked);
		if (MainLogic.instance.GetPlayerController()) {
			Vector3 posBase = MainLogic.instance.GetPlayerController().transform.position;
			posBase.y += 1.8f;
			if (!bChecked) {
				MainLogic.instance.AddHitNum(posBase, CSVLoader<GameTextTable>.instance.GetData()[50001].desc);
			} else {
				MainLogic.instance.AddHitNum(posBase, CSVLoader<GameTextTable>.instance.GetData()[50000].desc);			
			}
		}
	}
	
	/// <summary>
	/// Toggles auto aim and writes the new mode into the Log label under the mode sprite.
	/// </summary>
	public void OnClickModeChange () {
    	Zombie.instance.SetAutoMode(!Zombie.instance.GetAutoMode());
    	if (Zombie.instance.GetAutoMode()) {
			_attackModeSpr.transform.FindChild("Log").GetComponent<UILabel>().text = "AUTO AIM";
    	} else {
			_attackModeSpr.transform.FindChild("Log").GetComponent<UILabel>().text = "MANUAL AIM";
    	}
	}
	
	public void GameQuit () {
		Application.Quit();
	}

	/// <summary>
	/// Item slot 0 holds the big multi-attack item, and its name and description labels follow
	/// whether that item is present. The item's code picks the text rows; for example, code 9 shows
	/// the STRUN_NAME_ and STRUN_INFO_ texts with the sprite "multi_b_atk9". Slots 1..3 use the
	/// "multi_s_atk" prefix, and any slot whose value is 0 or less is hidden.
	/// </summary>
	void OnRefreshItemList(){
        if (MainLogic.instance.getItems()[0] > 0)
        {
            _MultiSkillName.gameObject.SetActive(true);
            _MultiSkillInfo.gameObject.SetActive(true);
        }
        else
        {
            _MultiSkillName.gameObject.SetActive(false);
            _MultiSkillInfo.gameObject.SetActive(false);
        }
		for (int i=0; i<4; i++) {
			if (MainLogic.instance.getItems()[i] > 0) {
				_gameItemList_dev[i].gameObject.SetActive(true);
                _MultiSkillName.gameObject.SetActive(true);
                _MultiSkillInfo.gameObject.SetActive(true);
				if (i == 0) {
                    switch (MainLogic.instance.getItems()[i])
                    {
                        case 8:
                            _MultiSkillName.text = "[fcff00]" + CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.BLIND_NAME_].desc;
                            _MultiSkillInfo.text = CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.BLIND_INFO_].desc;
                            break;
                        case 9:
                            _MultiSkillName.text = "[fcff00]" + CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.STRUN_NAME_].desc;
                            _MultiSkillInfo.text = CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.STRUN_INFO_].desc;
                            break;
                        case 10:
                            _MultiSkillName.text = "[fcff00]" + CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.NOSKILL_NAME_].desc;
                            _MultiSkillInfo.text = CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.NOSKILL_INFO].desc;
                            break;
                        case 11:
                            _MultiSkillName.text = "[fcff00]" + CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.ZOMBIEDOG_NAME_].desc;
                            _MultiSkillInfo.text = CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.ZOMBIEDOG_INFO_].desc;
                            break;
                    }
				    _gameItemList_dev[i].spriteName = "multi_b_atk" + MainLogic.instance.getItems()[i];
				} else {
				    _gameItemList_dev[i].spriteName = "multi_s_atk" + MainLogic.instance.getItems()[i];
				}
			} else {
				_gameItemList_dev[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Parameters arrive as boxed ints in a fixed order: item type, an item number, a Photon user
	/// ID, an effect ID and two floating IDs. Only the four zombie item types get a 5-second
	/// cooldown and trigger their matching attack effect; every other type is ignored.
	/// </summary>
	void OnRecvItemAttack(params object[] parameters) {
		int itemType = (int)parameters[0];
		int zombieItemNum32 = (int)parameters[1];
		int i32Uid = (int)parameters[2];
		int effectID = (int)parameters[3];
		int floatingID = (int)parameters[4];
		int floatingID1 = (int)parameters[5];

		float coolTime = 0f;
		switch ((ItemController.E_ITEM_TYPE)itemType) {
		case ItemController.E_ITEM_TYPE.E_ITEM_Z_BLOCK_SEE:
			coolTime = 5f;
			MainLogic.instance.AttackUI(MainLogic.ATK_TYPE.ATK_BLINDEYES);
			break;
		case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_MOVE:
			coolTime = 5f;
			MainLogic.instance.AttackUI(MainLogic.ATK_TYPE.ATK_SPEEDDOWN);
			break;
		case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_SKILL:
			coolTime = 5f;
			MainLogic.instance.AttackUI(MainLogic.ATK_TYPE.ATK_NOSKILL);
			break;
		case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_ZOMBIE:
			coolTime = 5f;
			MainLogic.instance.AttackUI(MainLogic.ATK_TYPE.ATK_ZOMBIEDOGS);
			break;
		}
		// The entry goes to the slot whose Photon key equals i32Uid; an ID that matches no slot is
		// dropped.
		if (coolTime > 0f) {
			sItemInfo a = new sItemInfo();
			a._type = itemType;
			a._coolTime = coolTime;
			if(_roomUserID_dev[0] == i32Uid) {
				user1Item.Add(a);
			} else if(_roomUserID_dev[1] == i32Uid) {
				user2Item.Add(a);
			} else if(_roomUserID_dev[2] == i32Uid) {
				user3Item.Add(a);
			} else if(_roomUserID_dev[3] == i32Uid) {
				user4Item.Add(a);
			}
		}
	}

	void OnRecvRoomInfo() {
		for (int i=0; i<4; i++) {
			if (PhotonProtocol.instance.roomUserInfo.ContainsKey(_roomUserID_dev[i]) && !PhotonProtocol.instance.roomUserInfo[_roomUserID_dev[i]]._dead) {
				_roomUser_dev[i].SetActive(false);
			} else {
				_roomUser_dev[i].SetActive(false);
			}
		}		
	}

	/// <summary>
	/// OnDisconnectedFromPhoton sets the notice popup to call this method by name. When not
	/// connected, it names the Photon player with the account nickname if logged in, or the device
	/// name otherwise. It then loads the ready room and reconnects with the settings string "1.0".
	/// </summary>
	void OnConnectServer () {
		if (!PhotonNetwork.connected) {
			if (NordeRenProtocol.instance.IsLogin == true) {
				PhotonNetwork.playerName = UserDataMgr.instance.userInfo.userNickname;
			} else {
				PhotonNetwork.playerName = SystemInfo.deviceName;
			}
			Application.LoadLevel("readyroom");
			PhotonNetwork.ConnectUsingSettings("1.0");
		}	
	}
	
	/// <summary>
	/// Points the notice popup at this object's OnConnectServer and sets the popup's button text
	/// from text row 70002.
	/// </summary>
	void OnDisconnectedFromPhoton () {
		NoticePopup.instance._target = gameObject;
		NoticePopup.instance._functionName = "OnConnectServer";
		NoticePopup.instance.NoticeBtnFunction = CSVLoader<GameTextTable>.instance.GetData()[70002].desc;
	}

	/// <summary>
	/// Sends the held item from item slot 0 at the user in HUD slot 0, found by name in
	/// multiRoomUserInfo; if that user is dead or disconnected, nothing is sent. After sending, the
	/// item is removed locally and the camera plays the attack path attpath_01. OnClickPlayer2..4
	/// do the same for HUD slots 1..3.
	/// </summary>
	void OnClickPlayer1() {
		if (MainLogic.instance.getItems()[0] != 0) {
			foreach (KeyValuePair<int, MultiRoomUserInfo> kv in PhotonProtocol.instance.multiRoomUserInfo) {
				if (kv.Value._player.name == userName[0]) {
					if (kv.Value._dead || kv.Value._IsConnect == false) {
						return;
					}
				}
			}
			PhotonProtocol.instance.SendUseItem(MainLogic.instance.getItems()[0], PhotonNetwork.player.ID, _roomUserID_dev[0]);
			MainLogic.instance.DelItem(MainLogic.instance.getItems()[0]);
            GameCamera.instance.AttackLauncher("attpath_01");
		}
	}

	void OnClickPlayer2() {
		if (MainLogic.instance.getItems()[0] != 0) {
			foreach (KeyValuePair<int, MultiRoomUserInfo> kv in PhotonProtocol.instance.multiRoomUserInfo) {
				if (kv.Value._player.name == userName[1]) {
					if (kv.Value._dead || kv.Value._IsConnect == false) {
						return;
					}
				}
			}
			PhotonProtocol.instance.SendUseItem(MainLogic.instance.getItems()[0], PhotonNetwork.player.ID, _roomUserID_dev[1]);
			MainLogic.instance.DelItem(MainLogic.instance.getItems()[0]);
            GameCamera.instance.AttackLauncher("attpath_02");
		}
	}

	void OnClickPlayer3() {
		if (MainLogic.instance.getItems()[0] != 0) {
			foreach (KeyValuePair<int, MultiRoomUserInfo> kv in PhotonProtocol.instance.multiRoomUserInfo) {
				if (kv.Value._player.name == userName[2]) {
					if (kv.Value._dead || kv.Value._IsConnect == false) {
						return;
					}
				}
			}
			PhotonProtocol.instance.SendUseItem(MainLogic.instance.getItems()[0], PhotonNetwork.player.ID, _roomUserID_dev[2]);
			MainLogic.instance.DelItem(MainLogic.instance.getItems()[0]);
            GameCamera.instance.AttackLauncher("attpath_03");
		}
	}

	void OnClickPlayer4() {
		if (MainLogic.instance.getItems()[0] != 0) {
			foreach (KeyValuePair<int, MultiRoomUserInfo> kv in PhotonProtocol.instance.multiRoomUserInfo) {
				if (kv.Value._player.name == userName[3]) {
					if (kv.Value._dead || kv.Value._IsConnect == false) {
						return;
					}
				}
			}
			PhotonProtocol.instance.SendUseItem(MainLogic.instance.getItems()[0], PhotonNetwork.player.ID, _roomUserID_dev[3]);
			MainLogic.instance.DelItem(MainLogic.instance.getItems()[0]);
            GameCamera.instance.AttackLauncher("attpath_04");
		}
	}

	/// <summary>
	/// Shows all four job sprites of this slot and registers the array under the user's Photon key;
	/// Add throws if that key is already registered.
	/// </summary>
	void SetUserJobSprite(UISprite[] temp_Sprites, KeyValuePair<int, SurvivalPlayerInfo> temp_kv ) {
		for (int i=0; i<4; i++) {
			temp_Sprites[i].gameObject.SetActive(true);
		}
		userJobs.Add(temp_kv.Key, temp_Sprites);
	}

	/// <summary>
	/// Hides the first job sprite that is still visible, while OnRecvCharRevival shows again the
	/// last hidden one by scanning from the end. Starting with all four visible, two deaths hide
	/// sprites 0 and 1, and a revival then restores 1, so the visible icons always form a
	/// contiguous tail.
	/// </summary>
	void OnRecvCharDead(params object[] param) {
		int i32Uid = (int)param[0];
		int i32Num = (int)param[1];
		if (PhotonProtocol.instance.roomUserInfo.ContainsKey(i32Uid)) {
			for (int i=0; i<4; i++) {
				if (userJobs[i32Uid][i].gameObject.activeSelf) {
					userJobs[i32Uid][i].gameObject.SetActive(false);
					break;
				}
			}
		}
	}	
	
	void OnRecvCharRevival(params object[] param) {
		int i32Uid = (int)param[0];
		int i32Num = (int)param[1];
		if (PhotonProtocol.instance.roomUserInfo.ContainsKey(i32Uid)) {
			for (int i=3; i>=0; --i) {
				if (!userJobs[i32Uid][i].gameObject.activeSelf) {
					userJobs[i32Uid][i].gameObject.SetActive(true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Toggles BGM through FMOD_Manager, then refreshes the button label from GameOption.
	/// </summary>
	public void OnBGM () {
		FMOD_Manager.instance.OnBGMSound();
		confirmBGM();
	}
	
	private void confirmBGM () {
		if (GameOption.instance.bBGMSound) {
			Btn_BGM.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "ON";
		} else {
			Btn_BGM.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "OFF";
		}
	}
	
	/// <summary>
	/// Same as OnBGM, but for sound effects through SoundMGR.
	/// </summary>
	public void OnEffect () {
		SoundMGR.instance.OnEffectSound();
		confirmEffect();
	}
	
	private void confirmEffect () {
		if (GameOption.instance.bEffectSound) {
			Btn_SFX.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "ON";
		} else {
			Btn_SFX.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "OFF";
		}
	}
}
