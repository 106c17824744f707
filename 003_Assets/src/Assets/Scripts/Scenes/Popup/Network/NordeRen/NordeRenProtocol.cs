/*
 * Builds request packets for the game server and queues them on the JalvalioManager instance,
 * attaching onNordeRenCallbackResult as each packet's result callback. Init must run first: it
 * caches the manager and a VGConfig that supplies host, port and game id. StartGameServer then
 * writes those into the global JalvalioConfig and records the market type that SendGameInfo sends.
 * Each query or update method creates a packet and stamps it with the auth ID from UserDataMgr. It
 * sets category/value or item codes, usually sets a tag string naming a receive handler, and calls
 * addRequest. Most methods silently return while the manager is missing or userAuthID is empty;
 * the delete methods instead check and update UserDataMgr's local dictionaries themselves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Run;
using Jalvalio.Packet;

using LitJson;


public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol>
{
	/// <summary>
	/// Created in Init; supplies ip, port and gameid to StartGameServer, SendGameInfo and
	/// SendLogin.
	/// </summary>
	VGConfig				_VGConfig		= null;
	/// <summary>
	/// Receives every queued packet. It stays null until Init runs, and the null checks in most
	/// Send methods turn calls made before that into no-ops; the SendDel methods have no such
	/// check.
	/// </summary>
	JalvalioManager				_norderenMgr		= null;

	/// <summary>
	/// Market id recorded by StartGameServer and sent only by SendGameInfo; it stays 0 if
	/// StartGameServer has not run.
	/// </summary>
	int						_maketType		= 0;
	int						_lastError		= 0;

	bool					_bIsFirstLogin	= false;
	bool					_bIsLogin		= false;


	string					_mostMSG		= string.Empty;

	string					_gameServerIP	= string.Empty;
	/// <summary>
	/// Port appended to gameServerURL whenever gameServerIP is assigned.
	/// </summary>
	int						_gamePort		= 5005;
	string					_gameServerURL	= string.Empty;

	List<string>			_reqList		= new List<string>();

	public List<int>		randomboxResultItem = new List<int>();

	Dictionary<string, int>	_PVP_UserRanking = new Dictionary<string, int>();

	public bool IsFirstLogin
	{
		get { return _bIsFirstLogin; }
		set { _bIsFirstLogin = value; }
	}

	public bool IsLogin
	{
		get { return _bIsLogin; }
		set { _bIsLogin = value; }
	}
	bool					_isSendProtocol = false;

	static Dictionary<string, int> ne;

	public string gameServerIP
	{
		get { return _gameServerIP; }
		// Assigning the IP rebuilds the URL as host:port, so host "game-host" gives
		// "game-host:5005". The URL is only refreshed here.
		set { _gameServerIP = value; _gameServerURL = string.Format("{0}:{1}", _gameServerIP, _gamePort); }
	}

	public string gameServerURL
	{ 
		// Returns an empty string until gameServerIP has been assigned at least once.
		get { return  _gameServerURL; }
	}

	public override void Init()
	{
		// Keeps this singleton alive across scene loads, so the cached manager and the callback
		// target attached to pending packets stay valid after a scene change.
		DontDestroyOnLoad(gameObject);

		_VGConfig = new VGConfig();
		// If the manager instance is null here, every null-guarded Send method below does nothing.
		_norderenMgr = JalvalioManager.instance;
	}
////////////////////////////////
// 초기화
////////////////////////////////
	public void StartGameServer(int nMaketType)
	{
		if(_norderenMgr == null)
			return;

		JalvalioConfig.setDebug (false);
		JalvalioConfig.setDefaultSecretLevel (0);
		JalvalioConfig.setServerHost (_VGConfig.ip);
		// Convert.ToInt32 throws if the configured port cannot be converted; because _maketType is
		// assigned after this line, a failure leaves the market type unchanged.
		JalvalioConfig.setServerPort (System.Convert.ToInt32 (_VGConfig.port));

		_maketType = nMaketType;
	}
////////////////////////////////
////////////////////////////////

	public void SendGameInfo()
	{
		if(_norderenMgr == null)
			return;

		GameInfoPacket packet = new GameInfoPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
		packet.setAppID("com.lanvimex.zombieSquadTest");
		packet.setGameID(_VGConfig.gameid);
		// Sends the market type recorded by StartGameServer, whereas SendLogin below always sends
		// market id 1.
		packet.setMarketID(_maketType);

		_norderenMgr.addRequest (packet);
	}

	public void SendLogin( string userID )
	{
		if(_norderenMgr == null)
			return;
		
		// Login is the one request that needs no auth ID; it does not check userAuthID.
		LoginPacket packet = new LoginPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult); 
		packet.setAuthtype(1);
		packet.setLoginid(userID);
		// The same userID string is passed as both the login id and the login ps field.
		packet.setLoginps(userID);
		packet.setGameid(_VGConfig.gameid);
		packet.setGamever(1);

		packet.setMarketID(1);
		packet.setAppID("com.lanvimex.zombieSquadTest");

		_norderenMgr.addRequest (packet);

		packet.setTag("OnRecvLogin");

		// The local user ID is recorded as soon as the request is queued, before any server reply
		// arrives.
		MonoSingleton<UserDataMgr>.instance.userInfo.userID = userID;
	}

	public void SendGameTextInfo(int type )
	{
		// Passes an empty function name, so the overload below sets no tag.
		SendGameTextInfo( type, string.Empty );
	}

	public void SendGameTextInfo(int type, string functionName)
	{
		if(_norderenMgr == null)
			return;

		// Only an empty string blocks the send here; a null userAuthID is not equal to
		// string.Empty and would pass this check.
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		TextInfoPacket packet = new TextInfoPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

		// A non-zero type selects category 1 with the type as the value; type 0 selects category 0
		// and sets no value.
		if(type != 0)
		{
			packet.setCategory(1);		//1
			packet.setValue(type);		//1
		}
		else
		{
			packet.setCategory(0);		//0
		}

		if (functionName != string.Empty) {
			packet.setTag(functionName);
		}
		
		_norderenMgr.addRequest (packet);
	}

	//'유저 정보' 갱신
	public void SendUserDataInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		// ItemsInfoPacket queries pair category 1 with a value that picks the data set. In this
		// file, value 1 is tagged OnRecvUserDataInfo, 2 OnRecvSlotInfo, 3 OnRecvAhievementInfo, 4
		// OnRecvMissionInfo and 13 OnRecvAhievementRewardInfo.
		ItemsInfoPacket packet = new ItemsInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(1);
		
		packet.setTag("OnRecvUserDataInfo");
		_norderenMgr.addRequest (packet);
	}


	//'유저 정보' 갱신
	public void SendUserData(int id, int attr, int count)
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsDataPacket packet = new ItemsDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		
		// In every ItemsDataPacket here, the second addItem argument matches the value of the
		// corresponding info query: 1 user data, 2 slots, 3 achievements, 4 missions, 13 rewards.
		// The first argument is 0 for plain updates, 1 in SendUserItemAdd and 2 in
		// SendUserItemConsume.
		packet.addItem (0, 1, id, attr, count);

		packet.setTag("OnRecvUserDataInfo");
		_norderenMgr.addRequest (packet);
	}


	//'Ranking Data 불러오기'
	public void SendRankInfo(int id, int type, int startPos, int totalCount)
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		RankInfoPacket packet = new RankInfoPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		
		packet.setCategory (type);
		packet.setRankID (id);
		packet.setPos(startPos); 		// 보여줄 목록 Start
		packet.setCount(totalCount);
        
        // The rank id is attached as the tag object, next to the category set from type.
        packet.setTagObject(id);
        
		Enum e = E_NORDEREN_RANK_FUNC.OnRecvRankInfo;
        // The tag becomes the name of the E_NORDEREN_RANK_FUNC member whose number equals type,
        // replacing the initial OnRecvRankInfo. For a type with no named member, ToString yields
        // the digits, so 99 gives "99".
        e = (E_NORDEREN_RANK_FUNC)type;
        packet.setTag(e.ToString());

		_norderenMgr.addRequest (packet);
	}

	//'점수 정보' 갱신
	public void SendScore()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsDataPacket packet = new ItemsDataPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

        // Five fixed ids, 1101 through 1105, in group 1 carry the score statistics; each sends the
        // current local value as its count, with attr 0.
        packet.addItem (0, 1, 1101, 0, MonoSingleton<UserDataMgr>.instance.userGameInfo.pveScore);
		packet.addItem (0, 1, 1102, 0, MonoSingleton<UserDataMgr>.instance.userGameInfo.pveWave);
        packet.addItem (0, 1, 1103, 0, MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpScore);
        packet.addItem (0, 1, 1104, 0, MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpPlayCount);
        packet.addItem (0, 1, 1105, 0, MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpWinCount);

		packet.setTag("OnRecvScoreInfo");
		_norderenMgr.addRequest (packet);
	}

	//'업적 정보' 갱신
	public void SendUserAchievementInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsInfoPacket packet = new ItemsInfoPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(3);
		
		packet.setTag("OnRecvAhievementInfo");
		_norderenMgr.addRequest (packet);

	}

	//'업적 리워드 정보' 갱신
	public void SendUserAchievementRewardInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsInfoPacket packet = new ItemsInfoPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(13);
		
		packet.setTag("OnRecvAhievementRewardInfo");
		_norderenMgr.addRequest (packet);
		
	}


	//'업적 정보' 갱신
	public void SendUserAchievement()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsDataPacket packet = new ItemsDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

		// Indices 9 through 62 are scanned, so playGameData and playData must each hold at least
		// 63 entries or indexing throws. Each positive pending amount is folded into the running
		// total and then zeroed, which keeps a repeated call from counting it twice. For example,
		// playData[12]=5 and playGameData[12]=3 become playData[12]=8 with nothing pending, and
		// the item sent is (0, 3, 12, 0, 8). With nothing pending, a packet with no items is still
		// queued.
		for( int i = 9; i < 63; i++)
		{
			if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[i] > 0 )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.playData[i] += MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[i];
				MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[i] = 0;

				packet.addItem(0, 3, i, 0, MonoSingleton<UserDataMgr>.instance.userGameInfo.playData[i]);
			}
		}

		packet.setTag("OnRecvAhievementInfo");
		_norderenMgr.addRequest (packet);
		
	}

	//'업적 리워드 정보' 갱신
	public void SendUserAchievementReward(int id, int receive)
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsDataPacket packet = new ItemsDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

		// Reward items use the achievement id offset by 10000, so id 7 is sent as 10007, with the
		// receive value in the count position.
		packet.addItem(0, 13, id + 10000, 0, receive);

		packet.setTag("OnRecvAhievementRewardInfo");
		_norderenMgr.addRequest (packet);
		
	}

	//'Slot 정보' 갱신
	public void SendUserSlotInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsInfoPacket packet = new ItemsInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(2);
		
		packet.setTag("OnRecvSlotInfo");
		_norderenMgr.addRequest (packet);
	}

	//'Slot 정보' 갱신
	public void SendUserSlot(int slotNum, int charID)
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsDataPacket packet = new ItemsDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		
		// The slot's item id is slotNum + 5, so slot 0 is sent as 5. The character id goes in the
		// attr position and the count is 0.
		packet.addItem (0, 2, slotNum + 5, charID, 0);

		packet.setTag("OnRecvSlotInfo");
		_norderenMgr.addRequest (packet);
	}

	public void SendUserItemConsume( E_NORDEREN_ITEM_USERDATA eType, int Count )
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;
		
		ItemsDataPacket packet = new ItemsDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		
		// Identical to SendUserItemAdd except for the first addItem argument: 2 here, 1 there.
		packet.addItem (2, 1, (int)eType, 0, Count);

		packet.setTag("OnRecvUserDataInfo");
		_norderenMgr.addRequest (packet);		
	}

	public void SendUserItemAdd( E_NORDEREN_ITEM_USERDATA eType, int Count )
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;
		
		ItemsDataPacket packet = new ItemsDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		
		packet.addItem (1, 1, (int)eType, 0, Count);

		packet.setTag("OnRecvUserDataInfo");
		_norderenMgr.addRequest (packet);		
	}

	//'Slot 정보' 갱신
	public void SendUserSlot(int slotNum1, int charID1, int slotNum2, int charID2 )
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsDataPacket packet = new ItemsDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		
		// Both slot changes travel in one packet, so a swap is a single request with a single
		// OnRecvSlotInfo tag.
		packet.addItem (0, 2, slotNum1 + 5, charID1, 0);
		packet.addItem (0, 2, slotNum2 + 5, charID2, 0);

		packet.setTag("OnRecvSlotInfo");
		_norderenMgr.addRequest (packet);

		Debug.Log ("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
	}




	//'미션 정보' 갱신
	public void SendUserMissionInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsInfoPacket packet = new ItemsInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(4);
		
		packet.setTag("OnRecvMissionInfo");

        _norderenMgr.addRequest(packet);
	}

	//'미션 정보' 갱신
	public void SendUserMissionClear( int eflag)
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ItemsDataPacket packet = new ItemsDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

		// The stage key comes from the Zombie singleton, not from a parameter.
		int stageNum = MonoSingleton<Zombie>.instance.GetMission();
		int clear = 0;
		if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList.ContainsKey(stageNum) == true)
		{
			clear = MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList[stageNum];
		}

		// Flags are merged with bitwise OR: a stored 0b01 with eflag 0b10 gives 0b11. For a stage
		// missing from missionList, the value sent is eflag alone.
		clear |= eflag;
		
		// The local missionList is only written back when the stage already has an entry; no new
		// entry is added here.
		if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList.ContainsKey(stageNum) == true)
		{
			MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList[stageNum] = clear;
		}

		packet.addItem (0, 4, stageNum, clear, 0);

		packet.setTag("OnRecvMissionInfo");
		_norderenMgr.addRequest (packet);
	}


	//'Energe 정보' 갱신
	public void SendUserEnergyInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		// ObjectInfoPacket queries also use category 1 plus a value. Here value 3 is tagged
		// OnRecvUserEnergy, value 1 OnRecvCharacterALL, and values 2, 4 and 5 are the item set.
		ObjectInfoPacket packet = new ObjectInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(3);
		
		packet.setTag("OnRecvUserEnergy");
		_norderenMgr.addRequest (packet);
	}

	//'캐릭터 정보' 갱신
	public void SendUserCharInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ObjectInfoPacket packet = new ObjectInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(1);
		
		packet.setTag("OnRecvCharacterALL");

        _norderenMgr.addRequest(packet);
	}

	//'파견 캐릭터 정보' 갱신 (업데이트 될때만 Tag 주려고!!)
	public void SendUserDistpachCharInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		// Sends the same category 1, value 1 query as SendUserCharInfo but sets no tag.
		ObjectInfoPacket packet = new ObjectInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(1);

        _norderenMgr.addRequest(packet);
	}

	//'무기 정보' 갱신
	public void SendUserItemInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		// Three object queries are queued in turn (values 2, 4, 5), and only the last carries the
		// OnRecvItemALL tag.
		ObjectInfoPacket packet = new ObjectInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(2);

        _norderenMgr.addRequest(packet);


		packet = new ObjectInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(4);

        _norderenMgr.addRequest(packet);


		packet = new ObjectInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(5);
		
		packet.setTag("OnRecvItemALL");
        _norderenMgr.addRequest(packet);
	}

	//'점령 지역 정보' 갱신
	public void SendUserHeartTimeInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		// Values 6 through 9 are queried by this and the next three methods, none of which sets a
		// tag.
		ObjectInfoPacket packet = new ObjectInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(6);

        _norderenMgr.addRequest(packet);
	}

	//'미션 지역 정보' 갱신
	public void SendUserMissionTimeInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ObjectInfoPacket packet = new ObjectInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(7);
		
        _norderenMgr.addRequest(packet);
	}

	//'미션 타일 정보' 갱신
	public void SendUserMissionTileInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ObjectInfoPacket packet = new ObjectInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(8);
		
        _norderenMgr.addRequest(packet);
	}

	//'파견 지역 정보' 갱신
	public void SendUserDispatchInfo()
	{
		if(_norderenMgr == null)
			return;
		
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
			return;

		ObjectInfoPacket packet = new ObjectInfoPacket();
			
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		packet.setCategory(1);
		packet.setValue(9);

        _norderenMgr.addRequest(packet);
	}


////////////////////////////////
// 삭제(Delete)
////////////////////////////////
	public void SendDelMission( int uid )
	{
		// Delete requests check the local missionInfo dictionary rather than the manager or the
		// auth ID; an unknown uid sends nothing.
		if(!MonoSingleton<UserDataMgr>.instance.missionInfo.ContainsKey (uid))
			return;
		
		ObjectDataPacket packet = new ObjectDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

		packet.addObjectDel(uid);
		
		_norderenMgr.addRequest (packet);
		// The local entry is removed right after queuing, without waiting for a server reply.
		MonoSingleton<UserDataMgr>.instance.missionInfo.Remove(uid);
	}

	public void SendDelDispatchMission( int uid )
	{
		if(!MonoSingleton<UserDataMgr>.instance.dispatchInfo.ContainsKey (uid))
			return;
		
		ObjectDataPacket packet = new ObjectDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

		packet.addObjectDel(uid);
		
		_norderenMgr.addRequest (packet);
		MonoSingleton<UserDataMgr>.instance.dispatchInfo.Remove(uid);
	}


	public void SendDelItem( int uid )
	{
		if(!MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.ContainsKey(uid))
			return;
		
		ObjectDataPacket packet = new ObjectDataPacket();
		
		packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
		
		// Deleting a weapon also deletes its attached parts in the same packet. A part uid of -1,
		// or one absent from itemInfo, is skipped.
		switch(MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[uid].GetItemType())
		{
			case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
				{
					WeaponItem wpData = (WeaponItem)(object)MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[uid];
					if(wpData._parts0UID != -1 && MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.ContainsKey(wpData._parts0UID))
					{
						packet.addObjectDel(wpData._parts0UID);
					}
					if(wpData._parts1UID != -1 && MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.ContainsKey(wpData._parts1UID))
					{
						packet.addObjectDel(wpData._parts1UID);
					}
					if(wpData._parts2UID != -1 && MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.ContainsKey(wpData._parts2UID))
					{
						packet.addObjectDel(wpData._parts2UID);
					}
					if(wpData._parts3UID != -1 && MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.ContainsKey(wpData._parts3UID))
					{
						packet.addObjectDel(wpData._parts3UID);
					}
				}
				break;
			default:
				break;
		}

		// The item's own uid is added after any parts. Only this uid is removed from itemInfo
		// locally; part entries stay in the dictionary here.
		packet.addObjectDel(uid);

		_norderenMgr.addRequest (packet);
		MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.Remove(uid);

		// After the delete is queued, the full item set is re-requested, ending with the
		// OnRecvItemALL-tagged query.
		SendUserItemInfo();
	}
////////////////////////////////
////////////////////////////////
}
