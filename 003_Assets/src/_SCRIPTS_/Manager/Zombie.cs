/*
 * Acts as a singleton kept across scene loads that holds game-wide session state: the chosen
 * mission with its level, map and type, the play mode, squad status, rewards, selection flags and
 * the server-supplied heart, mission and charge times. Init loads the listed CSV tables, adds one
 * achievement entry per achievement row, and starts an analytics session that OnApplicationQuit
 * closes with a play-time event. Server times arrive through property setters that raise ready
 * flags; the SetHeartTime and SetMissionTime coroutines send a request, poll those flags and then
 * push the received value back through NordeRenProtocol. Static helpers write a file log,
 * broadcast a message to scripted GameObjects and spawn effects when the options allow.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Zombie : MonoSingleton<Zombie>
{

	public enum ITEM_UI_TYPE
	{
		TYPE_NONE,
		TYPE_B,
		TYPE_S,
		TYPE_BULLET,
	};

	/// <summary>
	/// Values are explicit IDs starting at 100001, so a table ID can be cast straight to this enum;
	/// NONE (-1) marks that no random mission is active.
	/// </summary>
	public enum RANDOMMISSION_TYPE
	{
		NONE = -1,

		ESCAPE = 100001,                                    //평화로운 밤
		WITHDRAW = 100002,                                  //전멸 위기
		ASSAULT_TIMER = 100003,                             //폭주
		ASSAULT = 100004,                                   //서바이벌
		SPECIALASSAULT = 100005,                            //차원전쟁
		WITHDRAW_SPECIALASSAULT = 100006,                   //확대전쟁
		WITHDRAW_SURVIVAL = 100007,                         //격전의 번화가
		WITHDRAW_SPECIALASSAULT_TIMER = 100008,             //제한된 시간
		WITHDRAW_ESCAPE = 100009,                           //포위된 쇼핑몰
		DEFENSE = 100010,                                   //혼돈의 서커스단
		SURVIVAL = 100011,                                  //균열의 계곡
	};

	public enum MISSION_LEVEL
	{
		NONE = -1,
		EASY_,
		NORMAL_,
		HARD_
	};

	public enum MISSION_RESULT
	{
		NONE,
		CLEAR,
		FAIL,
	};

	private int _curMissionID = 0;
	private int _curMissionLevel = 0;
	private int _curMissionType = 0;

	private int _leaderIndex = 0;
	private int _killCount = 0;
	private bool _autoMode = false;
	private int _clearMap = 0;

	private bool _bIsInitTable = false;
	private Dictionary<string, sPatchFileInfo> _patchList = new Dictionary<string, sPatchFileInfo>();
	public Dictionary<string, AssetBundle> assetList = new Dictionary<string, AssetBundle>();

	private Dictionary<int, string> _gameText = new Dictionary<int, string>();

	private int[] _arrRankProbability = new int[4];
	private int[] _arrGradeProbability = new int[4];

	private float _itemDropRate = 1.0f;		//아이템 드롭률
	/// <summary>
	/// Starts at the full squad size and is lowered through AlivingPlayerNum, whose setter also
	/// logs each change.
	/// </summary>
	private int _AlivingPlayerNum = ReaderDataTable.ZP_MAX_SQUAD;

	public List<RandomMissionRewardTable.sReward> randomreward = new List<RandomMissionRewardTable.sReward>();
	public List<MissionReward.sItem> rewardList = new List<MissionReward.sItem>();
	public List<int> _endUserList = new List<int>();
	public bool _updatePVPResult = false;
	public bool _BackLobby = false;
	public int _RoomUserNumber = 0;

	private int _MissionRewardID = -1;
	private int _MaxHeartCnt = 50;
	private int _NecessaryHeartCnt = 5;

	private E_PLAY_MODE _CurPlayMode;
	public MISSION_RESULT _IsMissionResult = MISSION_RESULT.NONE;

	public bool _IsPlaying = false;
	public DateTime _GameStartTime = new DateTime();


	private int _lastScore = 0;
	private int _lastMoney = 0;

	/// <summary>
	/// These four hold the mission currently in play and are set together by SetCurrentMissionInfo;
	/// NONE and -1 are the "no mission" values that ResetCurrentMissionInfo restores.
	/// </summary>
	public RANDOMMISSION_TYPE _CurMissionType = RANDOMMISSION_TYPE.NONE;
	public MISSION_LEVEL _CurMissionLevel = MISSION_LEVEL.NONE;
	public int _CurMissionMapID = -1;
	public int _CurMissionTypeID = -1;
	public int _SelectMissionMapID = -1;
	public int _SelectMissionTypeID = -1;
	/// <summary>
	/// Each of these four times is written through its property, whose setter also raises the
	/// matching _Is...Set flag below that the coroutines poll.
	/// </summary>
	private long _ServerHeartTime;
	private long _ServerMissionTime;
	private long _MissionTime;
	private long _ChargedTime;

	public bool _IsHighQuality = true;
	public float _GameStartRemainTime = 0.0f;

	private int _CurMissionObjectUID = -1;
	public int _CurMissionTileNum = -1;
	public int _AddMissionCnt = 0;
	public bool _MissionInfoSet = false;
	public bool _IsServerHeartTimeSet = false;
	public bool _IsServerMissionTimeSet = false;
	public bool _IsChargedTimeSet = false;
	public bool _IsMissionTimeset = false;
	public List<string> _PVPRank = new List<string>();

	private bool _IsItemMoney = false; // 타락한 샤먼의 부적이 들어있는지
	private bool _IsItemExp = false; // 조난자의 신호탄이 들어있는지
	public bool _IsRescan = false; // 재탐색을 했는지
	private LobbyScene.E_LOBBY_MODE _userGameMode = LobbyScene.E_LOBBY_MODE.E_LOBBY_MODE_COUNT;

	private DateTime _CurDateTime = new DateTime();
	public UI_MAPZONE_TEST.BTN_AREA _CurMissionTileBtnArea = UI_MAPZONE_TEST.BTN_AREA.NONE_;

	public GameObject _GoogleAnalytics = null;
	public GoogleAnalyticsV3 googleAnalytics;
	public bool _IsRecvServer = true;
	public bool[] _IsSquadLive = new bool[ReaderDataTable.ZP_MAX_SQUAD];	//0->Leader, 1->1Squad, 2->2Squad, 3->3Squad

	private System.Random _seed;

	public bool _IsSelectMission = false;
	public bool _IsWeaponSelect = false;
	public int _WeaponID = -1;
	public bool _IsPartsSelect = false;
	public int _PartsID = -1;
	public bool _IsTalismanSelect = false;
	public int _TalismanID = -1;

	public int _ExpCount = 1;

	/// <summary>
	/// The check is on the range 100000 to 199999, so 150000 returns true and 200000 returns false.
	/// </summary>
	public bool isAdventureMode()
	{
		// 모험모드 id 10만 부터 시작
		if ( _curMissionID >= 100000 && _curMissionID < 200000 )
			return true;

		return false;
	}
	public void ResetBoosterItem() // 아머리에서 부적 해제할 때 리셋
	{
		_IsItemExp = false;
		_IsItemMoney = false;
	}



	public Dictionary<string, sPatchFileInfo> patchList { get { return _patchList; } }
	public Dictionary<int, string> gameText { get { return _gameText; } }

	// 등급될 확률이 들어있는 배열
	public int[] arrRankProbability { get { return _arrRankProbability; } }
	/// <summary>
	/// Weighted pick over indices min..max of _arrRankProbability, which has four slots, so both
	/// bounds must lie in 0..3. With weights [10,20,30,40], min 1 and max 2, the total is 50 and
	/// Random.Range gives 0..49 (upper bound excluded); a roll of 25 passes index 1 (running sum
	/// 20) and stops at index 2 (running sum 50). If every weight in the range is zero, the roll is
	/// 0, no index matches, and 0 is returned even when min is above 0.
	/// </summary>
	public int getRandomRank(int min, int max)
	{
		int seed = 0;
		for (int i = min; i <= max; ++i)
			seed += _arrRankProbability[i];

		int random = UnityEngine.Random.Range(0, seed);

		seed = 0;
		for (int i = min; i <= max; ++i)
		{
			seed += _arrRankProbability[i];
			if( random < seed )
				return i;
		}

		return 0;
	}

	// 티어가 될 확률이 들어있는 배열
	public int[] arrGradeProbability { get { return _arrGradeProbability; } }
	/// <summary>
	/// Same weighted pick as getRandomRank, but over _arrGradeProbability; bounds must stay within
	/// 0..3 and an all-zero range returns 0.
	/// </summary>
	public int getRandomGrade(int min, int max)
	{
		int seed = 0;
		for (int i = min; i <= max; ++i)
			seed += _arrGradeProbability[i];

		int random = UnityEngine.Random.Range(0, seed);

		seed = 0;
		for (int i = min; i <= max; ++i)
		{
			seed += _arrGradeProbability[i];
			if (random < seed)
				return i;
		}

		return 0;
	}

	public float itemDropRate { get { return _itemDropRate; } set { _itemDropRate = value; } }
	public int AlivingPlayerNum
	{
		get { return _AlivingPlayerNum; }
		set { 
			_AlivingPlayerNum = value;
			Log("Alive Squad : " + value.ToString());
		}
	}

	public int MissionRewardID { get { return _MissionRewardID; } set { _MissionRewardID = value; } }

	public E_PLAY_MODE GetPlayMode()
	{
		return _CurPlayMode;
	}
	/// <summary>
	/// Only the three listed modes are stored; any other value leaves the previous mode in place,
	/// though the log line still runs and prints that previous mode.
	/// </summary>
	public void SetPlayMode(E_PLAY_MODE mode)
	{
		switch (mode)
		{
			case E_PLAY_MODE.E_PLAY_RANDOMMISSION: _CurPlayMode = E_PLAY_MODE.E_PLAY_RANDOMMISSION; break;
			case E_PLAY_MODE.E_PLAY_SURVIVAL: _CurPlayMode = E_PLAY_MODE.E_PLAY_SURVIVAL; break;
			case E_PLAY_MODE.E_PLAY_MULTIPLAY: _CurPlayMode = E_PLAY_MODE.E_PLAY_MULTIPLAY; break;
		}

		Debug.Log("PLAYMODE : " + _CurPlayMode.ToString());
	}

	public bool MODEIsSURVIVAL()
	{
		return ( _CurPlayMode == E_PLAY_MODE.E_PLAY_SURVIVAL ) ? true : false;
	}

	public bool MODEIsMULTIPLAY()
	{
		return (_CurPlayMode == E_PLAY_MODE.E_PLAY_MULTIPLAY) ? true : false;
	}

	public bool MODEIsRANDOMMISSION()
	{
		return (_CurPlayMode == E_PLAY_MODE.E_PLAY_RANDOMMISSION) ? true : false;
	}

	public int lastScore { get { return _lastScore; } set { _lastScore = value; } }
	public int lastMoney { get { return _lastMoney; } set { _lastMoney = value; } }

	public int MaxHeartCnt { get { return _MaxHeartCnt; } }
	public int NecessaryHeartCnt { get { return _NecessaryHeartCnt; } }

	/// <summary>
	/// Setting this marks the heart time as received, which is what ends the wait in the
	/// SetHeartTime coroutine.
	/// </summary>
	public long ServerHeartTime
	{
		get { return _ServerHeartTime; }
		set
		{
			_ServerHeartTime = value;
			OnRecvServerHeartTimeInfo();
		}
	}

	/// <summary>
	/// Setting this marks the mission time as received, which is what ends the wait in the
	/// SetMissionTime coroutine.
	/// </summary>
	public long ServerMissionTime
	{
		get { return _ServerMissionTime; }
		set
		{
			_ServerMissionTime = value;
			OnRecvServerMissionTimeInfo();
		}
	}

	public long MissionTime
	{
		get { return _MissionTime; }
		set
		{
			_MissionTime = value;
			OnRecvMissionTime();
		}
	}

	public long ChargedTime
	{
		get { return _ChargedTime; }
		set
		{
			_ChargedTime = value;
			OnRecvChargeTime();
		}
	}

	/// <summary>
	/// new DateTime() is DateTime.MinValue, which serves as the "not started" value here.
	/// </summary>
	public void ResetGameStartTimeInfo()
	{
		_GameStartRemainTime = 0.0f;
		_GameStartTime = new DateTime();
	}

	#region bool

	public bool IsItemMoney
	{
		get { return _IsItemMoney; }
		set { _IsItemMoney = value; }
	}
	public bool IsItemExp
	{
		get { return _IsItemExp; }
		set { _IsItemExp = value; }
	}
	public LobbyScene.E_LOBBY_MODE userGameMode
	{
		get { return _userGameMode; }
		set { _userGameMode = value; }
	}
	#endregion

	#region int
	public int CurMissionObjectUID { get { return _CurMissionObjectUID; } set { _CurMissionObjectUID = value; } }

	public void ResetMissionObjectUID()
	{
		_CurMissionObjectUID = -1;
	}

	/// <summary>
	/// Clears all three pieces of the selected tile together, unlike ResetMissionObjectUID, which
	/// clears only the object UID.
	/// </summary>
	public void ResetCurMissionTileInfo()
	{
		_CurMissionObjectUID = -1;
		_CurMissionTileNum = -1;
		_CurMissionTileBtnArea = UI_MAPZONE_TEST.BTN_AREA.NONE_;
	}

	public bool IsInitTable()
	{
		return _bIsInitTable;
	}


	public int GetClearMap()
	{
		return _clearMap;
	}

	public void SetAutoMode(bool bActive)
	{
		_autoMode = bActive;
	}

	public bool GetAutoMode()
	{
		return _autoMode;
	}

	public void SetKillCount(int nCount)
	{
		_killCount = nCount;
	}

	public int GetKillCount()
	{
		return _killCount;
	}

	public int GetLeaderIndex()
	{
		return _leaderIndex;
	}

	public void SetLeaderIndex(int nIndex)
	{
		_leaderIndex = nIndex;
	}

	public void SetMission(int nID)
	{
		_curMissionID = nID;
	}

	public int GetMission()
	{
		return _curMissionID;
	}

	public void SetMissionLevel(int nLevel)
	{
		_curMissionLevel = nLevel;
	}

	public int GetMissionLevel()
	{
		return _curMissionLevel;
	}

	public int GetMissionType()
	{
		return _curMissionType;
	}
	#endregion



	/// <summary>
	/// Debug dump, bound to the Home key in Update, that logs each loaded texture's runtime memory
	/// size and the grand total.
	/// </summary>
	private void TestTexture()
	{
		//리소스에있는 텍스쳐 모두 로드
		Texture[] texes = FindObjectsOfTypeIncludingAssets(typeof(Texture)) as Texture[];
		Log("-----------------------------------------------");
		string size = "(Big)";
		int count = 0;
		uint total = 0;
		foreach (Texture t in texes)
		{
			//런타임상의 메모리 크기 
			int kb = Profiler.GetRuntimeMemorySize(t);
			// 10 << 20 is 10,485,760, compared against the byte count from
			// Profiler.GetRuntimeMemorySize; textures above it get the "- (Big)" tag and all
			// others an empty tag.
			if (kb > 10 << 20)
			{
				size = "- (Big)";
			}
			else { size = string.Empty; }

			total += (uint)kb;
			Log("[" + count.ToString() + "] " + t.name.ToString() + " -> " + sizeToString((uint)kb) + " (" + kb.ToString() + ") " + size);
			count += 1;
		}
		Log("Sum (" + count.ToString() + ") -> " + sizeToString(total) + "(" + total.ToString() + ")");
		Log("-----------------------------------------------");
	}

	/// <summary>
	/// Divides by 1024 step by step and returns the largest unit whose count is non-zero,
	/// truncating the fraction: 5,000,000 gives 4882 KB, then 4 MB, then 0 GB, so "4MB" is
	/// returned; anything under 1024 stays in bytes.
	/// </summary>
	private string sizeToString(uint size)
	{
		if (size == 0)
			return (size.ToString() + "B");
		uint kb = (uint)(size / 1024.0);
		if (kb == 0)
			return (size.ToString() + "B");
		uint mb = (uint)(kb / 1024.0);
		if (mb == 0)
			return (kb.ToString() + "KB");
		uint gb = (uint)(mb / 1024.0);
		if (gb == 0)
			return (mb.ToString() + "MB");
		uint tb = (uint)(gb / 1024.0);
		if (tb == 0)
			return (gb.ToString() + "GB");
		return (tb.ToString() + "TB");
	}
	
	/// <summary>
	/// Keyboard shortcuts for testing: Home dumps textures, End and Numlock query heart time,
	/// PageUp adds one canned food item in debug builds only, PageDown consumes one and then
	/// resyncs the heart time, Delete only resyncs it.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Home))
		{
			TestTexture();
		}
		if(Input.GetKeyUp(KeyCode.End))
		{
			NordeRenProtocol.instance.OnSendGetServerHeartTime();
		}
		if(Input.GetKeyUp(KeyCode.Numlock))
		{
			NordeRenProtocol.instance.GetHeartTime();
		}
		if(Debug.isDebugBuild && Input.GetKeyUp(KeyCode.PageUp))
		{
			NordeRenProtocol.instance.SendUserItemAdd(E_NORDEREN_ITEM_USERDATA.E_ITEM_CANFOOD, 1);
		}
		if(Input.GetKeyUp(KeyCode.PageDown))
		{
			NordeRenProtocol.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_CANFOOD, 1);
			StartCoroutine(SetHeartTime());
		}
		if (Input.GetKeyUp(KeyCode.Delete))
		{
			StartCoroutine(SetHeartTime());
		}
	}

	/// <summary>
	/// Sends the mission time request, then checks every 0.1 seconds until the ServerMissionTime
	/// setter raises _IsServerMissionTimeSet; it has no timeout and keeps polling until a reply
	/// arrives.
	/// </summary>
	public IEnumerator SetMissionTime()
	{
		// 서버시간 요청
		MonoSingleton<NordeRenProtocol>.instance.OnSendGetServerMissionTime();

		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			// 서버시간 세팅 되었으면
			if(_IsServerMissionTimeSet)
			{
				// 서버에 저장되있는 정보를 강제로 저장
				long temp_time = _ServerMissionTime;


				MonoSingleton<NordeRenProtocol>.instance.SetMissionTime(temp_time);
				Debug.Log("-----SetMissionTime OK-----");
				// Clearing the flag makes the next call wait for a fresh reply instead of
				// finishing on this one.
				_IsServerMissionTimeSet = false;
				yield break;
			}
		}
	}

	/// <summary>
	/// Heart-time counterpart of SetMissionTime: request, poll _IsServerHeartTimeSet every 0.1
	/// seconds, then push the received ServerHeartTime back and clear the flag.
	/// </summary>
	public IEnumerator SetHeartTime()
	{
		// 서버시간 요청
		MonoSingleton<NordeRenProtocol>.instance.OnSendGetServerHeartTime();

		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			// 서버시간 세팅 되었으면
			if(_IsServerHeartTimeSet)
			{
				// 서버에 저장되있는 정보를 강제로 저장
				long temp_time = _ServerHeartTime;


				MonoSingleton<NordeRenProtocol>.instance.SetHeartTime(temp_time);
				Debug.Log("-----SetHeartTime OK-----");
				_IsServerHeartTimeSet = false;
				yield break;
			}
		}
	}

	/// <summary>
	/// Pushes a known time directly, without the request-and-wait round trip the coroutine of the
	/// same name performs.
	/// </summary>
	public void SetHeartTime(long time)
	{
		MonoSingleton<NordeRenProtocol>.instance.SetHeartTime(time);
		Debug.Log("-----SetHeartTime(long time) OK-----");
	}

	public void SetMissionTime(long time)
	{
		MonoSingleton<NordeRenProtocol>.instance.SetMissionTime(time);
		Debug.Log("-----SetMissionTime(long time) OK-----");
	}

	public IEnumerator GetServerTime()
	{
		yield return null;
	}

	/// <summary>
	/// Called from the property setters; these handlers only log and raise the ready flags that the
	/// coroutines and other code poll.
	/// </summary>
	void OnRecvServerMissionTimeInfo()
	{
		Debug.Log("-----------------------" + MonoSingleton<Zombie>.instance.ServerMissionTime + "------------OnRecvServerMissionTimeInfo-----------");
		_IsServerMissionTimeSet = true;
	}

	void OnRecvMissionTime()
	{
		Debug.Log("-----------------------" + MonoSingleton<Zombie>.instance.ServerMissionTime + "------------OnRecvMissionTime-----------");
		_IsMissionTimeset = true;
	}

	void OnRecvServerHeartTimeInfo()
	{
		Debug.Log("-----------------------" + MonoSingleton<Zombie>.instance.ServerHeartTime + "-----------OnRecvServerHeartTimeInfo------------");
		_IsServerHeartTimeSet = true;
	}

	void OnRecvChargeTime()
	{
		Debug.Log("-----------------------" + MonoSingleton<Zombie>.instance.ChargedTime + "------------OnRecvChargeTime-----------");
		_IsChargedTimeSet = true;
	}

	/// <summary>
	/// Runs the start-up sequence: keep this object across scenes, load the data tables, build
	/// achievement entries, then start analytics and record the session start time.
	/// </summary>
	public override void Init()
	{   
		DontDestroyOnLoad(gameObject);
		UserDataMgr userDataMgr = UserDataMgr.instance;
		PhotonProtocol photonProtocol = PhotonProtocol.instance;
		NordeRenProtocol nordeRenProtocol = NordeRenProtocol.instance;
		
		// A table that fails to load is only logged and loading continues, so later code may find
		// an empty table.
		if (!CSVLoader<GameTextTable>.instance.LoadFile("text"))
			Debug.Log("Load Fail:text.txt");

		if (!CSVLoader<WeaponTable>.instance.LoadFile("ZP_Weapons"))
			Debug.Log("Load Fail:ZP_Weapons.txt");

		if (!CSVLoader<SkillTable>.instance.LoadFile("ZP_Skill"))
			Debug.Log("Load Fail:ZP_Skill.txt");

		if (!CSVLoader<CharTable>.instance.LoadFile("ZP_Char"))
			Debug.Log("Load Fail:ZP_Char.txt");

		if (!CSVLoader<MapTable>.instance.LoadFile("map"))
			Debug.Log("Load Fail:map.txt");

		if (!CSVLoader<MapPveTable>.instance.LoadFile("map_pve"))
			Debug.Log("Load Fail:map_pve.txt");

		if (!CSVLoader<MapPvpTable>.instance.LoadFile("map_pvp"))
			Debug.Log("Load Fail:map_pvp.txt");

		if (!CSVLoader<MissionTable>.instance.LoadFile("mission"))
			Debug.Log("Load Fail:mission.txt");

		if (!CSVLoader<ExpTable>.instance.LoadFile("exp"))
			Debug.Log("Load Fail:exp.txt");

		if (!CSVLoader<WaveTable>.instance.LoadFile("wave"))
			Debug.Log("Load Fail:wave.txt");

		if (!CSVLoader<PartsTable>.instance.LoadFile("ZP_Parts"))
			Debug.Log("Load Fail:ZP_Parts.txt");

		if (!CSVLoader<TalismanTable>.instance.LoadFile("talisman"))
			Debug.Log("Load Fail:talisman.txt");

		if (!CSVLoader<PassiveTable>.instance.LoadFile("ZP_Passive"))
			Debug.Log("Load Fail:ZP_Passive.txt");

		if (!CSVLoader<MissionReward>.instance.LoadFile("mission_reward"))
			Debug.Log("Load Fail:mission_reward.txt");

		if (!CSVLoader<RandomBoxTable>.instance.LoadFile("randombox"))
			Debug.Log("Load Fail:randombox.txt");

		if (!CSVLoader<ItemOptionTable>.instance.LoadFile("weaponlevel"))
			Debug.Log("Load Fail:weaponlevel.txt");

		if (!CSVLoader<TalismanStatTable>.instance.LoadFile("talismanstat"))
			Debug.Log("Load Fail:TalismanStatTable.txt");

		if (!CSVLoader<ItemDropTable>.instance.LoadFile("item_drop"))
			Debug.Log("Load Fail:ItemDrop.txt");

		if (!CSVLoader<MissionDrop>.instance.LoadFile("Box_Table"))
			Debug.Log("Load Fail:MissionDrop.txt");

		if (!CSVLoader<AchievementTable>.instance.LoadFile("achievement"))
			Debug.Log("Load Fail:achievement.txt");

		if (!CSVLoader<ReaderSkillTable>.instance.LoadFile("leaderskill"))
			Debug.Log("Load Fail:readerskill.txt");

		if (!CSVLoader<ZombieDamageTable>.instance.LoadFile("ZP_Zombie_Damage"))
			Debug.Log("Load Fail:ZP_Zombie_Damage.txt");

		if (!CSVLoader<IntroSubTable>.instance.LoadFile("intro"))
			Debug.Log("Load Fail:intro.txt");

		if (!CSVLoader<MissionLevelTable>.instance.LoadFile("MissonLevel"))
			Debug.Log("Load Fail:MissonLevel.txt");

		if (!CSVLoader<MissionMapTable>.instance.LoadFile("MissonMap"))
			Debug.Log("Load Fail:MissonMap.txt");

		if (!CSVLoader<MissionTypeTable>.instance.LoadFile("MissionType"))
			Debug.Log("Load Fail:MissionType.txt");

		if (!CSVLoader<RandomPartsTable>.instance.LoadFile("randomparts"))
			Debug.Log("Load Fail:RandomParts.txt");

		if (!CSVLoader<RandomWeaponTable>.instance.LoadFile("randomweapons"))
			Debug.Log("Load Fail:RandomWeapons.txt");

		if (!CSVLoader<MissionRandomBoxTable>.instance.LoadFile("mission_randombox"))
			Debug.Log("Load Fail:mission_randombox.txt");

		if (!CSVLoader<RandomMissionRewardTable>.instance.LoadFile("randommission_reward"))
			Debug.Log("Load Fail:randommission_reward.txt");

		if (!CSVLoader<NpcStatDesignTable>.instance.LoadFile("npcstatdesign"))
			Debug.Log("Load Fail:npcstatdesign.txt");
		
		// Relies on the achievement table loaded just above; each row gets its own AchievementInfo
		// keyed by the row ID.
		foreach (var pair in CSVLoader<AchievementTable>.instance.GetData())
		{
			var info = ScriptableObject.CreateInstance<AchievementInfo>();
			info.achievementID = (int)pair.Key;
			userDataMgr.userGameInfo.achievementInfo.Add((int)pair.Key, info);
		}

		// Set after every load attempt whether or not each one succeeded, so IsInitTable reports
		// that loading has run, not that it fully worked.
		_bIsInitTable = true;

		// 랜덤시드
		_seed = new System.Random();

		//GoogleAnalytics 초기화
		var gameobject = Resources.Load("Prefab/GAv3") as GameObject;
		// The analytics component comes from a prefab in Resources and lives on its own
		// instantiated object.
		_GoogleAnalytics = Instantiate(gameobject) as GameObject;
		googleAnalytics = _GoogleAnalytics.GetComponent<GoogleAnalyticsV3>();

		googleAnalytics.androidTrackingCode = "UA-XXXXXXXX-X";

		Debug.Log(googleAnalytics.enabled.ToString());
		Debug.Log(googleAnalytics.gameObject.activeSelf.ToString());
		googleAnalytics.StartSession();
		// Start-of-session timestamp, read by OnApplicationQuit to work out the play time.
		_CurDateTime = DateTime.Now;
	}

	/// <summary>
	/// Computes the gap between quit time and the Init timestamp, logs it in full, and sends only
	/// its Minute part as the analytics event value before stopping the session.
	/// </summary>
	void OnApplicationQuit()
	{
		var endTime = DateTime.Now;
		var abc = MonoSingleton<DateTimeManager>.instance.GetTimeLag(endTime, _CurDateTime);
		Debug.Log(abc.Day.ToString() + "Day" + abc.Hour.ToString() + "Hour" + abc.Minute.ToString() + "Minute" + abc.Second.ToString() + "Second" + abc.Millisecond.ToString() + "MSecond");
		MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent("Gameplay", "Session", "Playtime", (long)abc.Minute);
		Debug.Log("googleAnalytics - Gameplay_Session_Playtime");
		googleAnalytics.StopSession();
	}

	void OnRecvPVPGameResult()
	{
		_updatePVPResult = true;
	}

	/// <summary>
	/// Gathers the GameObjects of all active MonoBehaviours, with the HashSet making sure a
	/// GameObject holding several scripts is messaged once, then calls SendMessage on each.
	/// Receivers without the method are skipped because of DontRequireReceiver.
	/// </summary>
	public static void SendProtocalMSG(string methodString, params object[] parameters)
	{
		HashSet<GameObject> gameObjSet = new HashSet<GameObject>();

		Component[] obj = (Component[])FindObjectsOfType(typeof(MonoBehaviour));
		for (int i = 0; i < obj.Length; i++)
		{
			gameObjSet.Add(obj[i].gameObject);
		}

		foreach(var iter in gameObjSet)
		{
			if (parameters != null)
			{
				// Zero arguments or a null array send no argument, one argument is passed on by
				// itself, and two or more are passed as the whole object[] as a single argument,
				// so such receivers must take object[].
				if(parameters.Length == 0)
				{
					iter.SendMessage(methodString, SendMessageOptions.DontRequireReceiver);
				}
				else if(parameters.Length == 1)
				{
					iter.SendMessage(methodString, parameters[0], SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					iter.SendMessage(methodString, parameters, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
				iter.SendMessage(methodString, SendMessageOptions.DontRequireReceiver);
		}
	}


	/// <summary>
	/// Builds an ItemInfoUI in inventory mode from the prefab; returns the new object only when
	/// CreateItemInfoUI succeeds, otherwise null.
	/// </summary>
	public GameObject GetItemInfoUI(int uid, ITEM_UI_TYPE Type)
	{
		GameObject tempGO = Resources.Load("Prefab/ui/ItemInfoUI") as GameObject;
		GameObject curInfoGO = Instantiate(tempGO) as GameObject;
		if(!curInfoGO)
		{
			MonoBehaviour.print("prefab is noting");
			return null;
		}

		curInfoGO.GetComponent<ItemInfoUI>()._infoType = ItemInfoUI.INFO_TYPE.INFO_INVEN;
		curInfoGO.GetComponent<ItemInfoUI>()._ItemUID = uid;
		curInfoGO.GetComponent<ItemInfoUI>()._ItemSize = Type;
		if(curInfoGO.GetComponent<ItemInfoUI>().CreateItemInfoUI())
			return curInfoGO;
		else
		{
			MonoBehaviour.print("CreateItemInfoUI() is fail");
			return null;
		}
	}

	/// <summary>
	/// Result-screen variant of GetItemInfoUI that also passes a delay time to the UI.
	/// </summary>
	public GameObject GetItemInfoUI(int uid, ITEM_UI_TYPE Type, float delayTime)
	{
		GameObject tempGO = Resources.Load("Prefab/ui/ItemInfoUI") as GameObject;
		GameObject curInfoGO = Instantiate(tempGO) as GameObject;
		if(!curInfoGO)
		{
			MonoBehaviour.print("prefab is noting");
			return null;
		}

		curInfoGO.GetComponent<ItemInfoUI>()._infoType = ItemInfoUI.INFO_TYPE.INFO_RESULT;
		curInfoGO.GetComponent<ItemInfoUI>()._ItemUID = uid;
		curInfoGO.GetComponent<ItemInfoUI>()._ItemSize = Type;
		curInfoGO.GetComponent<ItemInfoUI>()._DelayTime = delayTime;
		if(curInfoGO.GetComponent<ItemInfoUI>().CreateItemInfoUI())
			return curInfoGO;
		else
		{
			MonoBehaviour.print("CreateItemInfoUI() is fail");
			return null;
		}
	}

	/// <summary>
	/// Android uses persistentDataPath; every other platform, including the editor, uses
	/// streamingAssetsPath.
	/// </summary>
	public string PathForHashFile()
	{
		string path = string.Empty;
		
		if (Application.platform == RuntimePlatform.Android)
		{
			path = Application.persistentDataPath + "/HashTable/";
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			path = Application.streamingAssetsPath + "/HashTable/";
		}
		else
		{
			path = Application.streamingAssetsPath + "/HashTable/";
		}

		return path;
	}

	/// <summary>
	/// Android uses the temporary cache folder; every other platform reads from the
	/// sceneassetbundle folder under streamingAssetsPath.
	/// </summary>
	public string PathForPatchFile()
	{
		string path = string.Empty;
		
		if (Application.platform == RuntimePlatform.Android)
		{
			path = Application.temporaryCachePath + "/";
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			path = Application.streamingAssetsPath + "/sceneassetbundle/";
		}
		else
		{
			path = Application.streamingAssetsPath + "/sceneassetbundle/";
		}
		
		return path;
	}

	public string PathForIniFile()
	{
		string path = string.Empty;
		
		if (Application.platform == RuntimePlatform.Android)
		{
			path = Application.persistentDataPath;
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			path = Application.streamingAssetsPath;
		}
		else
		{
			path = Application.streamingAssetsPath;
		}
		
		return path;
	}

	/// <summary>
	/// Deletes the log.txt file that LogForce appends to, if it exists.
	/// </summary>
	public static void ClearLog()
	{
		string path = Application.persistentDataPath + "/log.txt";
		if (System.IO.File.Exists(path))
			System.IO.File.Delete(path);
	}

	// 강제로 로그 찍기
	public static void LogForce(object message)
	{
		// Each message becomes one CRLF-terminated UTF-8 line in log.txt and is also sent to the
		// Unity console.
		string path = Application.persistentDataPath + "/log.txt";
		string data = message.ToString() + "\r\n";
	
		System.IO.File.AppendAllText(path, data, System.Text.Encoding.UTF8);
		
		Debug.Log(message);
	}

	// 조건문에 따른 로그 찍기
	public static void Log(object message)
	{
		// Logging is skipped entirely unless the GameOption log switch is on; LogForce bypasses
		// that switch.
		if (!MonoSingleton<GameOption>.instance.bLogEnable)
			return;

		LogForce(message);
	}

	/// <summary>
	/// Returns null when particles are disabled in options or the prefab path fails to load, so
	/// callers must check the result.
	/// </summary>
	public static GameObject fxInstantiate(string path, Vector3 position, Quaternion rotation, Transform parent =null)
	{
		// 옵션에서 이펙트 사용 유무 확인
		if (!MonoSingleton<GameOption>.instance.bEnableParticle)
			return null;

		GameObject original = Resources.Load(path) as GameObject;
		if(original == null)
		{
			Log("fxInstantiate Load Error - " + path);
			return null;
		}

		GameObject fx = Instantiate(original, position, rotation) as GameObject;
		if (fx == null)
			Log("fxInstantiate Instantiate Error - " + path);
		else
			fx.transform.parent = parent;

		return fx;
	}

	/// <summary>
	/// Job IDs 1 to 5 map to icon sprite names; any other job ID returns an empty string.
	/// </summary>
	public string GetJobSpriteName(int charID)
	{
		string _spritename = string.Empty;
		
		int jobId = CSVLoader<CharTable>.instance.GetData()[charID].job_Id;
		
		switch (jobId)
		{
			case 1:
				_spritename = "icon_a_dealer";
				break;
			case 2:
				_spritename = "icon_b_dealer";
				break;
			case 3:
				_spritename = "icon_tank";
				break;
			case 4:
				_spritename = "icon_healer";
				break;
			case 5:
				_spritename = "icon_supporter";
				break;
		}
		
		return _spritename;
	}
	/// <summary>
	/// Same job mapping as GetJobSpriteName, returning a display label instead; unknown job IDs
	/// give an empty string.
	/// </summary>
	public string GetJobTxTName(int charID)
	{
		string _spritename = string.Empty;
		
		int jobId = CSVLoader<CharTable>.instance.GetData()[charID].job_Id;
		
		switch (jobId)
		{
			case 1:
				_spritename = "Assault";
				break;
			case 2:
				_spritename = "Engineer";
				break;
			case 3:
				_spritename = "Tank";
				break;
			case 4:
				_spritename = "Medic";
				break;
			case 5:
				_spritename = "Support";
				break;
		}
		
		return _spritename;
	}

	public void SetCurrentMissionInfo(RANDOMMISSION_TYPE missiontype, MISSION_LEVEL missionlevel, int missionmapid, int missiontypeid)
	{	
		_CurMissionType = missiontype;
		_CurMissionLevel = missionlevel;	
		_CurMissionMapID = missionmapid;	
		_CurMissionTypeID = missiontypeid;
		
	}
	
	public void ResetCurrentMissionInfo()
	{	
		_CurMissionType = RANDOMMISSION_TYPE.NONE;
		_CurMissionLevel = MISSION_LEVEL.NONE;
		_CurMissionMapID = -1;
		_CurMissionTypeID = -1;		
	}
}
