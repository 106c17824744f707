/*
 * Drives the PVP room screen over Photon: four player slots show each member's squad, name and
 * host or ready state, and the host picks among missions whose type is 7. Awake gathers the
 * inspector widgets into _playerInfo, OnEnable builds the mission list and rewires the back
 * button, and OnRecvRoomInfo redraws every slot from PhotonProtocol.roomUserInfo and decides what
 * the start button sends. Mission changes go into the Zombie singleton, are sent through
 * PhotonProtocol, and are shown by ChangeMission.
 */
using UnityEngine;
using System.Collections.Generic;


public class LobbyPVPRoom : MonoBehaviour
{
	// Back
	public GameObject   _backBtn;

	public UISprite		_missionMap;
	public UILabel		_missionName;
	/// <summary>
	/// Position of the shown mission within _missionList, not a mission id.
	/// </summary>
	private	int			_curMissionIndex;
	public UILabel		_startLabel;
	public GameObject	_startBtn;
	public GameObject   _preMissionBtn;
	public GameObject   _nextMissionBtn;

	/// <summary>
	/// Ids of type 7 missions in MissionTable's enumeration order, rebuilt on each enable.
	/// </summary>
	private List<int>	_missionList = new List<int>();

	// MasterSquad
	public UISprite		[]_squadSpr1 = new UISprite[4];
	public UISprite		[]_squadSpr2 = new UISprite[4];
	public UISprite		[]_squadSpr3 = new UISprite[4];
	public UISprite		[]_squadSpr4 = new UISprite[4];

	// PlayerInfo
	public UISprite		[]_playerBack			= new UISprite[4];
	public UIImageButton[]_playerBtn			= new UIImageButton[4];
	public UILabel		[]_playerBtnLabel		= new UILabel[4];
	public UILabel		[]_playerStateLabel		= new UILabel[4];
	public GameObject	[]_player				= new GameObject[4];
	public UILabel		[]_playerName			= new UILabel[4];
	public UITexture	[]_playerPic			= new UITexture[4];

	/// <summary>
	/// An array of structs, so _playerInfo[i].field assignments write into the element itself;
	/// changing a copied element would leave the slot as it was.
	/// </summary>
	private sPlayerInfo [] _playerInfo			= new sPlayerInfo[4];

	public struct sPlayerInfo
	{
		public GameObject	_group;
		public UISprite		[]_squadSpr;
		public UISprite		_backSpr;
		public UILabel		_name;
		public UILabel		_state;
		public UILabel		_btnLabel;
		public UIImageButton	_button;
		public UITexture	_picture;
		public string		_picPath;

		// PVP
		public bool			_IsConnct;
		public bool			_IsRoomMaster;
		public bool			_IsReady;
		public bool			_IsLocal;
	}

	/// <summary>
	/// Every inspector array needs four entries. Inside the loop i is a squad position, so one pass
	/// fills column i for all four players: i = 2 sets _squadSpr[2] of players 0 to 3 from
	/// _squadSpr1[2] through _squadSpr4[2].
	/// </summary>
	void Awake()
	{
		_playerInfo[0]._squadSpr = new UISprite[4];
		_playerInfo[1]._squadSpr = new UISprite[4];
		_playerInfo[2]._squadSpr = new UISprite[4];
		_playerInfo[3]._squadSpr = new UISprite[4];

		for (int i = 0; i < 4; ++i)
		{
			_playerInfo[i]._IsConnct			= false;
			_playerInfo[i]._IsRoomMaster		= false;
			_playerInfo[i]._IsReady				= false;
			_playerInfo[i]._IsLocal				= false;

			_playerInfo[i]._backSpr				= _playerBack[i];
			_playerInfo[i]._picture				= _playerPic[i];
			_playerInfo[i]._picture.mainTexture	= new Texture2D(64, 64, TextureFormat.RGB24, true, true);
			_playerInfo[i]._picPath				= string.Empty;
			_playerInfo[i]._name				= _playerName[i];
			_playerInfo[i]._state				= _playerStateLabel[i];
			_playerInfo[i]._btnLabel			= _playerBtnLabel[i];
			_playerInfo[i]._button				= _playerBtn[i];
			_playerInfo[i]._group				= _player[i];

			_playerInfo[0]._squadSpr[i] 		= _squadSpr1[i];
			_playerInfo[1]._squadSpr[i] 		= _squadSpr2[i];
			_playerInfo[2]._squadSpr[i] 		= _squadSpr3[i];
			_playerInfo[3]._squadSpr[i] 		= _squadSpr4[i];
		}

	}

	/// <summary>
	/// When already connected the room is drawn at once instead of waiting for OnRecvRoomInfo.
	/// </summary>
	void Start()
	{
        if (PhotonNetwork.connected)
        {
            OnRecvRoomInfo();
        }
	}

	/// <summary>
	/// Checked every frame, so the mission arrows follow a change of master client without a
	/// separate callback.
	/// </summary>
	void Update()
	{
		if (PhotonNetwork.connected && PhotonNetwork.player.isMasterClient)
		{
			_preMissionBtn.SetActive(true);
			_nextMissionBtn.SetActive(true);
		}
		else
		{
			_preMissionBtn.SetActive(false);
			_nextMissionBtn.SetActive(false);
		}
	}

	void OnClickGoLobby()
	{
		PhotonNetwork.LeaveRoom();
	}


	void OnConnectServer()
	{
		if (!PhotonNetwork.connected)
		{
			if(MonoSingleton<NordeRenProtocol>.instance.IsLogin)
			{
				PhotonNetwork.playerName = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;
			}
			else
			{
				PhotonNetwork.playerName = SystemInfo.deviceName;
			}
			
			PhotonNetwork.ConnectUsingSettings("1.0");
		}
	}
		
	void OnDisconnectedFromPhoton()
	{
		NoticeUI.instance.msgSelectBtn = CSVLoader<GameTextTable>.instance.GetData()[70002].desc;
		NoticeUI.instance._target = gameObject;
		NoticeUI.instance._functionName = "OnConnectServer";
	}


	/// <summary>
	/// Example: a mission with mapID 3 shows sprite "mission_3" and the desc of the text whose id
	/// is MapTable[3].nameID.
	/// </summary>
	void ChangeMission()
	{
		int	mIndex = MonoSingleton<Zombie>.instance.GetMission();
		_missionMap.spriteName = "mission_" + CSVLoader<MissionTable>.instance.GetData()[mIndex].mapID.ToString();
		_missionName.text      = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[mIndex].mapID].nameID].desc;
	}

	/// <summary>
	/// Applies a given mission through the same Zombie and ChangeMission path as the arrows,
	/// without sending it on.
	/// </summary>
	void OnRecvMissionInfo(int mission)
	{
		MonoSingleton<Zombie>.instance.SetMission(mission);
		ChangeMission();
	}

	/// <summary>
	/// Needs a nonempty _missionList. With three missions, index 2 wraps to 0. Zombie is set before
	/// ChangeMission because ChangeMission reads the mission back through GetMission.
	/// </summary>
	void OnClickNextMission()
	{
		_curMissionIndex++;
		if (_curMissionIndex >= _missionList.Count)
			_curMissionIndex = 0;

		MonoSingleton<Zombie>.instance.SetMission(_missionList[_curMissionIndex]);

		PhotonProtocol.instance.SendChangeMission( _missionList[_curMissionIndex]);

		ChangeMission();
	}

	/// <summary>
	/// With three missions, index 0 wraps to 2.
	/// </summary>
	void OnClickPreMission()
	{
		_curMissionIndex--;
		if (_curMissionIndex < 0)
			_curMissionIndex = _missionList.Count - 1;

		MonoSingleton<Zombie>.instance.SetMission(_missionList[_curMissionIndex]);

		PhotonProtocol.instance.SendChangeMission(_missionList[_curMissionIndex]);

		ChangeMission();
	}

	void OnClickStart()
	{
		
	}


	void OnDisable()
	{
		
	}


	void OnEnable()
	{
		_missionList.Clear();
		foreach (KeyValuePair<int, MissionTable.sData> mData in CSVLoader<MissionTable>.instance.GetData())
		{
			if (mData.Value.type == 7)
			{
				_missionList.Add(mData.Key);
			}
		}

		// A current mission outside type 7 is replaced by the first listed one; otherwise its
		// position is looked up, falling back to 0 if absent. An empty list sets nothing.
		if (MonoSingleton<Zombie>.instance.GetMissionType() != 7)
		{
			_curMissionIndex = 0;
			if (_missionList.Count > 0)
				MonoSingleton<Zombie>.instance.SetMission(_missionList[_curMissionIndex]);
		}
		else
		{
			_curMissionIndex = 0;
			for (int i = 0; i < _missionList.Count; ++i)
			{
				if (_missionList[i] == MonoSingleton<Zombie>.instance.GetMission())
				{
					_curMissionIndex = i;
					break;
				}
			}
		}
		
		ChangeMission();

		// Rewired on each enable so a back click sends OnClickGoLobby to this object.
		_backBtn.SetActive(true);
		_backBtn.GetComponent<UIButtonMessage>().functionName = "OnClickGoLobby";
		_backBtn.GetComponent<UIButtonMessage>().target = gameObject;
	}

	void OnClickGameStart()
	{
		PhotonProtocol.instance.SendGameStart();
	}

	void OnClickReady()
	{
		PhotonProtocol.instance.SendGameReady(true);
	}

	void OnClickNoReady()
	{
		PhotonProtocol.instance.SendGameReady(false);
	}

	/// <summary>
	/// Slots fill in roomUserInfo's enumeration order, so it must hold at most four entries. ready
	/// ends true only when every non-master member is ready; the master's own flag is ignored, and
	/// an empty room leaves it true.
	/// </summary>
	void OnRecvRoomInfo()
	{
		bool ready = true;

		int i = 0;
		foreach (KeyValuePair<int, SurvivalPlayerInfo> pInfo in PhotonProtocol.instance.roomUserInfo)
		{
			if(pInfo.Value._player.isMasterClient == false)
			{
				if(pInfo.Value._ready == false)
					ready = false;
			}

			_playerInfo[i]._IsConnct		= true;
			_playerInfo[i]._group.SetActive(true);
			_playerInfo[i]._IsLocal			= pInfo.Value._player.isLocal;
			_playerInfo[i]._IsRoomMaster	= pInfo.Value._player.isMasterClient;
			_playerInfo[i]._IsReady			= pInfo.Value._ready;
			_playerInfo[i]._name.text		= pInfo.Value._player.name;

			_playerInfo[i]._squadSpr[0].spriteName = "char_" + pInfo.Value._charInfo[0].ToString(); 
			_playerInfo[i]._squadSpr[1].spriteName = "char_" + pInfo.Value._charInfo[1].ToString(); 
			_playerInfo[i]._squadSpr[2].spriteName = "char_" + pInfo.Value._charInfo[2].ToString(); 
			_playerInfo[i]._squadSpr[3].spriteName = "char_" + pInfo.Value._charInfo[3].ToString(); 

			if (_playerInfo[i]._IsRoomMaster)
			{
				// Master
				_playerInfo[i]._backSpr.spriteName			= "player_host";
				_playerInfo[i]._state.text					= "WAITING";
				_playerInfo[i]._btnLabel.text				= "HOST";

				// Only the local player's slot sets the start button's label and action.
				if (_playerInfo[i]._IsLocal)
				{
					_startLabel.text = "START";
					_startBtn.GetComponent<UIButtonMessage>().functionName = "OnClickGameStart";
				}
			}
			else
			{
				// Not Master
				_playerInfo[i]._btnLabel.text		= "GUEST";

				if (_playerInfo[i]._IsReady)
				{
					// Ready
					_playerInfo[i]._backSpr.spriteName	= "player_ready";
					_playerInfo[i]._state.text			= "READY!";
					if (_playerInfo[i]._IsLocal)
					{
						_startLabel.text = "CANCEL";
						_startBtn.GetComponent<UIButtonMessage>().functionName = "OnClickNoReady";
					}
				}
				else
				{
					// Standby
					_playerInfo[i]._backSpr.spriteName	= "player_stanby";
					_playerInfo[i]._state.text			= "WAITING";
					if (_playerInfo[i]._IsLocal)
					{
						_startLabel.text = "READY";
						_startBtn.GetComponent<UIButtonMessage>().functionName = "OnClickReady";
					}
				}
			}

			++i;
		}

		for (int j = i; j < 4; ++j)
		{
			_playerInfo[j]._IsConnct		= false;
			_playerInfo[j]._group.SetActive(false);
		}

		// Runs after the loop and overrides it for the host: with one ready and one waiting guest,
		// ready is false, so the button's UIButtonMessage is disabled and reads WAITING.
		if (PhotonNetwork.player.isMasterClient)
		{
			for (int j=0; j<4; ++j)
				_playerInfo[j]._button.gameObject.SetActive(true);

			if (ready)
			{
				_startBtn.GetComponent<UIButtonMessage>().enabled	= true;
				_startLabel.text		= "START";
			}
			else
			{
				_startBtn.GetComponent<UIButtonMessage>().enabled	= false;
				_startLabel.text		= "WAITING";
			}
		}
		else
		{
			// Guests always keep a live start button and see the per-slot button only on the
			// host's slot.
			_startBtn.GetComponent<UIButtonMessage>().enabled = true;

			for (int j = 0; j < 4; ++j)
			{
				if (_playerInfo[j]._IsRoomMaster)
				{
					_playerInfo[j]._button.gameObject.SetActive(true);
				}
				else
				{
					_playerInfo[j]._button.gameObject.SetActive(false);
				}
			}
		}
	}
}
