/*
 * Runs one in-game session as a MonoSingleton. Awake resets the per-session records and starts map
 * spawning. Start finds and hides the HUD banners, picks music and ambient loops, and one of the
 * NewPlayer variants then builds the squad into the slots of _pc; the same index is used for the
 * name-sorted _playerUI panels. Each frame, Update advances item cooldowns and lock timers, tracks
 * which squad members are alive, starts the leader hand-over coroutine when the driven leader
 * dies, and steers the indicator arrow. Kills, money and items arrive through public calls and are
 * mirrored into the Zombie singleton, while GameClear, GameTimeOut and GameFail are latched by
 * _bMissionEnd so only the first end runs its result coroutine, which reports to the server and
 * loads the result scene.
 */
using Jalvalio;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// 메인 로직.
///
/// </summary>
public class MainLogic : MonoSingleton<MainLogic>
{
	/// <summary>
	/// Running totals of the squad's passive bonuses from ReaderSkillTable. NewPlayer_S2 zeroes
	/// them through ResetLeaderSkillStat and then adds each slot's row. Because the struct is held
	/// in a field and reached by field access, the += steps there change this stored value in place
	/// and do not change a temporary copy.
	/// </summary>
	public PassiveSkillStat _passiveSkillStat;
	
	/// <summary>
	/// 플레이어 캐릭터 오브젝트.
	///
	/// </summary>
	private GameObject[] _pc;

	/// <summary>
	/// up 오브젝트.
	///
	/// </summary>
	private GameObject _up;

	/// <summary>
	/// 최초 플레이어 캐릭 인덱스
	///
	/// </summary>
	private int	_playerIndex;

	/// <summary>
	/// 미션 ID.
	///
	/// </summary>
	private int	_missionID;

	/// <summary>
	/// 현재 플레이어.
	///
	/// </summary>
	private GameObject	_player;

	/// <summary>
	/// 현재 킬 카운드.
	///
	/// </summary>
	private int _killCount = 0;
	
	/// <summary>
	/// 누적 킬 카운트.
	/// </summary>
	private int _accKillCount = 0;

	/// <summary>
	/// 달러 카운트.
	///
	/// </summary>
	private int _dollarCount = 0;

	/// <summary>
	/// Seconds left on the view-blocking effect. OnRecvUseItem sets it to 5, and Update counts it
	/// down and calls EndBlur on the game camera once it reaches zero.
	/// </summary>
	private float _viewLockTime = 0f;
	/// <summary>
	/// Seconds left on the movement lock; IsMoveLock reads true only while it is above zero. Update
	/// subtracts frame time without clamping, so it can end slightly below zero, which still reads
	/// as unlocked.
	/// </summary>
	private float _moveLockTime = 0f;
	/// <summary>
	/// Countdown for the skill lock read through IsSkillLock. It follows the same rules as the
	/// movement lock and is also set to 5 seconds by OnRecvUseItem.
	/// </summary>
	private float _skillLockTime = 0f;

	/// <summary>
	/// Controller on the object the player drives. In the pointer variants this is the UserPointer
	/// object with UID -1; in NewPlayer and NewPlayer_S2 it is the leader character itself.
	/// LeaderDead and LeaderDead2 destroy it and replace it with one on the promoted character.
	/// </summary>
	protected	PCController	_playerController;

	/// <summary>
	/// HUD banners are found by name in Start and hidden there. Any of them can be null when the
	/// scene lacks that object, and the coroutines that fade them check for null before use.
	/// </summary>
	private GameObject	_missionClearUI;

	private GameObject	_missionFailUI;

	private GameObject	_missionTimeOut;

	private GameObject _missionGameOver;

	private GameObject _objectLabelUI;

	private GameObject _missionStartUI;
	private GameObject _waveNumberUI;

	/// <summary>
	/// Warning banners for the attack types. RunAttackUI picks one by ATK_TYPE, fades it in, and
	/// fades it out again.
	/// </summary>
	private GameObject _atkblindeyesUI;
	private GameObject _atknoskillUI;
	private GameObject _atkshieldUI;
	private GameObject _atkspeeddownUI;
	private GameObject _atkzombiedogsUI;

    /// <summary>
    /// Target banners that are shown and faded by RunNormalStart and RunHardStart respectively.
    /// </summary>
    private GameObject _normalTargetUI;

    private GameObject _hardTargetUI;

	// 리더 스킬 설명 Info UI.
	private GameObject _LeaderSkillInfo;

    private GameObject _TimeOverUI;

	// 리더 스킬 캐릭이미지.
	public UISprite _LeaderSkillChar;

	// 리더 스킬 설명.
	public UILabel _LeaderSkillDesc;

	/// <summary>
	/// The first enabled Mission_Base found on the ADVENTURE-tagged object, picked in
	/// RunMissionStart. AddKill forwards kills to it only once it is set, so kills before that
	/// point reach only the counters.
	/// </summary>
	private Mission_Base _mission;

	/// <summary>
	/// Camera of the UI layer. UsingGageBar uses it to turn a viewport point back into a world
	/// position and then into this camera's local space.
	/// </summary>
	public Camera _uiCamera;

	public GameObject _PauseUI;

	/// <summary>
	/// Item slot 1 shows currentUseItem[0]. Its ready flag, elapsed cooldown and fill sprite follow
	/// below.
	/// </summary>
	public GameObject _ItemSlot1;

	/// <summary>
	/// Four-entry item queue in which 0 marks an empty entry. AddItem fills the first empty entry,
	/// DelItem shifts entries toward the front, and getItems hands out this same array.
	/// </summary>
	private int[] _gameItems = new int[4];

	/// <summary>
	/// True while item 1 can be used. UseItem1 clears it and resets the elapsed time, and Update
	/// sets it again once _ItemCooltime1 reaches _ITemCooltimeMax.
	/// </summary>
	private bool _IsItem1 = true;
	private float _ItemCooltime1 = 0f;
	public UISprite _ItemFSprite1;
	
	/// <summary>
	/// Item slot 2 mirrors slot 1 for currentUseItem[1], with its own flag, timer and sprite.
	/// </summary>
	public GameObject _ItemSlot2;
	private bool _IsItem2 = true;
	private float _ItemCooltime2 = 0f;
	public UISprite _ItemFSprite2;

	/// <summary>
	/// Cooldown length in seconds shared by both item slots. With 30, a slot 12 seconds after use
	/// shows a fill of 12/30 = 0.4.
	/// </summary>
	private	float	_ITemCooltimeMax = 30f;

	/// <summary>
	/// 웨이브 등... 말록한 것들.
	/// </summary>
	public bool _timeMissionStart = false;

    private PlayerInfo[] _playerinfo = new PlayerInfo[4];

	public int maxKillCount { get { return _maxKillCount; } set { _maxKillCount = value; } }

	/// <summary>
	/// Indicator components under the scene object named IndicatePos, gathered once by
	/// InitIndicator. The field is null when the scene has no such object, and then FindIndicator
	/// never creates the arrow.
	/// </summary>
	private IndicatorInfo[] _IndicateList = null;
	/// <summary>
	/// OderNum of the indicator to reach next. FindIndicator adds one each time the current
	/// indicator is reached, and SetCurrentIndicator looks for a matching indicator.
	/// </summary>
	private int _IndicateNum = 0;
	/// <summary>
	/// Indicator the arrow currently points at, or null when none is chosen. It is cleared when the
	/// player reaches it.
	/// </summary>
	public GameObject _CurIndicator = null;

	private float _RegenTime;

    /// <summary>
    /// Latch set by the first of GameClear, GameTimeOut or GameFail. Later calls return at once, so
    /// exactly one result coroutine runs per session.
    /// </summary>
    private bool _bMissionEnd = false;

    private int _maxKillCount = 0;

	/// <summary>
	/// Squad HUD panels tagged UI_PLAYER, sorted by name so that entry i serves slot i of _pc.
	/// Update, the skill setup and the hand-over coroutines all index this array by slot.
	/// </summary>
	private GameObject[] _playerUI;

	/// <summary>
	/// Gauge instance created in Start from Prefab/EventGage. It stays hidden until UsingGageBar
	/// shows it, and DeleteGageBar hides it again.
	/// </summary>
	private GameObject _EventGage = null;

	/// <summary>
	/// Arrow object created once by FindIndicator from the driven object's PCController. It is used
	/// only when the scene has indicators.
	/// </summary>
	private GameObject _DirArrow = null;

	/// <summary>
	/// True while LeaderDead or LeaderDead2 is swapping controllers. It stops Update from starting
	/// a second swap on the frames before the first one finishes.
	/// </summary>
	private bool _IsChanging;

	public GameObject Player { get { return _player; } }

	public GameObject[] playerUI { get { return _playerUI; } }

	public GameObject up { get { return _up; } }

	/// <summary>
	/// Mission prefab instance created in Start for random-mission mode. RunMissionClear and
	/// RunMissionFail destroy it first thing.
	/// </summary>
	public GameObject adventure;

	/// <summary>
	/// The lock properties read the remaining time directly, so a lock set to 5 seconds reads true
	/// for about 5 seconds of Update ticks.
	/// </summary>
	public bool IsMoveLock { get { return _moveLockTime > 0; } }

	public bool IsSkillLock { get { return _skillLockTime > 0; } }

	/// <summary>
	/// Returns the slot array itself, because arrays are references. Entries are null for empty
	/// slots, and the array reference becomes null after Update detects a wiped squad, so callers
	/// must check both.
	/// </summary>
	public GameObject[] GetPlayers()
	{
		return _pc;
	}

	/// <summary>
	/// Returns the live queue array, so callers see later AddItem and DelItem changes without
	/// calling again.
	/// </summary>
	public int[] getItems()
	{
		return _gameItems;
	}

    /// <summary>
    /// Zeroes the squad passive totals so that a rebuild in NewPlayer_S2 starts from nothing rather
    /// than adding to the previous squad's sums.
    /// </summary>
    private void ResetLeaderSkillStat()
    {
        _passiveSkillStat.ATK = 0;
        _passiveSkillStat.DEF = 0;
        _passiveSkillStat.EVA = 0;
        _passiveSkillStat.REC = 0;
    }

	/// <summary>
	/// When the front entry matches nType, entries 1 to 3 move forward and the last entry becomes
	/// 0; for example [3,5,7,0] with nType 3 becomes [5,7,0,0]. For any other nType only the last
	/// entry is cleared, so [3,5,7,9] with nType 7 becomes [3,5,7,0]. Listeners get
	/// OnRefreshItemList on both paths.
	/// </summary>
	public void DelItem( int nType )
	{
		if( _gameItems[ 0 ] == nType )
		{
			_gameItems[ 0 ] = _gameItems[ 1 ];
			_gameItems[ 1 ] = _gameItems[ 2 ];
			_gameItems[ 2 ] = _gameItems[ 3 ];
			_gameItems[ 3 ] = 0;
		}
		else
		{
			_gameItems[ 3 ] = 0;
		}

		Zombie.SendProtocalMSG( "OnRefreshItemList" );
	}

	/// <summary>
	/// Puts nType into the first empty entry and returns. If all four entries are full, the front
	/// entry is dropped and the rest shift forward, so [3,5,7,9] plus 2 becomes [5,7,9,2]. The
	/// refresh message goes out on both paths.
	/// </summary>
	public void AddItem( int nType )
	{
		for( int i = 0; i < 4; i++ )
		{
			if( _gameItems[ i ] == 0 )
			{
				_gameItems[ i ] = nType;
				Zombie.SendProtocalMSG( "OnRefreshItemList" );
				return;
			}
		}

		_gameItems[ 0 ] = _gameItems[ 1 ];
		_gameItems[ 1 ] = _gameItems[ 2 ];
		_gameItems[ 2 ] = _gameItems[ 3 ];
		_gameItems[ 3 ] = nType;

		Zombie.SendProtocalMSG( "OnRefreshItemList" );
	}

	/// <summary>
	/// Counts one kill in both the resettable and the accumulated counter. It pushes the current
	/// count to the Zombie singleton's display and, once RunMissionStart has chosen a mission,
	/// reports the killed object to that mission.
	/// </summary>
	public void AddKill( GameObject killedObj )
	{
		_killCount++;
		_accKillCount++;
		
		MonoSingleton<Zombie>.instance.SetKillCount( _killCount );

		if( _mission )
		{
			_mission.KillZombie( killedObj );
		}
	}

	/// <summary>
	/// Adds ten points per score unit before counting the kill, so a score of 5 raises lastScore by
	/// 50.
	/// </summary>
	public void AddKill( GameObject killedObj, int score )
	{
		MonoSingleton<Zombie>.instance.lastScore += score * 10;
		AddKill( killedObj );
	}

	/// <summary>
	/// Money accumulates here, and the running total, not the increment, is written to lastMoney.
	/// For example, adding 30 and then 20 leaves lastMoney at 50.
	/// </summary>
	public void AddDollar( int nCount )
	{
		_dollarCount += nCount;

        MonoSingleton<Zombie>.instance.lastMoney = _dollarCount;
    }

	public void AttackUI( ATK_TYPE type )
	{
		// Started by name through MonoBehaviour's string overload, with type passed as the
		// coroutine's single argument.
		StartCoroutine( "RunAttackUI", type );
	}

	public void GameStart ()
	{
		// The banner coroutines below are started by name; in survival mode RunMissionStart shows
		// the wave number instead of the start banner.
		StartCoroutine ( "RunMissionStart" );
	}

	public void GameWaveNumber()
	{
		StartCoroutine( "RunWaveNumber" );
	}

    public void GameNormalStart()
    {
        StartCoroutine("RunNormalStart");
    }

    public void GameHardStart()
    {
        StartCoroutine("RunHardStart");
    }

    public void GameClear()
    {
        // The latch is checked before anything else, so a second end call plays no sound and
        // starts nothing. The flag is then set before the coroutine starts, and the ambient loops
        // stop before the clear sequence begins.
        if (_bMissionEnd)
            return;

        MonoSingleton<SoundMGR>.instance.playSound(SoundMGR.SOUNDTYPE.MISSIONSUCCESS);

        Zombie.Log ( "Mission Clear ------ " );

        _bMissionEnd = true;
        StopAllAmbientSound ();
		StartCoroutine (RunMissionClear ());
	}

	public void GameTimeOut()
	{
		// The time-out path works like GameFail but passes true, so RunMissionFail also shows the
		// time-out banner.
		if (_bMissionEnd)
			return;
		MonoSingleton<SoundMGR>.instance.playSound(SoundMGR.SOUNDTYPE.MISSIONFAIL);

		Zombie.Log("Mission Fail : Time Out ------ ");
		
		_bMissionEnd = true;
		StopAllAmbientSound();
		StartCoroutine(RunMissionFail(true));
	}

	public void GameFail()
	{
		// Failure path used by the squad-wipe check in Update and by the network death message
		// naming this player.
		if (_bMissionEnd)
			return;
		MonoSingleton<SoundMGR>.instance.playSound(SoundMGR.SOUNDTYPE.MISSIONFAIL);
		Zombie.Log ( "Mission Fail ------ " );
		
		_bMissionEnd = true;
		StopAllAmbientSound ();
		StartCoroutine (RunMissionFail ());
	}
	
	public bool IsMissionEnd()
	{
		return _bMissionEnd;
	}

	public void ResetKillCount ()
	{
		// Clears only the resettable counter. The accumulated count returned by GetAccKillCount
		// keeps growing.
		_killCount = 0;
	}
	
	// Kill정보를 US에게 넘기기 위함
	public int GetKillCount ()
	{
		return _killCount;
	}
	
	// Kill정보를 US에게 넘기기 위함
	public int GetKillCount ( int charID )
	{
		// Maps character IDs 151 to 164 to fixed entries of playGameData and returns that entry,
		// so ID 155 reads entry 45; any other ID returns 0. Awake zeroes entries 0 to 62, so the
		// value counts only what has been written since this scene started.
		switch ( charID )
		{
			case 151:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[52];
			case 152:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[47];
			case 153:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[46];
			case 154:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[50];
			case 155:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[45];
			case 156:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[44];
			case 157:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[53];
			case 158:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[49];
			case 159:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[51];
			case 160:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[40];
			case 161:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[48];
			case 162:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[41];
			case 163:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[42];
			case 164:
				return MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[43];
			default:
				break;
		}
		return 0;
	}
	
	// Kill정보를 US에게 넘기기 위함(Result 하나얼마나 죽였느냐)
	public int GetAccKillCount()
	{
		return _accKillCount;
	}

	private int CompareObNames(GameObject x, GameObject y)
	{
		// Compares GameObject names with string.CompareTo, which is culture-sensitive. The order
		// of the panel names decides which slot each UI_PLAYER panel serves.
		return x.name.CompareTo(y.name);
	}
	public override void Init ()
	{
	}
	//------------------------------------------------
	void Awake ()
	{
		// Rebuilds the usable-item list. Revival and bomb always occupy entries 0 and 1, which
		// OnRecvUserDataInfo, UseItem1 and UseItem2 read by index. The EXP and money boosters are
		// appended only when the user owns at least one of each.
		MonoSingleton<UserDataMgr>.instance.currentUseItem.Clear();
		MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL);
		MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB);
		if (MonoSingleton<UserDataMgr>.instance.userGameInfo.itemEXP_Cnt > 0)
			MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP);
		if (MonoSingleton<UserDataMgr>.instance.userGameInfo.itemMONEY_Cnt > 0)
			MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP);

		// Marks the session result as undecided before play starts; RunMissionClear and
		// RunMissionFail later set CLEAR or FAIL. Start checks for NONE before loading the mission
		// prefab.
		MonoSingleton<Zombie>.instance._BackLobby = true;
		MonoSingleton<Zombie>.instance._IsMissionResult = Zombie.MISSION_RESULT.NONE;

		// Survival keeps its score across consecutive maps and resets it only on the first map;
		// every other mode starts each session from 0.
		if ( MonoSingleton<Zombie>.instance.MODEIsSURVIVAL() )
		{			
			if ( MonoSingleton<ZombieWave>.instance.IsFirstMap() )
			{
				MonoSingleton<Zombie>.instance.lastScore = 0;
			}
		}
		else
		{
			MonoSingleton<Zombie>.instance.lastScore = 0;
		}
		
		MonoSingleton<Zombie>.instance.rewardList.Clear ();		
		
		// Zeroes the first 63 playGameData counters. GetKillCount, the scenario tallies in
		// RunMissionClear and the item-use counts in UseItem1 and UseItem2 then build on these
		// values for this session.
		for ( int i = 0; i < 63; i++ )
		{
			MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[ i ] = 0;
		}
		
		// Starts spawning on the scene's ZombieMap if one exists; random missions also call
		// IndicateSpawn and ObstacleSpawn. Unity runs Awake before Start, so anything spawned here
		// already exists when Start looks objects up.
		ZombieMap curZombieMap = FindObjectOfType( typeof( ZombieMap ) ) as ZombieMap;
		E_PLAY_MODE eMode = MonoSingleton<Zombie>.instance.GetPlayMode();
		if( curZombieMap )
		{
			curZombieMap.StartSpawn();

			if( eMode == E_PLAY_MODE.E_PLAY_RANDOMMISSION )
			{
				curZombieMap.IndicateSpawn();
				curZombieMap.ObstacleSpawn();
			}
		}
	}	// Awake
	
	private void OnEnable()
	{
	}

	private void OnDestroy()
	{
	}
		
	//------------------------------------------------
	public PCController GetPlayerController ()
	{
		return _playerController;
	}
	//------------------------------------------------

	public void ActiveInput ( bool bActive )
	{
		// Forwards input enabling to the driven controller. Before a NewPlayer variant has created
		// that controller, the call does nothing.
		if ( _playerController != null )
		{
			_playerController.ActiveInput ( bActive );
		}
	}
	// Use this for initialization
	void Start ()
	{
		// Starts from four living players; Update corrects the count to the real number on the
		// first frame that a squad exists.
		MonoSingleton<Zombie>.instance.AlivingPlayerNum = 4;
		// The event gauge is loaded from Resources and kept hidden until UsingGageBar shows it.
		GameObject prefab_Gague = (GameObject)Resources.Load("Prefab/EventGage");
		_EventGage = Instantiate( prefab_Gague ) as GameObject;
		_EventGage.SetActive(false);

        _timeMissionStart = false;
        MonoSingleton<Zombie>.instance.lastMoney = 0;

		// Fills both item slots from the list Awake built. Unity guarantees Awake has run by this
		// point, so entries 0 and 1 exist.
		OnRecvUserDataInfo();
		
		MonoSingleton<Zombie>.instance.SetKillCount( 0 );

		// GameObject.Find returns only active objects, so each banner must be active in the scene
		// when Start runs. Each one found is then hidden here until its coroutine shows it.
		_missionClearUI		= GameObject.Find ( "MISSION_CLEAR" );
		_missionFailUI		= GameObject.Find ( "MISSION_FAIL" );
		_missionTimeOut		= GameObject.Find ( "MISSION_TIMEOUT" );
		_missionGameOver	= GameObject.Find( "MISSION_GAMEOVER" );
		_objectLabelUI		= GameObject.Find( "GAME_OBJECT_LABEL" );
		_missionStartUI		= GameObject.Find ( "MISSION_START" );
		_waveNumberUI		= GameObject.Find("WAVE_EFFECT");

		_atkblindeyesUI		= GameObject.Find( "ATK_BLINDEYES" );
		_atknoskillUI		= GameObject.Find( "ATK_NOSKILL" );
		_atkshieldUI		= GameObject.Find( "ATK_SHIELD" );
		_atkspeeddownUI		= GameObject.Find( "ATK_SPEEDDOWN" );
		_atkzombiedogsUI	= GameObject.Find( "ATK_ZOMBIEDOGS" );

        _normalTargetUI     = GameObject.Find("NORMAL_TARGET");
        _hardTargetUI       = GameObject.Find("HARD_TARGET");
		
		_LeaderSkillInfo    = GameObject.Find("LEADERSKILL_INFO");

		if ( _missionClearUI != null )
		{
			_missionClearUI.SetActive ( false );
		}

		if ( _missionFailUI != null )
		{
			_missionFailUI.SetActive ( false );
		}

		if ( _missionTimeOut != null )
		{
			_missionTimeOut.SetActive ( false );
		}

		if ( _missionGameOver != null )
		{
			_missionGameOver.SetActive ( false );
		}
		if ( _missionStartUI != null )
		{
			_missionStartUI.SetActive ( false );
		}
		if (_waveNumberUI != null)
		{
			_waveNumberUI.SetActive ( false );
		}

		if( _atkblindeyesUI != null )
		{
			_atkblindeyesUI.SetActive( false );
		}
		if( _atknoskillUI != null )
		{
			_atknoskillUI.SetActive( false );
		}
		if( _atkshieldUI != null )
		{
			_atkshieldUI.SetActive( false );
		}
		if( _atkspeeddownUI != null )
		{
			_atkspeeddownUI.SetActive( false );
		}
		if( _atkzombiedogsUI != null )
		{
			_atkzombiedogsUI.SetActive( false );
		}
        if (_normalTargetUI != null)
		{
            _normalTargetUI.SetActive(false);
		}
        if (_hardTargetUI != null)
        {
            _hardTargetUI.SetActive(false);
		}
		if (_LeaderSkillInfo != null)
		{
			_LeaderSkillInfo.SetActive(false);
		}

		_missionID = MonoSingleton<Zombie>.instance.GetMission();

        // Random missions load their mission prefab path from MissionTypeTable, keyed by the
        // current mission type, and only while no result is set. Awake set the result to NONE, so
        // this branch runs on a normal start.
        if (MonoSingleton<Zombie>.instance.MODEIsRANDOMMISSION() && MonoSingleton<Zombie>.instance._IsMissionResult == Zombie.MISSION_RESULT.NONE)
		{
			string typePath = CSVLoader<MissionTypeTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionTypeID].TypePath;
			GameObject mission_prefab = (GameObject)Resources.Load( typePath );
			adventure = Instantiate( mission_prefab ) as GameObject;
		}

		// Preferred leader slot. NewPlayer and NewPlayer_S2 fall back to the first filled slot
		// when this one is empty, and the ID-based variants overwrite it with 0.
		_playerIndex = MonoSingleton<Zombie>.instance.GetLeaderIndex();

		StartAllAmbientSound ();

        // Random.Range with int bounds excludes the upper bound, so the roll runs from 0 to 99.
        // Rolls 1 to 50 pick the first track and 51 to 99 the second, while a roll of 0 matches
        // neither branch and requests no track here.
        int RandNum = UnityEngine.Random.Range(0, 100);
        if (RandNum > 0 && RandNum <= 50)
        {
            MonoSingleton<FMOD_Manager>.instance.playBGM_Path_Find("event:/BGM/Laboratory");
        }
        else if (RandNum > 50 && RandNum <= 100)
        {
            MonoSingleton<FMOD_Manager>.instance.playBGM_Path_Find("event:/BGM/San Francisco");
        }

		// With particles switched off in the options, a coroutine keeps muting emitters every
		// frame for the rest of the session.
		if( !MonoSingleton<GameOption>.instance.bEnableParticle )
		{
			StartCoroutine( DisableParticles() );
		}

		// Indicators are gathered and hidden once, here, before Update starts steering the arrow.
		InitIndicator();

        // Marks play as running. The clear and fail coroutines set this back to false.
        MonoSingleton<Zombie>.instance._IsPlaying = true;
	}	// Start
	//----------------------------------------------------------------
	public void NewMap ( int nMapID )
	{
	}
	//----------------------------------------------------------------
	
	public int GetCharMainWeapon ( int charID )
	{
		
        // Fixed table from character IDs 101 to 112 to WeaponTable IDs; for example, 103 gives
        // 205. Any other ID returns -1, which callers treat as no weapon: they skip creating one
        // but still call ResetEquip.
        int weaponID = -1;
		switch ( charID )
		{
		case 101:
			weaponID = 209;
			break;
		case 102:
			weaponID = 208;
			break;
		case 103:
			weaponID = 205;
			break;
		case 104:
			weaponID = 206;
			break;
		case 105:
			weaponID = 212;
			break;
		case 106:
			weaponID = 213;
			break;
		case 107:
			weaponID = 214;
			break;
		case 108:
			weaponID = 215;
			break;
		case 109:
			weaponID = 210;
			break;
		case 110:
			weaponID = 204;
			break;
		case 111:
			weaponID = 211;
			break;
		case 112:
			weaponID = 207;
			break;
		}
		return weaponID;
	}

	/// <summary>
	/// 캐릭터 id 최대 2개의 파라미터
	/// </summary>
	public void NewPlayer_UserPointer(Vector3 kSpawPos, int charID1, int charID2, int charID3, int charID4)
	{
		// Builds a squad from up to four explicit character IDs. Non-positive IDs are skipped and
		// the rest are packed, so (101, 0, 105, 0) gives a two-entry _pc holding 101 and then 105.
		// Every character becomes a squad member under a separate UserPointer object that the
		// player drives.
		_player = null;
		List<int> chars = new List<int>();
		if(charID1 > 0) chars.Add(charID1);
		if(charID2 > 0) chars.Add(charID2);
		if(charID3 > 0) chars.Add(charID3);
		if(charID4 > 0) chars.Add(charID4);
		_pc = new GameObject[chars.Count];
		GameObject prefab_char = null;
		for(int i=0; i<_pc.Length; ++i)
		{
			prefab_char = (GameObject)Resources.Load(CSVLoader<CharTable>.instance.GetData()[chars[i]].prefabPath);
			// The agent is switched off on the loaded prefab asset itself, so each instance is
			// created with its agent off until it has been placed.
			NavMeshAgent movetype = prefab_char.GetComponent< NavMeshAgent >();
			if(movetype)
				movetype.enabled = false;
			
			if( prefab_char )
			{
				_pc[i] = Instantiate(prefab_char) as GameObject;
			}
		}

		// The leader index is fixed at 0 here. Slot 0 gets the leader flag among the members,
		// while _up remains the object the player drives.
		_playerIndex = 0;

        GameObject prefabUserPointer = null;
        // The UserPointer prefab is instantiated into _up. Below it receives a PCController with
        // UID -1 and provides the SquadInfo that every member shares.
        prefabUserPointer = (GameObject)Resources.Load("Prefab/pc/UserPointer");
        NavMeshAgent moveType_Pointer = prefabUserPointer.GetComponent<NavMeshAgent>();
        if (moveType_Pointer)
            moveType_Pointer.enabled = (false);
        if (prefabUserPointer)
        {
            _up = Instantiate(prefabUserPointer) as GameObject;
        }


		for( int i = 0; i < _pc.Length; i++ )
		{
			if( _pc[ i ] == null ) continue;

			// Each character is tagged OPC and gets a SubPCController whose SquadInfo comes from
			// _up, so _up must already exist at this point.
			_pc[ i ].tag = "OPC";

			SubPCController sub = _pc[ i ].AddComponent< SubPCController >();
			sub.UID = chars[i];

			sub._ReaderInfo = _up.GetComponent<SquadInfo>();

			// The death sound follows the sex column of the CharTable row: 0 picks c_death_m and
			// any other value picks c_death_f.
			if ( CSVLoader <CharTable> .instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].sex == 0 )
			{
				sub._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_m" );
			}
			else
			{
				sub._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_f" );
			}

			if(i == 0)
				sub.IsLeader = true;
		}
		// _up becomes the driven object: it is tagged Player, given UID -1, placed at the spawn
		// point and turned 90 degrees about the vertical axis.
		if(_up != null)
		{
			_up.tag = "Player";

			_playerController = _up.AddComponent< PCController >();
			_playerController.UID = -1;
			
			_player	= _up;
			
			// The agent is switched off while the transform is written directly and switched on
			// again afterwards, so the agent starts from the new position.
			NavMeshAgent moveType = _player.GetComponent< NavMeshAgent >();
			if(moveType)
				moveType.enabled = false;
			
			_player.transform.localPosition = kSpawPos;
			_player.transform.Rotate(Vector3.up, 90.0f);
			
			if(moveType)
				moveType.enabled = true;
		}

		if( _player )
		{
            // Squad members are placed on the driven object's child transforms named OPC1, OPC2
            // and so on. The number advances only when a child is found, so once one is missing
            // every later member stays unplaced. FindGameObjectsWithTag searches the whole scene.
            // The follow offset is the child position minus the spawn point, so a child at spawn +
            // (1,0,-1) gives (1,0,-1).
            GameObject[] opcObject = GameObject.FindGameObjectsWithTag( "OPC" );
			int squadPosNum = 1;
			Transform squadPos = null;

			for( int i = 0; i < opcObject.Length; i++ )
			{
                squadPos = _player.transform.FindChild("OPC" + squadPosNum);
                if (squadPos)
				{
					SubPCController opcCtrl = opcObject[ i ].GetComponent< SubPCController >();

					NavMeshAgent moveType = opcObject[ i ].GetComponent< NavMeshAgent >();
					if( moveType )
						moveType.enabled = false;

					opcCtrl._player = _player;
					opcCtrl._target = squadPos;
					if (opcCtrl.ai)
						opcCtrl.ai.vOffsetFollow = squadPos.position - kSpawPos;
					opcCtrl.StartAI();

					opcObject[ i ].transform.position = opcCtrl._target.position;

					squadPosNum++;

					if( moveType )
						moveType.enabled = true;
				}
			}
		}

		// All panels are hidden first. Only characters that receive a level-1 skill below switch
		// their panel back on.
		_playerUI = GameObject.FindGameObjectsWithTag( "UI_PLAYER" );
		System.Array.Sort( _playerUI, CompareObNames );

		foreach( GameObject obj in _playerUI )
		{
			obj.SetActive( false );
		}

		for(int i=0; i<_pc.Length; ++i)
		{
			if( _pc[ i ] == null ) continue;

			// Animation Type
			PlayerController.SetPlayerAni(_pc[i], chars[i]);

			AttackAnimation attackAni = _pc[i].GetComponent<AttackAnimation>();
			attackAni.ResetAni();

			PlayerController pc = _pc[i].GetComponent< PlayerController >();

            int iMission = MonoSingleton<Zombie>.instance.GetMission();

			// Attack adds the mission's charLevel for slot i as a fraction of the table damage,
			// truncated to int: damage 100 with charLevel 0.25 gives 100 + 25 = 125. Health grows
			// by the same rule, while defense, critical and speed come from CharTable unchanged.
			int value = 0;
			value = CSVLoader <CharTable > .instance.GetData()[chars[i]].damage;
			value += ( int )( CSVLoader<MissionTable>.instance.GetData()[iMission].charLevel[i] * value );
			pc.SetAttck(value);

			float fValue = CSVLoader< CharTable > .instance.GetData()[chars[i]].defense;
			pc.SetDefense(fValue);

			fValue = CSVLoader< CharTable > .instance.GetData()[chars[i]].critical;
			pc.SetCritical(fValue);

			fValue = CSVLoader< CharTable > .instance.GetData()[chars[i]].speed;
			pc.speed = fValue;

			value = CSVLoader< CharTable > .instance.GetData()[chars[i]].health;
			value += ( int )( CSVLoader<MissionTable>.instance.GetData()[iMission].charLevel[i] * value );
			pc.SetHealth(value);

			if(attackAni)
			{
				// The weapon from the fixed table is parented to the first equip point with the
				// prefab's local pose copied. All four part levels are set to 1 before
				// UpdateParts.
				int weaponID = GetCharMainWeapon( chars[i] );

				if ( weaponID != -1 )
				{
					GameObject prefab_weapon = (GameObject)Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[weaponID].prefabPath );
					GameObject weapon = (GameObject)Instantiate( prefab_weapon ) as GameObject;

					// 캐릭터 위치/회전/크기 값 설정.
					if ( attackAni._equipPos1 )
					{
						weapon.transform.parent = attackAni._equipPos1;
						weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
						weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
						weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
						weapon.transform.localScale       = prefab_weapon.transform.localScale;
					}

					WeaponObject	weaponObject = weapon.GetComponent<WeaponObject>();

					weaponObject._partsLevel[ 0 ] = 1;
					weaponObject._partsLevel[ 1 ] = 1;
					weaponObject._partsLevel[ 2 ] = 1;
					weaponObject._partsLevel[ 3 ] = 1;
					weaponObject.UpdateParts();
				}

				attackAni.ResetEquip();
				
				// 스킬  처리
				foreach ( KeyValuePair< int, SkillTable.sData > data in 
					CSVLoader<SkillTable>.instance.GetData() )
				{
					// Scans every SkillTable row. The first row for this character with level 1 is
					// instantiated, given its table key as uID, added to the character and wired
					// to slot i's panel, and then the break ends the scan. Rows for the same
					// character at other levels do not stop it.
					if ( data.Value.charID == chars[i] )
					{
						// 레벨1인 스킬만 
						if ( data.Value.level == 1 )
						{
							// 스킬 로딩(GameObject)-> 소스코드(SkillObject)
							GameObject prefabSkill = null;
							prefabSkill = (GameObject)Resources.Load( data.Value.prefabPath );

							if( prefabSkill )
							{
								GameObject skillObj = (GameObject)Instantiate( prefabSkill ) as GameObject;
								skillObj.GetComponent< SkillObject >().uID = data.Key; 
								pc.AddSkill( skillObj );
                                // The panel of slot i is switched back on. Its skill button takes
                                // the skill's cooldown and duration as maxima, and the panel
                                // records the character, skill and controller.
                                _playerUI[i].SetActive(true);
								PlayerInfoUI kPlayerInfo = _playerUI[i].GetComponent< PlayerInfoUI >();
                                kPlayerInfo._SkillInfoUI.SetActive(true);
								kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._skill = skillObj.GetComponent< SkillObject >();
								kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxCoolTime = skillObj.GetComponent< SkillObject >()._fCoolTime;
								kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxDurationTime = skillObj.GetComponent< SkillObject >()._fDurationTime;
								kPlayerInfo.SetCharUID( chars[i] );
								kPlayerInfo.SetSkillUID( data.Key );
								kPlayerInfo._player = _pc[i].GetComponent< PlayerController >();
								
								// 리더 스킬 설명 Info UI 설정.
								if (MonoSingleton<Zombie>.instance.GetPlayMode () != E_PLAY_MODE.E_PLAY_MULTIPLAY)
								{
									int i_name_Id = CSVLoader<CharTable>.instance.GetData()[chars[i]].name_Id;
									string s_desc	= CSVLoader< GameTextTable>.instance.GetData()[i_name_Id].desc;
									string s_Skilllv	= "1";
								}
							}
							
							break;
						}
					}
				}	// 스킬 처리
			}
		}
	}

	/// <summary>
	/// 캐릭터 id 최대 2개의 파라미터
	/// </summary>
	public void NewPlayer ( Vector3 kSpawPos, int charID1, int charID2, int charID3, int charID4 )
	{
		// Uses the same packing of IDs as the ID-based pointer variant. Here the first packed
		// character itself becomes the driven leader, with a PCController whose UID is its
		// character ID, and the others become OPC members; no UserPointer object is made.
		_player = null;
		List<int> chars = new List<int>();
		if(charID1 > 0) chars.Add(charID1);
		if(charID2 > 0) chars.Add(charID2);
		if(charID3 > 0) chars.Add(charID3);
		if(charID4 > 0) chars.Add(charID4);
		_pc = new GameObject[chars.Count];
		GameObject prefab_char = null;
		for(int i=0; i<_pc.Length; ++i)
		{
			prefab_char = (GameObject)Resources.Load(CSVLoader<CharTable>.instance.GetData()[chars[i]].prefabPath);
			NavMeshAgent movetype = prefab_char.GetComponent< NavMeshAgent >();
			if(movetype)
				movetype.enabled = false;
			
			if( prefab_char )
			{
				_pc[i] = Instantiate(prefab_char) as GameObject;
			}
		}

		_playerIndex = 0;

		for( int i = 0; i < _pc.Length; i++ )
		{
			if( _pc[ i ] == null ) continue;

			// _playerIndex was set to 0 just above, so the first packed entry is always the leader
			// in this method.
			if( i == _playerIndex )
			{
				_pc[ i ].tag = "Player";

				_playerController = _pc[ i ].AddComponent< PCController >();
				_playerController.UID = chars[i];

				_player	= _pc[ i ];

				NavMeshAgent moveType = _player.GetComponent< NavMeshAgent >();
				if( moveType )
					moveType.enabled = false;

				_player.transform.localPosition = kSpawPos;
				_player.transform.Rotate( Vector3.up, 90.0f );

				if( moveType )
					moveType.enabled = true;
			}
			else
			{	
				_pc[ i ].tag = "OPC";

				SubPCController sub = _pc[ i ].AddComponent< SubPCController >();
				sub.UID = chars[i];
			}
		}


		// Member placement on the OPC child transforms, the panel reset, table-based stats, the
		// fixed weapon and the level-1 skill all follow the same rules as in the ID-based pointer
		// variant.
		if( _player )
		{
            GameObject[] opcObject = GameObject.FindGameObjectsWithTag( "OPC" );
			int squadPosNum = 1;
			Transform squadPos = null;

			for( int i = 0; i < opcObject.Length; i++ )
			{
                squadPos = _player.transform.FindChild("OPC" + squadPosNum);
                if (squadPos)
				{
					SubPCController opcCtrl = opcObject[ i ].GetComponent< SubPCController >();

					NavMeshAgent moveType = opcObject[ i ].GetComponent< NavMeshAgent >();
					if( moveType )
						moveType.enabled = false;

					opcCtrl._player = _player;
					opcCtrl._target = squadPos;
					if (opcCtrl.ai)
						opcCtrl.ai.vOffsetFollow = squadPos.position - kSpawPos;
					opcCtrl.StartAI();

					opcObject[ i ].transform.position = opcCtrl._target.position;

					squadPosNum++;

					if( moveType )
						moveType.enabled = true;
				}
			}
		}

		_playerUI = GameObject.FindGameObjectsWithTag( "UI_PLAYER" );
		System.Array.Sort( _playerUI, CompareObNames );

		foreach( GameObject obj in _playerUI )
		{
			obj.SetActive( false );
		}

		for(int i=0; i<_pc.Length; ++i)
		{
			if( _pc[ i ] == null ) continue;

			// Animation Type
			PlayerController.SetPlayerAni(_pc[i], chars[i]);
			AttackAnimation attackAni = _pc[i].GetComponent<AttackAnimation>();
			attackAni.ResetAni();

			PlayerController pc = _pc[i].GetComponent< PlayerController >();

            int iMission = MonoSingleton<Zombie>.instance.GetMission();

			int value = 0;
			value = CSVLoader <CharTable > .instance.GetData()[chars[i]].damage;
			// The mission-level scaling is the same truncated fraction: health 200 with charLevel
			// 0.5 becomes 300 a few lines below.
			value += ( int )( CSVLoader<MissionTable>.instance.GetData()[iMission].charLevel[i] * value );
			pc.SetAttck(value);

			float fValue = CSVLoader< CharTable > .instance.GetData()[chars[i]].defense;
			pc.SetDefense(fValue);

			fValue = CSVLoader< CharTable > .instance.GetData()[chars[i]].critical;
			pc.SetCritical(fValue);

			fValue = CSVLoader< CharTable > .instance.GetData()[chars[i]].speed;
			pc.speed = fValue;

			value = CSVLoader< CharTable > .instance.GetData()[chars[i]].health;
			value += ( int )( CSVLoader<MissionTable>.instance.GetData()[iMission].charLevel[i] * value );
			pc.SetHealth(value);
			
			// Equip
			if(attackAni)
			{
				int weaponID = GetCharMainWeapon( chars[i] );

				if ( weaponID != -1 )
				{
					GameObject prefab_weapon = (GameObject)Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[weaponID].prefabPath );
					GameObject weapon = (GameObject)Instantiate( prefab_weapon ) as GameObject;

					// 캐릭터 위치/회전/크기 값 설정.
					if ( attackAni._equipPos1 )
					{
						weapon.transform.parent = attackAni._equipPos1;
						weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
						weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
						weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
						weapon.transform.localScale       = prefab_weapon.transform.localScale;
					}

					WeaponObject	weaponObject = weapon.GetComponent<WeaponObject>();

					weaponObject._partsLevel[ 0 ] = 1;
					weaponObject._partsLevel[ 1 ] = 1;
					weaponObject._partsLevel[ 2 ] = 1;
					weaponObject._partsLevel[ 3 ] = 1;
					weaponObject.UpdateParts();
				}

				attackAni.ResetEquip();
				
				// 스킬  처리
				foreach ( KeyValuePair< int, SkillTable.sData > data in 
					CSVLoader<SkillTable>.instance.GetData() )
				{
					if ( data.Value.charID == chars[i] )
					{
						// 레벨1인 스킬만 
						if ( data.Value.level == 1 )
						{
							// 스킬 로딩(GameObject)-> 소스코드(SkillObject)
							GameObject prefabSkill = null;
							prefabSkill = (GameObject)Resources.Load( data.Value.prefabPath );

							if( prefabSkill )
							{
								GameObject skillObj = (GameObject)Instantiate( prefabSkill ) as GameObject;
								skillObj.GetComponent< SkillObject >().uID = data.Key; 
								pc.AddSkill( skillObj );
                                _playerUI[i].SetActive(true);
								PlayerInfoUI kPlayerInfo = _playerUI[i].GetComponent< PlayerInfoUI >();
                                kPlayerInfo._SkillInfoUI.SetActive(true);
								kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._skill = skillObj.GetComponent< SkillObject >();
								kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxCoolTime = skillObj.GetComponent< SkillObject >()._fCoolTime;
								kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxDurationTime = skillObj.GetComponent< SkillObject >()._fDurationTime;
								kPlayerInfo.SetCharUID( chars[i] );
								kPlayerInfo.SetSkillUID( data.Key );
								kPlayerInfo._player = _pc[i].GetComponent< PlayerController >();


								// 리더 스킬 설명 Info UI 설정.
								if (MonoSingleton<Zombie>.instance.GetPlayMode () != E_PLAY_MODE.E_PLAY_MULTIPLAY)
								{
									int i_name_Id = CSVLoader<CharTable>.instance.GetData()[chars[i]].name_Id;
									string s_desc	= CSVLoader< GameTextTable>.instance.GetData()[i_name_Id].desc;
									string s_Skilllv	= "1";
								}
							}

							break;
						}
					}
				}	// 스킬 처리
			}
		}
	}
	
	/// <summary>
	/// Builds the squad from the user's four slots, so _pc keeps four entries, with null for any
	/// slot whose GetSlotIndex is -1. Stats come from the slot's own values plus its talisman, and
	/// equipment comes from its item UIDs. A UserPointer object is the thing the player drives.
	/// </summary>
	public void NewPlayer_UserPointer ( Vector3 kSpawPos )
	{
		_player = null;
		_pc = new GameObject[4];
		_up = new GameObject();
		float fEquipPerformanceAttack = 0.0f;
		float fEquipPerformanceDefence = 0.0f;
		float fEquipPerformanceHp = 0.0f;


		// 캐릭 생성.
		GameObject prefab_char = null;
		for( int i = 0; i < 4; i++ )
		{
			if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(i) != -1)
			{
				prefab_char = ( GameObject ) Resources.Load( CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].prefabPath );

				NavMeshAgent moveType = prefab_char.GetComponent< NavMeshAgent >();
				if( moveType )
				{
					moveType.enabled = false;
				}
			
				if( prefab_char )
				{
					_pc[ i ] = Instantiate( prefab_char ) as GameObject;
				}
			}

		}
		
		// The three equipment multipliers are scaled by 0.01 here, so a stored value of 10 would
		// become 0.10 in the value-plus-fraction steps below.
		fEquipPerformanceAttack *= 0.01f;
		fEquipPerformanceDefence *= 0.01f;
		fEquipPerformanceHp *= 0.01f;

		prefab_char = (GameObject)Resources.Load("Prefab/pc/UserPointer");
   
        NavMeshAgent moveType_Pointer = prefab_char.GetComponent<NavMeshAgent>();
        if ( moveType_Pointer )
            moveType_Pointer.enabled = ( false );
        if ( prefab_char )
        {
            _up = Instantiate( prefab_char ) as GameObject;
		}


		for( int i = 0; i < _pc.Length; i++ )
		{
			if( _pc[ i ] == null ) continue;
			
			_pc[ i ].tag = "OPC";

			// In survival, a slot whose carried-over HP in ZombieWave is 0 has its AI put straight
			// into the dead state before its controller is added.
			if( MonoSingleton<Zombie>.instance.MODEIsSURVIVAL() && MonoSingleton<ZombieWave>.instance.pcCurHP[i] == 0 )
			{
				AI_BASE dummy = _pc [i].GetComponent< AI_BASE > ();
				if( dummy )
				{
					dummy.ChangeStateImmediate( AI_BASE.AISTATE.DEAD );
				}
			}
			
			SubPCController sub = _pc[ i ].AddComponent<SubPCController>();
			sub.UID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;

			sub._ReaderInfo = _up.GetComponent<SquadInfo>();

			if ( CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].sex == 0 )
			{
				sub._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_m" );
			}
			else
			{
				sub._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_f" );
			}

			// Slot 0 receives the leader flag among the members; the player still drives _up.
			if(i == 0)
				sub.IsLeader = true;
		}
		
		// 잘못한 변경으로 인한 수정
		if(_up != null)
		{
			_up.tag = "Player";
			
			_playerController = _up.AddComponent< PCController >();
			_playerController.UID = -1;
			
			_player	= _up;

			NavMeshAgent moveType = _player.GetComponent< NavMeshAgent >();
			if( moveType )
				moveType.enabled = false;

			// The driven object stands 0.5 units toward negative X from the spawn point.
			_player.transform.localPosition = kSpawPos + new Vector3( -0.5f, 0.0f, 0.0f );
			_player.transform.Rotate( Vector3.up, 90.0f );

			if( moveType )
				moveType.enabled = true;
		}

		if( _player )
		{
			GameObject[] opcObject = GameObject.FindGameObjectsWithTag( "OPC" );
			int squadPosNum = 1;
			Transform squadPos = null;
			// Fixed formation around the spawn point, scaled by 1.5: entry 0 at (0,0,0), entry 1
			// at (-1.5,0,0), entry 2 at about (1.06,0,-1.06) and entry 3 at about (1.06,0,1.05).
			// The i-th object from the tag search takes entry i.
			float _gSquardFormationWidth = 1.5f;
			Vector3[] squardposes = new Vector3[ 4 ];
			squardposes[ 0 ] = new Vector3( 0.0f * _gSquardFormationWidth, 0.0f, 0.0f * _gSquardFormationWidth );
			squardposes[ 1 ] = new Vector3( -1.0f * _gSquardFormationWidth, 0.0f, 0.0f * _gSquardFormationWidth );
			squardposes[ 2 ] = new Vector3( 0.707f * _gSquardFormationWidth, 0.0f, -0.707f * _gSquardFormationWidth );
			squardposes[ 3 ] = new Vector3( 0.707f * _gSquardFormationWidth, 0.0f, 0.7f * _gSquardFormationWidth );

            for (int i = 0; i < opcObject.Length; i++)
            {
                    opcObject[i].transform.position = kSpawPos + squardposes[i];
                    SubPCController opcCtrl = opcObject[i].GetComponent<SubPCController>();
                    if (opcCtrl && opcCtrl.ai)
                    {
                        // Members stand at spawn + entry while the driven object stands at spawn −
                        // (0.5,0,0), so the offset relative to it is entry + (0.5,0,0); entry 1,
                        // for example, gives (-1.0,0,0).
                        opcCtrl.ai.vOffsetFollow = squardposes[i] + new Vector3(0.5f, 0.0f, 0.0f);
                    }
            }
		}

		// 현재 플레이어 UI 세팅.
		_playerUI = GameObject.FindGameObjectsWithTag( "UI_PLAYER" );
		System.Array.Sort( _playerUI, CompareObNames );
		
		for (int i = 0; i < _pc.Length; i++)
		{
			if( _pc[ i ] == null ) continue;

			// Animation Type
			PlayerController.SetPlayerAni(_pc[i], MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID);

			AttackAnimation attackAni = _pc[i].GetComponent<AttackAnimation>();
			attackAni.ResetAni();

			PlayerController pc = _pc[i].GetComponent< PlayerController >();

			int value = 0;

			// Attack, defense and HP follow one rule. Take the slot's point value, add the
			// talisman's matching stat when a talisman is equipped (UID above -1), multiply by the
			// character's growth factor, truncate, and add the slot's base. For example, base 50,
			// points 10, talisman 4 and damageUp 2.5 give 50 + (int)(14 × 2.5) = 85.
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._attackPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._att;
			}
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._attack + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].damageUp );
            value += (int)(value * fEquipPerformanceAttack);
			pc.SetAttck(value);

			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._defensePoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._def;
			}
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._defence + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].defenseUp );
            value += (int)(value * fEquipPerformanceDefence);
			pc.SetDefense(value);

			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._criticalPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._cri;
			}
			// Critical and speed use the same point, talisman and growth rule but skip the
			// equipment-fraction step applied to attack, defense and HP.
			pc.SetCritical( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._critical + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].criticalUp ) );

			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._speedPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._agi;
			}
			pc.speed = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._speed + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].speedUp );

			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._hpPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._hp;
			}
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._hp + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].healthUp );
            value += (int)(value * fEquipPerformanceHp);
			pc.SetHealth(value);

			// The bullet UID is copied from the slot so the character uses the ammunition equipped
			// there.
			pc.bulletUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._bulletUID;

			// Equip
			if(attackAni)
			{

				// Weapon 1 is stored as an item UID, and its WeaponTable entry decides placement:
				// equipPos 1 uses the first point, 2 the second, and 3 both, with a separate
				// instance in each. A part level is 2 when the item has a part UID above 0 in that
				// position, otherwise 1.
				if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID > 0 )
				{
					GameObject prefab_weapon = null;
					int weaponID = ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._weaponID;
					prefab_weapon = ( GameObject ) Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[weaponID].prefabPath );
					if ( attackAni._equipPos1 )
					{
						if ( ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 1 ) || ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 3 ) )
						{
							GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;

							weapon.transform.parent = attackAni._equipPos1;
							weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
							weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
							weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
							weapon.transform.localScale       = prefab_weapon.transform.localScale;

							WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();

							weaponObject.weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID;

							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts0UID > 0 )
							{
								weaponObject._partsLevel[ 0 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 0 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts1UID > 0 )
							{
								weaponObject._partsLevel[ 1 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 1 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts2UID > 0 )
							{
								weaponObject._partsLevel[ 2 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 2 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts3UID > 0 )
							{
								weaponObject._partsLevel[ 3 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 3 ] = 1;
							}
							weaponObject.UpdateParts();
						}
					}
					// For equipPos 3 this is the second instance of the same weapon, so it carries
					// weapon 1's UID and parts.
					if ( attackAni._equipPos2 )
					{
						if ( ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 2 ) || ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 3 ) )
						{
							GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;

							weapon.transform.parent = attackAni._equipPos2;
							weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
							weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
							weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
							weapon.transform.localScale       = prefab_weapon.transform.localScale;

							WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();

							weaponObject.weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID;

							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts0UID > 0 )
							{
								weaponObject._partsLevel[ 0 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 0 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts1UID > 0 )
							{
								weaponObject._partsLevel[ 1 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 1 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts2UID > 0 )
							{
								weaponObject._partsLevel[ 2 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 2 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts3UID > 0 )
							{
								weaponObject._partsLevel[ 3 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 3 ] = 1;
							}
							weaponObject.UpdateParts();
						}
					}
				}

				// Weapon 2's prefab comes from its item's WeaponTable entry and is attached only
				// when the second equip point exists. Its part levels use the same rule as weapon
				// 1's.
				if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID > 0 )
				{
					GameObject prefab_weapon = null;
					prefab_weapon = ( GameObject ) Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._weaponID].prefabPath );
					GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;

					// 캐릭터 위치/회전/크기 값 설정.
					if ( attackAni._equipPos2 )
					{
						weapon.transform.parent = attackAni._equipPos2;
						weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
						weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
						weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
						weapon.transform.localScale       = prefab_weapon.transform.localScale;
					}

					WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();

					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts0UID > 0 )
					{
						weaponObject._partsLevel[ 0 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 0 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts1UID > 0 )
					{
						weaponObject._partsLevel[ 1 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 1 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts2UID > 0 )
					{
						weaponObject._partsLevel[ 2 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 2 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts3UID > 0 )
					{
						weaponObject._partsLevel[ 3 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 3 ] = 1;
					}
					weaponObject.UpdateParts();
				}

				// ResetEquip is called after both weapons have been handled and before the skill
				// is set up.
				attackAni.ResetEquip();
				
				// 스킬  처리
				if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID > 0 )
				{
					// 스킬 로딩(GameObject)-> 소스코드(SkillObject)
					GameObject prefabSkill = null;
					// The skill comes directly from the slot's skill ID. The panel's skill button
					// also receives the SquadInfo from _up, so the button can reach the whole
					// squad.
					prefabSkill = (GameObject)Resources.Load( CSVLoader<SkillTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID].prefabPath );

					if( prefabSkill )
					{
						GameObject skillObj = (GameObject)Instantiate( prefabSkill ) as GameObject;
						skillObj.GetComponent< SkillObject >().uID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID; 
						pc.AddSkill( skillObj );

						PlayerInfoUI kPlayerInfo = _playerUI[i].GetComponent< PlayerInfoUI >();

						kPlayerInfo._SkillInfoUI.SetActive(true);
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._skill = skillObj.GetComponent< SkillObject >();
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxCoolTime = skillObj.GetComponent< SkillObject >()._fCoolTime;
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxDurationTime = skillObj.GetComponent< SkillObject >()._fDurationTime;
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._SquadInfo = _up.GetComponent<SquadInfo>();

						kPlayerInfo.SetCharUID( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID );
						kPlayerInfo.SetSkillUID( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID );
						kPlayerInfo._player = _pc[i].GetComponent< PlayerController >();
						
						// 리더 스킬 설명 Info UI 설정.
						if (MonoSingleton<Zombie>.instance.GetPlayMode () != E_PLAY_MODE.E_PLAY_MULTIPLAY)
						{
							int i_name_Id = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].name_Id;
							string s_desc	= CSVLoader< GameTextTable>.instance.GetData()[i_name_Id].desc;
							string s_Skilllv	= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._level.ToString();
						}
					}
				}	// 스킬 처리

				// Survival carries HP between waves: a recorded value of 0 or more becomes the
				// current energy, and a value of exactly 0 also deactivates the character.
				if(MonoSingleton<Zombie>.instance.MODEIsSURVIVAL())
				{
					if(MonoSingleton<ZombieWave>.instance.pcCurHP[i] >= 0)
						pc.SetEnergy(MonoSingleton<ZombieWave>.instance.pcCurHP[i]);

					if(MonoSingleton<ZombieWave>.instance.pcCurHP[i] == 0)
					{
						pc.gameObject.SetActive(false);
					}
				}
			}

			// Set bonuses from TalismanSetEffect are added once per character after all slot
			// stats: HP goes on top of the maximum energy, CBT onto attack, and MRK onto critical.
			pc.SetHealth( ( int )( pc.GetMaxEnergy() + MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.HP ) );
			pc.SetAttck( pc.GetAttck()+ MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.CBT );
			pc.SetCritical( pc.GetCritical() + MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.MRK );
		}
	}

	/// <summary>
	/// Builds the squad the same way as the slot-based pointer variant, with two differences. The
	/// instant-dead check applies in multiplay instead of survival, and at the end every filled
	/// slot other than 0 is set standing.
	/// </summary>
	public void NewPlayer_UserPointer_SingleMode ( Vector3 kSpawPos )
	{
		_player = null;
		_pc = new GameObject[4];
		_up = new GameObject();
		float fEquipPerformanceAttack = 0.0f;
		float fEquipPerformanceDefence = 0.0f;
		float fEquipPerformanceHp = 0.0f;


		// 캐릭 생성.
		GameObject prefab_char = null;
		for( int i = 0; i < 4; i++ )
		{
			if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(i) != -1)
			{
				prefab_char = ( GameObject ) Resources.Load( CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].prefabPath );
				
				NavMeshAgent moveType = prefab_char.GetComponent< NavMeshAgent >();
				if( moveType )
				{
					moveType.enabled = false;
				}
				
				if( prefab_char )
				{
					_pc[ i ] = Instantiate( prefab_char ) as GameObject;
				}
			}
			
		}

		prefab_char = (GameObject)Resources.Load("Prefab/pc/UserPointer");

		NavMeshAgent moveType_Pointer = prefab_char.GetComponent<NavMeshAgent>();
		if ( moveType_Pointer )
			moveType_Pointer.enabled = ( false );
		if ( prefab_char )
		{
			_up = Instantiate( prefab_char ) as GameObject;
		}


		for( int i = 0; i < _pc.Length; i++ )
		{
			if( _pc[ i ] == null ) continue;
			
			_pc[ i ].tag = "OPC";
			
			// A multiplay slot recorded at HP 0 starts with its AI already dead.
			if( MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY() && MonoSingleton<ZombieWave>.instance.pcCurHP[i] == 0 )
			{
				AI_BASE dummy = _pc [i].GetComponent< AI_BASE > ();
				if( dummy )
				{
					dummy.ChangeStateImmediate( AI_BASE.AISTATE.DEAD );
				}
			}
			
			SubPCController sub = _pc[ i ].AddComponent<SubPCController>();
			sub.UID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;

			sub._ReaderInfo = _up.GetComponent<SquadInfo>();

			if ( CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].sex == 0 )
			{
				sub._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_m" );
			}
			else
			{
				sub._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_f" );
			}
			
			if(i == 0)
				sub.IsLeader = true;
		}
		
		// 잘못한 변경으로 인한 수정
		if(_up != null)
		{
			_up.tag = "Player";
			
			_playerController = _up.AddComponent< PCController >();
			_playerController.UID = -1;
			
			_player	= _up;
			
			NavMeshAgent moveType = _player.GetComponent< NavMeshAgent >();
			if( moveType )
				moveType.enabled = false;
			
			_player.transform.localPosition = kSpawPos + new Vector3( -0.5f, 0.0f, 0.0f );
			_player.transform.Rotate( Vector3.up, 90.0f );
			
			if( moveType )
				moveType.enabled = true;
		}
		
		if( _player )
		{
			GameObject[] opcObject = GameObject.FindGameObjectsWithTag( "OPC" );
			int squadPosNum = 1;
			Transform squadPos = null;
			float _gSquardFormationWidth = 1.5f;
			Vector3[] squardposes = new Vector3[ 4 ];
			squardposes[ 0 ] = new Vector3( 0.0f * _gSquardFormationWidth, 0.0f, 0.0f * _gSquardFormationWidth );
			squardposes[ 1 ] = new Vector3( -1.0f * _gSquardFormationWidth, 0.0f, 0.0f * _gSquardFormationWidth );
			squardposes[ 2 ] = new Vector3( 0.707f * _gSquardFormationWidth, 0.0f, -0.707f * _gSquardFormationWidth );
			squardposes[ 3 ] = new Vector3( 0.707f * _gSquardFormationWidth, 0.0f, 0.7f * _gSquardFormationWidth );
			
			for (int i = 0; i < opcObject.Length; i++)
			{
				// Members take the same four formation entries, with the +0.5 X correction for the
				// offset of the driven object.
				opcObject[i].transform.position = kSpawPos + squardposes[i];
				SubPCController opcCtrl = opcObject[i].GetComponent<SubPCController>();
				if (opcCtrl && opcCtrl.ai)
				{
					opcCtrl.ai.vOffsetFollow = squardposes[i] + new Vector3(0.5f, 0.0f, 0.0f);
				}
			}
		}
		
		// 현재 플레이어 UI 세팅.
		_playerUI = GameObject.FindGameObjectsWithTag( "UI_PLAYER" );
		System.Array.Sort( _playerUI, CompareObNames );
		
		for (int i = 0; i < _pc.Length; i++)
		{
			if( _pc[ i ] == null ) continue;
			
			// Animation Type
			PlayerController.SetPlayerAni(_pc[i], MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID);
			
			AttackAnimation attackAni = _pc[i].GetComponent<AttackAnimation>();
			attackAni.ResetAni();
			
			PlayerController pc = _pc[i].GetComponent< PlayerController >();
			
			int value = 0;
			
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._attackPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._att;
			}
			// Stats use the point, talisman and growth rule described for the slot-based pointer
			// variant.
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._attack + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].damageUp );
			value += (int)(value * fEquipPerformanceAttack);
			pc.SetAttck(value);
			
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._defensePoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._def;
			}
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._defence + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].defenseUp );
			value += (int)(value * fEquipPerformanceDefence);
			pc.SetDefense(value);
			
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._criticalPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._cri;
			}
			pc.SetCritical( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._critical + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].criticalUp ) );
			
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._speedPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._agi;
			}
			pc.speed = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._speed + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].speedUp );
			
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._hpPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._hp;
			}
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._hp + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].healthUp );
			value += (int)(value * fEquipPerformanceHp);
			pc.SetHealth(value);
			
			pc.bulletUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._bulletUID;
			
			// Equip
			if(attackAni)
			{
				
				if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID > 0 )
				{
					GameObject prefab_weapon = null;
					int weaponID = ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._weaponID;
					prefab_weapon = ( GameObject ) Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[weaponID].prefabPath );
					if ( attackAni._equipPos1 )
					{
						if ( ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 1 ) || ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 3 ) )
						{
							GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;
							
							weapon.transform.parent = attackAni._equipPos1;
							weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
							weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
							weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
							weapon.transform.localScale       = prefab_weapon.transform.localScale;
							
							WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();
							
							weaponObject.weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID;
							
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts0UID > 0 )
							{
								weaponObject._partsLevel[ 0 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 0 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts1UID > 0 )
							{
								weaponObject._partsLevel[ 1 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 1 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts2UID > 0 )
							{
								weaponObject._partsLevel[ 2 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 2 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts3UID > 0 )
							{
								weaponObject._partsLevel[ 3 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 3 ] = 1;
							}
							weaponObject.UpdateParts();
						}
					}
					if ( attackAni._equipPos2 )
					{
						if ( ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 2 ) || ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 3 ) )
						{
							GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;
							
							weapon.transform.parent = attackAni._equipPos2;
							weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
							weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
							weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
							weapon.transform.localScale       = prefab_weapon.transform.localScale;
							
							WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();
							
							weaponObject.weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID;
							
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts0UID > 0 )
							{
								weaponObject._partsLevel[ 0 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 0 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts1UID > 0 )
							{
								weaponObject._partsLevel[ 1 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 1 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts2UID > 0 )
							{
								weaponObject._partsLevel[ 2 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 2 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts3UID > 0 )
							{
								weaponObject._partsLevel[ 3 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 3 ] = 1;
							}
							weaponObject.UpdateParts();
						}
					}
				}
				
				if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID > 0 )
				{
					GameObject prefab_weapon = null;
					prefab_weapon = ( GameObject ) Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._weaponID].prefabPath );
					GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;
					
					// 캐릭터 위치/회전/크기 값 설정.
					if ( attackAni._equipPos2 )
					{
						weapon.transform.parent = attackAni._equipPos2;
						weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
						weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
						weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
						weapon.transform.localScale       = prefab_weapon.transform.localScale;
					}
					
					WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();
					
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts0UID > 0 )
					{
						weaponObject._partsLevel[ 0 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 0 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts1UID > 0 )
					{
						weaponObject._partsLevel[ 1 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 1 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts2UID > 0 )
					{
						weaponObject._partsLevel[ 2 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 2 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts3UID > 0 )
					{
						weaponObject._partsLevel[ 3 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 3 ] = 1;
					}
					weaponObject.UpdateParts();
				}
				
				attackAni.ResetEquip();
				
				// 스킬  처리
				if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID > 0 )
				{
					// 스킬 로딩(GameObject)-> 소스코드(SkillObject)
					GameObject prefabSkill = null;
					prefabSkill = (GameObject)Resources.Load( CSVLoader<SkillTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID].prefabPath );
					
					if( prefabSkill )
					{
						GameObject skillObj = (GameObject)Instantiate( prefabSkill ) as GameObject;
						skillObj.GetComponent< SkillObject >().uID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID; 
						pc.AddSkill( skillObj );
						
						PlayerInfoUI kPlayerInfo = _playerUI[i].GetComponent< PlayerInfoUI >();
						
						kPlayerInfo._SkillInfoUI.SetActive(true);
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._skill = skillObj.GetComponent< SkillObject >();
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxCoolTime = skillObj.GetComponent< SkillObject >()._fCoolTime;
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxDurationTime = skillObj.GetComponent< SkillObject >()._fDurationTime;
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._SquadInfo = _up.GetComponent<SquadInfo>();
						
						kPlayerInfo.SetCharUID( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID );
						kPlayerInfo.SetSkillUID( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID );
						kPlayerInfo._player = _pc[i].GetComponent< PlayerController >();
						
						// 리더 스킬 설명 Info UI 설정.
						if (MonoSingleton<Zombie>.instance.GetPlayMode () != E_PLAY_MODE.E_PLAY_MULTIPLAY)
						{
							int i_name_Id = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].name_Id;
							string s_desc	= CSVLoader< GameTextTable>.instance.GetData()[i_name_Id].desc;
							string s_Skilllv	= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._level.ToString();
						}
					}
				}	// 스킬 처리
				
				if(MonoSingleton<Zombie>.instance.MODEIsSURVIVAL())
				{
					if(MonoSingleton<ZombieWave>.instance.pcCurHP[i] >= 0)
						pc.SetEnergy(MonoSingleton<ZombieWave>.instance.pcCurHP[i]);
					
					if(MonoSingleton<ZombieWave>.instance.pcCurHP[i] == 0)
					{
						pc.gameObject.SetActive(false);
					}
				}
			}
			
			pc.SetHealth( ( int )( pc.GetMaxEnergy() + MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.HP ) );
			pc.SetAttck( pc.GetAttck()+ MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.CBT );
			pc.SetCritical( pc.GetCritical() + MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.MRK );
		}

		// Slot 0 holds the leader flag, so only the other filled slots are set standing.
		for( int i = 0; i < _pc.Length; ++i )
		{
			if( i != 0 && _pc[ i ] != null )
			{
				_pc[i].GetComponent<SubPCController>().SetSquardStand( true );
			}
		}
	}

	public void NewPlayer ( Vector3 kSpawPos )
	{
		// In this slot-based build one character is driven directly, with no UserPointer.
		_player = null;
		_pc = new GameObject[4];
		float fEquipPerformanceAttack = 0.0f;
		float fEquipPerformanceDefence = 0.0f;
		float fEquipPerformanceHp = 0.0f;

		// 캐릭 생성.
		GameObject prefab_char = null;
		for( int i = 0; i < 4; i++ )
		{
			if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(i) != -1)
			{
				prefab_char = ( GameObject ) Resources.Load( CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].prefabPath );

				NavMeshAgent moveType = prefab_char.GetComponent< NavMeshAgent >();
				if( moveType )
				{
					moveType.enabled = false;
				}
				
				if( prefab_char )
				{
					_pc[ i ] = Instantiate( prefab_char ) as GameObject;
				}
			}

		}

		// 메인 캐릭터가 없는 경우 다른 캐릭중 하나를 대입.
		if( _pc[ _playerIndex ] == null )
		{
			// If the slot chosen by Start's GetLeaderIndex is empty, the first filled slot becomes
			// the leader: leader index 2 empty with slots 0 and 3 filled picks 0. With every slot
			// empty the index is kept and no player is created.
			for( int i = 0; i < _pc.Length; i++ )
			{
				if( _pc[ i ] != null )
				{
					_playerIndex = i;
					break;
				}
			}
		}

		for( int i = 0; i < _pc.Length; i++ )
		{
			if( _pc[ i ] == null ) continue;

			// Multiplay slots recorded at HP 0 start with their AI dead.
			if( MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY() && MonoSingleton<ZombieWave>.instance.pcCurHP[i] == 0 )
			{
				AI_BASE dummy = _pc [i].GetComponent< AI_BASE > ();
				if( dummy )
				{
					dummy.ChangeStateImmediate( AI_BASE.AISTATE.DEAD );
				}
			}
			
			// The leader slot is tagged Player and gets a PCController with its character ID, the
			// spawn position with the agent off during the move, and a death sound by sex.
			if( i == _playerIndex )
			{
				_pc[ i ].tag = "Player";

				_playerController = _pc[ i ].AddComponent< PCController >();
				_playerController.UID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;
				
				_player	= _pc[ i ];

				NavMeshAgent moveType = _player.GetComponent< NavMeshAgent >();
				if( moveType )
					moveType.enabled = false;

				_player.transform.localPosition = kSpawPos;
				_player.transform.Rotate( Vector3.up, 90.0f );

				if( moveType )
					moveType.enabled = true;

				if ( CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].sex == 0 )
				{
					_playerController._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_m" );
				}
				else
				{
					_playerController._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_f" );
				}
			}
			else
			{	
				// Every other filled slot becomes an OPC member with its own UID and death sound.
				_pc[ i ].tag = "OPC";

				SubPCController sub = _pc[ i ].AddComponent<SubPCController>();
				sub.UID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;
				if ( CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].sex == 0 )
				{
					sub._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_m" );
				}
				else
				{
					sub._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_f" );
				}
			}
		}


		if( _player )
		{
			GameObject[] opcObject = GameObject.FindGameObjectsWithTag( "OPC" );
			int squadPosNum = 1;
			Transform squadPos = null;

			for( int i = 0; i < opcObject.Length; i++ )
			{
				// Members are placed on the leader's OPC1, OPC2 and following children, and their
				// follow offsets are measured from the spawn point.
				squadPos = _player.transform.FindChild( "OPC" + squadPosNum );
				if( squadPos )
				{
					SubPCController opcCtrl = opcObject[ i ].GetComponent< SubPCController >();

					NavMeshAgent moveType = opcObject[ i ].GetComponent< NavMeshAgent >();
					if( moveType )
						moveType.enabled = false;

					opcCtrl._player = _player;
					opcCtrl._target = squadPos;
					if (opcCtrl.ai)
						opcCtrl.ai.vOffsetFollow = squadPos.position - kSpawPos;
					opcCtrl.StartAI();

					opcObject[ i ].transform.position = opcCtrl._target.position;

					squadPosNum++;

					if( moveType )
						moveType.enabled = true;
				}
			}
		}

		// 현재 플레이어 UI 세팅.
		_playerUI = GameObject.FindGameObjectsWithTag( "UI_PLAYER" );
		System.Array.Sort( _playerUI, CompareObNames );

		for(int i=0; i<_pc.Length; ++i)
		{
			if( _pc[ i ] == null ) continue;

			// Animation Type
			PlayerController.SetPlayerAni(_pc[i], MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID);

			AttackAnimation attackAni = _pc[i].GetComponent<AttackAnimation>();
			attackAni.ResetAni();

			PlayerController pc = _pc[i].GetComponent< PlayerController >();

			int value = 0;
            
			// Stats follow the same point, talisman and growth rule; the set bonuses are added
			// after equipment at the end of each slot.
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._attackPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._att;
			}
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._attack + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].damageUp );
            value += (int)(value * fEquipPerformanceAttack);
            pc.SetAttck(value);

			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._defensePoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._def;
			}
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._defence + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].defenseUp );
			value += (int)(value * fEquipPerformanceDefence);
			pc.SetDefense(value);

			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._criticalPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._cri;
			}
			pc.SetCritical( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._critical + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].criticalUp ) );

			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._speedPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._agi;
			}
			pc.speed = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._speed + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].speedUp );

			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._hpPoint;
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID > -1 )
			{
				value += ( ( TalismanItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._talismanUID ] )._hp;
			}
			value = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._hp + ( int ) ( value * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].healthUp );
			value += (int)(value * fEquipPerformanceHp);
			pc.SetHealth(value);

			pc.bulletUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._bulletUID;

			// Equip
			if(attackAni)
			{

				if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID > 0 )
				{
					GameObject prefab_weapon = null;
					int weaponID = ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._weaponID;
					prefab_weapon = ( GameObject ) Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[weaponID].prefabPath );
					if ( attackAni._equipPos1 )
					{
						// equipPos 1 or 3 attaches weapon 1 to the first point. The check below
						// attaches a second copy to the second point for 2 or 3.
						if ( ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 1 ) || ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 3 ) )
						{
							GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;

							weapon.transform.parent = attackAni._equipPos1;
							weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
							weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
							weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
							weapon.transform.localScale       = prefab_weapon.transform.localScale;

							WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();

							weaponObject.weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID;

							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts0UID > 0 )
							{
								weaponObject._partsLevel[ 0 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 0 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts1UID > 0 )
							{
								weaponObject._partsLevel[ 1 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 1 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts2UID > 0 )
							{
								weaponObject._partsLevel[ 2 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 2 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts3UID > 0 )
							{
								weaponObject._partsLevel[ 3 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 3 ] = 1;
							}
							weaponObject.UpdateParts();
						}
					}
					if ( attackAni._equipPos2 )
					{
						if ( ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 2 ) || ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 3 ) )
						{
							GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;

							weapon.transform.parent = attackAni._equipPos2;
							weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
							weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
							weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
							weapon.transform.localScale       = prefab_weapon.transform.localScale;

							WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();
							weaponObject.weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID;
							
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts0UID > 0 )
							{
								weaponObject._partsLevel[ 0 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 0 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts1UID > 0 )
							{
								weaponObject._partsLevel[ 1 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 1 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts2UID > 0 )
							{
								weaponObject._partsLevel[ 2 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 2 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts3UID > 0 )
							{
								weaponObject._partsLevel[ 3 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 3 ] = 1;
							}
							weaponObject.UpdateParts();
						}
					}
				}

				if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID > 0 )
				{
					GameObject prefab_weapon = null;
					prefab_weapon = ( GameObject ) Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._weaponID].prefabPath );
					GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;

					// 캐릭터 위치/회전/크기 값 설정.
					if ( attackAni._equipPos2 )
					{
						weapon.transform.parent = attackAni._equipPos2;
						weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
						weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
						weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
						weapon.transform.localScale       = prefab_weapon.transform.localScale;
					}

					WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();

					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts0UID > 0 )
					{
						weaponObject._partsLevel[ 0 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 0 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts1UID > 0 )
					{
						weaponObject._partsLevel[ 1 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 1 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts2UID > 0 )
					{
						weaponObject._partsLevel[ 2 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 2 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts3UID > 0 )
					{
						weaponObject._partsLevel[ 3 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 3 ] = 1;
					}
					weaponObject.UpdateParts();
				}

				attackAni.ResetEquip();
				
				// 스킬  처리
				if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID > 0 )
				{
					// 스킬 로딩(GameObject)-> 소스코드(SkillObject)
					GameObject prefabSkill = null;
					prefabSkill = (GameObject)Resources.Load( CSVLoader<SkillTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID].prefabPath );

					if( prefabSkill )
					{
						GameObject skillObj = (GameObject)Instantiate( prefabSkill ) as GameObject;
						skillObj.GetComponent< SkillObject >().uID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID; 
						pc.AddSkill( skillObj );

						PlayerInfoUI kPlayerInfo = _playerUI[i].GetComponent< PlayerInfoUI >();

						kPlayerInfo._SkillInfoUI.SetActive(true);
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._skill = skillObj.GetComponent< SkillObject >();
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxCoolTime = skillObj.GetComponent< SkillObject >()._fCoolTime;
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxDurationTime = skillObj.GetComponent< SkillObject >()._fDurationTime;
						// The skill button is given _up's SquadInfo. This variant never creates
						// _up, so the lookup runs on whatever _up holds from an earlier pointer
						// build, if anything.
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._SquadInfo = _up.GetComponent<SquadInfo>();
						
						kPlayerInfo.SetCharUID( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID );
						kPlayerInfo.SetSkillUID( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID );
						kPlayerInfo._player = _pc[i].GetComponent< PlayerController >();


						// 리더 스킬 설명 Info UI 설정.
						if (MonoSingleton<Zombie>.instance.GetPlayMode () != E_PLAY_MODE.E_PLAY_MULTIPLAY)
						{
							int i_name_Id = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].name_Id;
							string s_desc	= CSVLoader< GameTextTable>.instance.GetData()[i_name_Id].desc;
							string s_Skilllv	= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._level.ToString();
						}
					}
				}	// 스킬 처리
			}

			pc.SetHealth( ( int )( pc.GetMaxEnergy() + MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.HP ) );
			pc.SetAttck( pc.GetAttck()+ MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.CBT );
			pc.SetCritical( pc.GetCritical() + MonoSingleton<UserDataMgr>.instance.TalismanSetEffect.MRK );
		}
	}
	
	/// <summary>
	/// Slot-based build with the same leader choice as NewPlayer. Stats come through SetPlayerStat,
	/// members use a three-point formation, and the squad passive bonuses are gathered from each
	/// slot's ReaderSkillTable row.
	/// </summary>
	public void NewPlayer_S2 ( Vector3 kSpawPos )
	{
		_player = null;
		_pc = new GameObject[4];

		// 캐릭 생성.
		GameObject prefab_char = null;
		for( int i = 0; i < 4; i++ )
		{
			if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(i) != -1)
			{
				prefab_char = ( GameObject ) Resources.Load( CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].prefabPath );

				NavMeshAgent moveType = prefab_char.GetComponent< NavMeshAgent >();
				if( moveType )
				{
					moveType.enabled = false;
				}
				
				if( prefab_char )
				{
					_pc[ i ] = Instantiate( prefab_char ) as GameObject;
				}
			}

		}

		// 메인 캐릭터가 없는 경우 다른 캐릭중 하나를 대입.
		if( _pc[ _playerIndex ] == null )
		{
			for( int i = 0; i < _pc.Length; i++ )
			{
				if( _pc[ i ] != null )
				{
					_playerIndex = i;
					break;
				}
			}
		}

		for( int i = 0; i < _pc.Length; i++ )
		{
			if( _pc[ i ] == null ) continue;
			
			if( i == _playerIndex )
			{
				_pc[ i ].tag = "Player";

				_playerController = _pc[ i ].AddComponent< PCController >();
				_playerController.UID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;

				// _DType is the controller's own type value cast to ATTACKTYPE.
				_playerController._DType = (PlayerController.ATTACKTYPE)_playerController.type;

				_player	= _pc[ i ];

				NavMeshAgent moveType = _player.GetComponent< NavMeshAgent >();
				if( moveType )
					moveType.enabled = false;

				_player.transform.localPosition = kSpawPos;
				_player.transform.Rotate( Vector3.up, 90.0f );

				if( moveType )
					moveType.enabled = true;

				if ( CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].sex == 0 )
				{
					_playerController._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_m" );
				}
				else
				{
					_playerController._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_f" );
				}
				
				// The leader's AI_SQUAD_NORMAL is given the driven controller.
				_pc[i].GetComponent<AI_SQUAD_NORMAL>().PcController = _playerController;
			}
			else
			{	
				_pc[ i ].tag = "OPC";

				SubPCController sub = _pc[ i ].AddComponent<SubPCController>();
				sub.UID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;
				// A member's attack type is read from _playerController as it stands at this point
				// in the loop.
				sub._DType = (PlayerController.ATTACKTYPE)_playerController.type;

				if ( CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID].sex == 0 )
				{
					sub._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_m" );
				}
				else
				{
					sub._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_f" );
				}
			}
			
			
		}


		if( _player )
		{
			GameObject[] opcObject = GameObject.FindGameObjectsWithTag( "OPC" );
			// Formation with width 1.5: entry 0 at about (-1.06,0,1.06), entry 1 at about
			// (1.06,0,1.06) and entry 2 at (0,0,-1.5). The leader stands on the spawn point, so
			// each entry also serves unchanged as that member's follow offset.
			float _gSquardFormationWidth = 1.5f;
			Vector3[] squardposes = new Vector3[ 3 ];
			squardposes[ 0 ] = new Vector3( -0.707f * _gSquardFormationWidth, 0.0f, 0.707f * _gSquardFormationWidth );
			squardposes[ 1 ] = new Vector3( 0.707f * _gSquardFormationWidth, 0.0f, 0.707f * _gSquardFormationWidth );
			squardposes[ 2 ] = new Vector3( 0.0f * _gSquardFormationWidth, 0.0f, -1.0f * _gSquardFormationWidth );
			
			for (int i = 0; i < opcObject.Length; i++)
			{
				opcObject[i].transform.position = kSpawPos + squardposes[i];
				SubPCController opcCtrl = opcObject[i].GetComponent<SubPCController>();
				if (opcCtrl && opcCtrl.ai)
				{
					opcCtrl.ai.vOffsetFollow = squardposes[i];
				}
			}
		}

		// 현재 플레이어 UI 세팅.
		_playerUI = GameObject.FindGameObjectsWithTag( "UI_PLAYER" );
		System.Array.Sort( _playerUI, CompareObNames );
        // The passive totals are zeroed before the loop adds each slot's bonus.
        ResetLeaderSkillStat();

        for (int i = 0; i < _pc.Length; i++)
        {
			if( _pc[ i ] == null ) continue;

			// Animation Type
			PlayerController.SetPlayerAni(_pc[i], MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID);

			AttackAnimation attackAni = _pc[i].GetComponent<AttackAnimation>();
			attackAni.ResetAni();

			PlayerController pc = _pc[i].GetComponent< PlayerController >();

            // SetPlayerStat adds the talisman bonus after growth scaling, while the other
            // slot-based variants add it to the point value before scaling.
            SetPlayerStat(pc, i);

			// Equip
			if(attackAni)
			{
                if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot( i )._weapon1ID > 0 )
                {
					GameObject prefab_weapon = null;
					int weaponID = ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._weaponID;
					prefab_weapon = ( GameObject ) Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[weaponID].prefabPath );
					if ( attackAni._equipPos1 )
					{
						if ( ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 1 ) || ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 3 ) )
						{
							GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;

							weapon.transform.parent = attackAni._equipPos1;
							weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
							weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
							weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
							weapon.transform.localScale       = prefab_weapon.transform.localScale;

							WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();

							weaponObject.weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID;

							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts0UID > 0 )
							{
								weaponObject._partsLevel[ 0 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 0 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts1UID > 0 )
							{
								weaponObject._partsLevel[ 1 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 1 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts2UID > 0 )
							{
								weaponObject._partsLevel[ 2 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 2 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts3UID > 0 )
							{
								weaponObject._partsLevel[ 3 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 3 ] = 1;
							}
							weaponObject.UpdateParts();
						}
					}
					if ( attackAni._equipPos2 )
					{
						if ( ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 2 ) || ( CSVLoader<WeaponTable>.instance.GetData()[weaponID].equipPos == 3 ) )
						{
							GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;

							weapon.transform.parent = attackAni._equipPos2;
							weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
							weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
							weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
							weapon.transform.localScale       = prefab_weapon.transform.localScale;

							WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();
							weaponObject.weaponUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID;

							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts0UID > 0 )
							{
								weaponObject._partsLevel[ 0 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 0 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts1UID > 0 )
							{
								weaponObject._partsLevel[ 1 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 1 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts2UID > 0 )
							{
								weaponObject._partsLevel[ 2 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 2 ] = 1;
							}
							if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon1ID] )._parts3UID > 0 )
							{
								weaponObject._partsLevel[ 3 ] = 2;
							}
							else
							{
								weaponObject._partsLevel[ 3 ] = 1;
							}
							weaponObject.UpdateParts();
						}
					}
				}
					
				if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID > 0 )
				{
					GameObject prefab_weapon = null;
					prefab_weapon = ( GameObject ) Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._weaponID].prefabPath );
					GameObject weapon = ( GameObject ) Instantiate( prefab_weapon ) as GameObject;

					// 캐릭터 위치/회전/크기 값 설정.
					if ( attackAni._equipPos2 )
					{
						weapon.transform.parent = attackAni._equipPos2;
						weapon.transform.localEulerAngles = prefab_weapon.transform.localEulerAngles;
						weapon.transform.localPosition    = prefab_weapon.transform.localPosition;
						weapon.transform.localRotation    = prefab_weapon.transform.localRotation;
						weapon.transform.localScale       = prefab_weapon.transform.localScale;
					}

					WeaponObject weaponObject = weapon.GetComponent< WeaponObject >();

					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts0UID > 0 )
					{
						weaponObject._partsLevel[ 0 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 0 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts1UID > 0 )
					{
						weaponObject._partsLevel[ 1 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 1 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts2UID > 0 )
					{
						weaponObject._partsLevel[ 2 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 2 ] = 1;
					}
					if( ( ( WeaponItem ) MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._weapon2ID] )._parts3UID > 0 )
					{
						weaponObject._partsLevel[ 3 ] = 2;
					}
					else
					{
						weaponObject._partsLevel[ 3 ] = 1;
					}
					weaponObject.UpdateParts();
				}

				attackAni.ResetEquip();

				// 스킬  처리
				if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID > 0 )
				{
					// 스킬 로딩(GameObject)-> 소스코드(SkillObject)
					GameObject prefabSkill = null;
					prefabSkill = (GameObject)Resources.Load( CSVLoader<SkillTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID].prefabPath );

					if( prefabSkill )
					{
						GameObject skillObj = (GameObject)Instantiate( prefabSkill ) as GameObject;
						skillObj.GetComponent< SkillObject >().uID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID; 
						pc.AddSkill( skillObj );

						PlayerInfoUI kPlayerInfo = _playerUI[i].GetComponent< PlayerInfoUI >();

						kPlayerInfo._SkillInfoUI.SetActive(true);
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._skill = skillObj.GetComponent< SkillObject >();
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxCoolTime = skillObj.GetComponent< SkillObject >()._fCoolTime;
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._fMaxDurationTime = skillObj.GetComponent< SkillObject >()._fDurationTime;
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._player = _pc[i].GetComponent< PlayerController > ();
						// Only slot 0's skill button starts enabled. LeaderDead2 later enables the
						// promoted slot's button and disables the old leader's.
						if ( i == 0 )
							kPlayerInfo._SkillButton.GetComponent< Skilllauncher >().SetSkillButton( true );
						else
							kPlayerInfo._SkillButton.GetComponent< Skilllauncher >().SetSkillButton( false );
						// The button and the panel both record the character ID for later lookups.
						kPlayerInfo._SkillButton.GetComponent< Skilllauncher >()._CharID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;

						kPlayerInfo.SetCharUID( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID );
						kPlayerInfo.SetSkillUID( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._skillID );
						kPlayerInfo._player = _pc[i].GetComponent< PlayerController >();
						kPlayerInfo._CharID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;

						// 리더 스킬 설명 Info UI 설정.
						if (MonoSingleton<Zombie>.instance.GetPlayMode() != E_PLAY_MODE.E_PLAY_MULTIPLAY)
						{
							int charID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;
							int i_name_Id = CSVLoader <CharTable> .instance.GetData()[charID].name_Id;
							string s_desc	= CSVLoader < GameTextTable > .instance.GetData()[i_name_Id].desc;
							string s_Skilllv	= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._level.ToString();
						}
					}
				}	// 스킬 처리
                
 				// 패시브 스킬 처리
                if ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._passiveID > 0 )
                {
                    // Each passive row's attack, defence, critical and regenHp columns are
                    // truncated to int, added to the squad totals, and also stored on that
                    // character. Two slots with attack 5 and 3, for example, leave ATK at 8.
                    int iATK = ( int )CSVLoader<ReaderSkillTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._passiveID].attack;
                    int iDEF = ( int )CSVLoader<ReaderSkillTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._passiveID].defence;
                    int iEVA = ( int )CSVLoader<ReaderSkillTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._passiveID].critical;
                    int iREC = ( int )CSVLoader<ReaderSkillTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._passiveID].regenHp;

                    _passiveSkillStat.ATK += iATK;
                    _passiveSkillStat.DEF += iDEF;
                    _passiveSkillStat.EVA += iEVA;
                    _passiveSkillStat.REC += iREC;

                    _pc[i].GetComponent<PlayerController>()._passiveATK = iATK;
                    _pc[i].GetComponent<PlayerController>()._passiveDEF = iDEF;
                    _pc[i].GetComponent<PlayerController>()._passiveEVA = iEVA;
                    _pc[i].GetComponent<PlayerController>()._passiveREC = iREC;
                }

			}
        }
        
        Debug.Log("---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
        Debug.Log("ATK : " + _passiveSkillStat.ATK + " DEF : " + _passiveSkillStat.DEF + " EVA : " + _passiveSkillStat.EVA + " REC : " + _passiveSkillStat.REC);
        Debug.Log("---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");

        // Every filled slot except the leader is set standing.
        for( int i = 0; i < _pc.Length; ++i )
        {
            if( i != _playerIndex && _pc[ i ] != null )
            {
                _pc[i].GetComponent<SubPCController>().SetSquardStand(true);
            }
        }
	}

    /// <summary>
    /// Rebuilds attack, critical, defense and HP of one slot in that order: base + (int)(points ×
    /// growth), plus the talisman's TalismanStatTable column (cbt, agi, def, hp) when a talisman is
    /// equipped. Attack base 50, points 10, damageUp 2.5 and cbt 8 give 50 + 25 + 8 = 83. The float
    /// copies feed only the debug log, and the bullet UID is copied last.
    /// </summary>
    private void SetPlayerStat(PlayerController kPlayer, int SlotNum)
    {
        float fAtt = 0.0f;
        float fCri = 0.0f;
        float fDef = 0.0f;
        float fHp = 0.0f;

        int iStat = 0;

        iStat = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._attackPoint;
        iStat = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._attack + (int)(iStat * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._charID].damageUp);
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._talismanUID > -1)
        {
            iStat += CSVLoader<TalismanStatTable>.instance.GetData()[((TalismanItem)MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._talismanUID])._talismanID].cbt;
        }
        kPlayer.SetAttck(iStat);

        fAtt = iStat;
        iStat = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._criticalPoint;
        iStat = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._critical + (int)(iStat * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._charID].criticalUp);
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._talismanUID > -1)
        {
            iStat += CSVLoader<TalismanStatTable>.instance.GetData()[((TalismanItem)MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._talismanUID])._talismanID].agi;
        }
        kPlayer.SetCritical(iStat);

        fCri = iStat;
        iStat = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._defensePoint;
        iStat = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._defence + (int)(iStat * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._charID].defenseUp);
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._talismanUID > -1)
        {
            iStat += CSVLoader<TalismanStatTable>.instance.GetData()[((TalismanItem)MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._talismanUID])._talismanID].def;
        }
        kPlayer.SetDefense(iStat);

        fDef = iStat;
        iStat = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._hpPoint;
        iStat = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._hp + (int)(iStat * CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._charID].healthUp);
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._talismanUID > -1)
        {
            iStat += CSVLoader<TalismanStatTable>.instance.GetData()[((TalismanItem)MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._talismanUID])._talismanID].hp;
        }
        kPlayer.SetHealth(iStat);

        fHp = iStat;

        Debug.Log("-----------------------------------------------------------------------------------------------------------------------------------------");
        Debug.Log("ATT : " + fAtt + " CRI : " + fCri + " DEF : " + fDef + " HP : " + fHp);
        Debug.Log("-----------------------------------------------------------------------------------------------------------------------------------------");


        kPlayer.bulletUID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(SlotNum)._bulletUID;
    }

	/// <summary>
	/// Runs every frame for the rest of the session. FindObjectsOfTypeIncludingAssets also returns
	/// asset objects, so only systems active in the hierarchy are muted, and effects spawned later
	/// are caught on the next frame.
	/// </summary>
	private IEnumerator DisableParticles()
	{
		while( true )
		{
			UnityEngine.ParticleSystem[] particles = FindObjectsOfTypeIncludingAssets( typeof( UnityEngine.ParticleSystem ) ) as UnityEngine.ParticleSystem[];
			
			foreach( UnityEngine.ParticleSystem particle in particles )
			{
				if( particle != null && particle.gameObject.activeInHierarchy )
				{
					particle.enableEmission = false;
				}
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Each frame runs, in order: item cooldowns, lock timers, squad liveness and the wipe check,
	/// leader hand-over, indicators, and a debug stat dump while Num Lock is held.
	/// </summary>
	void Update ()
	{
		if( !_IsItem1 )
		{
			_ItemCooltime1 += Time.deltaTime;
			// The fill grows with elapsed time: 12 seconds into a 30-second cooldown shows 0.4,
			// and reaching 30 makes the item usable again with a full sprite.
			_ItemFSprite1.fillAmount = _ItemCooltime1 / _ITemCooltimeMax;

			if( _ItemCooltime1 >= _ITemCooltimeMax )
			{
				_IsItem1 = true;
				_ItemFSprite1.fillAmount = 1.0f;
			}
		}

		if( !_IsItem2 )
		{
			_ItemCooltime2 += Time.deltaTime;
			_ItemFSprite2.fillAmount = _ItemCooltime2 / _ITemCooltimeMax;

			if( _ItemCooltime2 >= _ITemCooltimeMax )
			{
				_IsItem2 = true;
				_ItemFSprite2.fillAmount = 1.0f;
			}
		}

		if( _moveLockTime > 0.0f ) _moveLockTime -= Time.deltaTime;
		if( _skillLockTime > 0.0f ) _skillLockTime -= Time.deltaTime;

		if( _viewLockTime > 0.0f )
		{
			// The view lock is clamped to 0 when it runs out, so EndBlur is called exactly once
			// per lock.
			_viewLockTime -= Time.deltaTime;
			
			if( _viewLockTime <= 0.0f )
			{
				_viewLockTime = 0.0f;
				MonoSingleton<GameCamera>.instance.EndBlur();
			}
		}

		if( _pc != null )
		{
			// aliveCount counts slots that are empty or hold a dead character, while currentLive
			// counts living ones. aliveCount can reach the array length only at the last slot, and
			// that is when the squad counts as wiped.
			int aliveCount = 0;

			int currentLive = 0;
			for ( int i = 0; i < _pc.Length; ++i)
			{
				if( _pc[ i ] != null )
				{
					if( _pc[ i ].GetComponent< CharController >().IsDead () == false )
					{
						++currentLive;

						if ( _playerUI [i] )
						{
							_playerUI [i].GetComponent < PlayerInfoUI > ().ShowSquadInfo (true);
						}

						// _IsSquadLive mirrors each filled slot's state every frame and shows or
						// hides that slot's squad info; empty slots are not written.
						MonoSingleton<Zombie>.instance._IsSquadLive[i] = true;

					}

					if( _pc[ i ].GetComponent< CharController >().IsDead () == true )
					{
						if ( _playerUI [i] )
						{
							_playerUI [i].GetComponent < PlayerInfoUI > ().ShowSquadInfo (false);
						}
						MonoSingleton<Zombie>.instance._IsSquadLive[i] = false;
					}
				}

				if( _pc[ i ] == null || _pc[ i ].GetComponent< CharController >().IsDead () )
				{
					++aliveCount;
				}

				// A wipe sets _pc to null, which stops this block and the hand-over check from
				// running again. In a Photon room the death is sent to the room and the result
				// comes back as a message; offline the mission fails unless the phoenix option is
				// on. For example, slots [dead, empty, dead, dead] reach 4 = 4 at slot 3.
				if( _pc.Length == aliveCount )
				{
					_pc = null;
					Zombie.Log ("Squad All Killed");

					if (PhotonNetwork.connected == true && PhotonNetwork.room != null)
					{
						PhotonProtocol.instance.SendPlayerDead();
					}
					else
					{
						if (!MonoSingleton<GameOption>.instance.bPhoenixSquad)
							GameFail();
					}

					break;
				}
			}

			// The Zombie singleton's living count is written only when it changes.
			if( MonoSingleton<Zombie>.instance.AlivingPlayerNum != currentLive )
			{
				MonoSingleton<Zombie>.instance.AlivingPlayerNum = currentLive;
			}

		}
		
		// The hand-over starts when the driven controller reports dead. Unity runs a coroutine
		// synchronously up to its first yield, so LeaderDead2 sets _IsChanging before this frame
		// ends and later frames do not start it again.
		if( _pc != null && _playerController && _playerController.IsDead () && !_IsChanging )
		{
			StartCoroutine( LeaderDead2 () );
        }
		
		// Indicator tracking runs every frame, even when the scene has no indicators; the helpers
		// return early or do nothing then.
		FindIndicator();						// 아이템 검색 해서 다른 아이템 찾기
		ShowIndicatorArrow();					// 보이는 화살표 표시
		
		// 디버깅
		if( Input.GetKey( KeyCode.Numlock ) && _playerController )
		{
			float fAtt = _playerController.GetAttck();
			float fCri = _playerController.GetCritical();
			float fDef = _playerController.GetDefense();
			float fHp = _playerController.GetMaxEnergy();
			
			Debug.Log("-----------------------------------------------------------------------------------------------------------------------------------------");
			Debug.Log("ATT : " + fAtt + " CRI : " + fCri + " DEF : " + fDef + " HP : " + fHp);
			Debug.Log("-----------------------------------------------------------------------------------------------------------------------------------------");
		}
	}

	/// <summary>
	/// For every empty or dead slot it starts a delayed UseItem1 while item 1 is ready, so several
	/// can start. The first one that gets through clears _IsItem1, and the rest then find the item
	/// not ready and do nothing.
	/// </summary>
	private void StartRevivalPlayer()
	{
		if( _pc != null )
		{
			for ( int i = 0; i < _pc.Length; ++i)
			{
				if( _pc[ i ] == null || _pc[ i ].GetComponent< CharController >().IsDead () )
				{
					if( _IsItem1 )
					{
						StartCoroutine( AutoRevivalPlayer() );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// After 0.1 seconds, the first living member that is also standing swaps roles with the dead
	/// leader. DestroyImmediate removes each old controller at once, so the
	/// GetComponent&lt;PlayerController&gt; calls below find the newly added controller on each
	/// object.
	/// </summary>
	public IEnumerator LeaderDead()
	{
		_IsChanging = true;

		yield return new WaitForSeconds( 0.1f );

		_player = null;
		
		for( int i = 0; i < _pc.Length; i++ )
		{
			if( _pc[ i ] == null ) continue;

			// Change Main Char Logic
			if( i != _playerIndex && !_pc[ i ].GetComponent< CharController >().IsDead() )
			{
				int pcCharID = 0;
				int subCharID = 0;

				SubPCController control = _pc[ i ].GetComponent< SubPCController >();
				PlayerInfoUI ui = _playerUI[ i ].GetComponent< PlayerInfoUI >();
                // A member that is not standing is passed over, and the next living slot is tried.
                if (control._IsStand == false)
                {
                    continue;
                }

				// The promoted slot's panel is told where the dead leader stands.
				Vector3 temp_pos = _pc[_playerIndex].transform.position;
				ui.ChangeLeader( temp_pos );

				pcCharID = _playerController.UID;
				_playerController.initMaterial();
				DestroyImmediate( _playerController );

				subCharID = control.UID;
				
				control._player = null;
				control.initMaterial();
				DestroyImmediate( control );

				_playerController = _pc[ i ].AddComponent< PCController >();
				_playerController.UID = subCharID;

				// The dead leader gets a member controller with its old UID and zero energy. Its
				// tag becomes SPC, so later tag searches for Player or OPC skip it.
				SubPCController opcCtrl = _pc[ _playerIndex ].AddComponent< SubPCController >();
				opcCtrl.UID = pcCharID;
				opcCtrl.SetEnergy( 0.0f );

				// Dead Char Equip Process
				_pc[ _playerIndex ].tag = "SPC";
				_pc[ _playerIndex ].GetComponent<AI_BASE> ()._IsLeader = false;
				// ai 분기처리때문에 추가
				_pc[ _playerIndex ].GetComponent< AI_BASE >().PcController = null;
				_pc[ _playerIndex ].GetComponent< AI_BASE >().StopAI();
				
				_pc[ i ].GetComponent< AttackAnimation >().ResetEquip();
				_pc[ i ].GetComponent< AttackAnimation >().player = _pc[ i ].GetComponent< PlayerController >();

				_pc[ _playerIndex ].GetComponent< AttackAnimation >().ResetEquip();
				_pc[ _playerIndex ].GetComponent< AttackAnimation >().player = _pc[ _playerIndex ].GetComponent< PlayerController >();

				ui._player = _playerController;

				ui = _playerUI[ _playerIndex ].GetComponent< PlayerInfoUI >();
				ui._player = opcCtrl;

				// New Main Char Process
				_playerIndex = i;
				_player = _pc[ _playerIndex ];
				_player.tag = "Player";
				
				_player.GetComponent< AI_BASE >().Reset();
				_player.GetComponent< AI_BASE >()._controller = _playerController;
				_player.GetComponent< AI_BASE >().PcController = _playerController;

				break;
			}
		}
		
		// Every filled object not tagged Player, including the dead one, is told to follow the new
		// leader.
		for( int i = 0; i < _pc.Length; i++ )
		{
			if( _pc[ i ] != null && _pc[ i ].tag != "Player" )
			{
				_pc[i].GetComponent< AI_SQUAD_NORMAL >().LeaderGameObject = _player;
			}
		}


		MonoSingleton<GameCamera>.instance.ResetTarget();

        // The guard is released only after the camera has been reset, so Update may start another
        // swap from the next frame.
        _IsChanging = false;
	}
	
	
	/// <summary>
	/// _pc 연관없이 찾을수 있는 분대원 껶혀있는 분대원 찾아내야해
	/// 0 리더 안죽었을 때
	/// 1 리더 죽었을 때 2명이상 할 수 있으니까 
	/// 스킬 처리는 리니어함수 이후에 처리해야해 
	/// 
	/// 두명이 빨리 바뀌었을때 스킬이 좀 뒤에 발동하니까 리다시 바뀌려는Bool값을 줘서 처리하자
	/// </summary>
	/// <returns>The dead2.</returns>
	public IEnumerator LeaderDead2()
	{
		// After 0.1 seconds, the first living slot other than the leader is chosen for promotion.
		// Every living non-leader has its AI reset and its AI coroutines stopped, and any member
		// that is not standing gets SetSquardStand(false) and has its own coroutines stopped.
		_IsChanging = true;
		yield return new WaitForSeconds( 0.1f );
		bool _sallychange = false;
		int ChangeSquardNum = -1;
		_player = null;

		for( int i = 0; i < _pc.Length; ++i )
		{
			if( _pc[ i ] == null ) continue;

			// Change Main Char Logic
			if( i != _playerIndex && !_pc[i].GetComponent<CharController>().IsDead() )
			{
				// 살아있는 첫번째녀석을 캐릭변경 대상으로 하기 위한 코드 
				if( ChangeSquardNum == -1 )
				{
					// Only the first living slot found is recorded. Later living slots still pass
					// through the reset below.
					ChangeSquardNum = i;
					_sallychange = true;
				}
				// 바뀔애만 스탑
				_pc[ i ].GetComponent< AI_BASE >().Reset();
				_pc[ i ].GetComponent< AI_BASE >().StopAllCoroutines();
				SubPCController scontrol = _pc[ i ].GetComponent< SubPCController >();
				if( scontrol.IsStand() == false )
				{
					scontrol.SetSquardStand( false );
					scontrol.StopAllCoroutines();
				}
			}
		}
		// 살아있는 분대원 갯수가 0이 아닐때
		if( _sallychange )
		{
			// 변경되는 새로운 캐릭 처리
			PlayerController playerscontroller = _pc[ ChangeSquardNum ].GetComponent< PlayerController >();
			// The promoted character stops its coroutines and AI and drops all three attack
			// animation flags before its controller is replaced.
			if( playerscontroller != null )
			{
				playerscontroller.StopAllCoroutines();
				playerscontroller.StopAI();
			}
			CharController charcontroller = _pc[ ChangeSquardNum ].GetComponent< PlayerController >();
			if( charcontroller != null )
			{
				charcontroller.SetAniFlag( CharController.ANIFLAG.ATTACK, false );
				charcontroller.SetAniFlag( CharController.ANIFLAG.ATTACK2, false );
				charcontroller.SetAniFlag( CharController.ANIFLAG.ATTACK3, false );
			}

		}

		int pcCharID = 0;
		int subCharID = 0;
		_pc[ ChangeSquardNum ].GetComponent< SubPCController >().ai.Reset();

		SubPCController control = _pc[ ChangeSquardNum ].GetComponent< SubPCController >();
		PlayerInfoUI ui = _playerUI[ ChangeSquardNum ].GetComponent< PlayerInfoUI >();
		// Both follow offsets are saved before the controllers are destroyed. The new leader takes
		// the old leader's offset and the old leader's member controller takes the promoted
		// member's, so the formation keeps the same shape.
		Vector3 sub_offset = control.ai.vOffsetFollow;
		Vector3 leader_offset = _playerController.ai.vOffsetFollow;
		Vector3 temp_pos = _pc[ _playerIndex ].transform.position;
		// The promoted slot's panel is given the dead leader's position.
		ui.ChangeLeader( temp_pos );
		
		pcCharID = _playerController.UID;
		_playerController.initMaterial();
		// 초기 분대장 스텟
		float fAtt = _playerController.GetAttck();
		float fCri = _playerController.GetCritical();
		float fDef = _playerController.GetDefense();
		float fHp = _playerController.GetMaxEnergy();
		// 지우지 말아라  
		DestroyImmediate( _playerController );
		
		//2 대장 모드로 바꾸기전의 캐릭 인덱스
		subCharID = control.UID;
		
		control._player = null;
		control.initMaterial();
		// 지우지 말아라  
		DestroyImmediate( control );

		// The new PCController gets its stats from the promoted slot through SetPlayerStat, then
		// the member's UID, its own attack type, the leader flag and the READY AI state.
		_playerController = _pc[ ChangeSquardNum ].AddComponent< PCController >();
		SetPlayerStat( _playerController, ChangeSquardNum );
		
		// 새로운 대장 아이디
		_playerController.UID = subCharID;
		_playerController._DType = (PlayerController.ATTACKTYPE)_playerController.type;
		
		// 기존 분대장 위치 가져오기 
		_playerController.ai.vOffsetFollow = leader_offset;
		
		_playerController.GetComponent< AI_BASE > ()._IsLeader = true;
		// ai 분기처리때문에 추가
		_playerController.GetComponent<AI_BASE> ().ChangeStateImmediate (AI_BASE.AISTATE.READY);// 체크해야할게 많다
		
		
		// 캐릭이 바뀌고 초기화 시점에서 처리하는게 인게임에 있는 값들을 참조할수 있기때문에 대장인식에서 처리

		if ( CSVLoader<CharTable>.instance.GetData()[_playerController.UID].sex == 0 )
		{
			_playerController._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_m" );
		}
		else
		{
			_playerController._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_f" );
		}

		fAtt = _playerController.GetAttck();
		fCri = _playerController.GetCritical();
		fDef = _playerController.GetDefense();
		fHp = _playerController.GetMaxEnergy();

		// The dead leader's new member controller gets its slot stats, its old UID, the saved
		// offset and zero energy. Its AI controller becomes the CharController found in its
		// children.
		SubPCController opcCtrl = _pc[ _playerIndex ].AddComponent< SubPCController >();
		SetPlayerStat( opcCtrl, _playerIndex );
		
		opcCtrl.UID = pcCharID;
		// 내가 스텟 가져오기 바뀌기전의 ai 세팅
		opcCtrl.ai.vOffsetFollow = sub_offset;
		opcCtrl.SetEnergy( 0.0f );
		
		// Dead Char Equip Process
		_pc[ _playerIndex ].tag = "SPC";
		_pc[ _playerIndex ].GetComponent< AI_BASE >()._IsLeader = false;
		// ai 분기처리때문에 추가
		_pc[ _playerIndex ].GetComponent< AI_BASE >().PcController = null;
		_pc[ _playerIndex ].GetComponent< AI_BASE >()._controller = _pc[ _playerIndex ].GetComponentInChildren< CharController >();

		if ( CSVLoader<CharTable>.instance.GetData()[opcCtrl.UID].sex == 0 )
		{
			opcCtrl._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_m" );
		}
		else
		{
			opcCtrl._DeadSound = (AudioClip) Resources.Load( "Sound/c_death_f" );
		}

		fAtt = opcCtrl.GetAttck();
		fCri = opcCtrl.GetCritical();
		fDef = opcCtrl.GetDefense();
		fHp = opcCtrl.GetMaxEnergy();

		_pc[ ChangeSquardNum ].GetComponent< AttackAnimation >().ResetEquip();
		_pc[ ChangeSquardNum ].GetComponent< AttackAnimation >().player = _pc[ ChangeSquardNum ].GetComponent< PlayerController >();
		
		_pc[ _playerIndex ].GetComponent< AttackAnimation >().ResetEquip();
		_pc[ _playerIndex ].GetComponent< AttackAnimation >().player = _pc[ _playerIndex ].GetComponent< PlayerController >();
		
		// The promoted slot's panel and skill button now serve the new leader with the button
		// enabled, while the old leader's panel gets the member controller and a disabled button.
		ui._player = _playerController;
		ui._SkillButton.GetComponent< Skilllauncher >()._player = _playerController;
		ui._SkillButton.GetComponent< Skilllauncher >().SetSkillButton( true );
		
		ui = _playerUI[ _playerIndex ].GetComponent< PlayerInfoUI >();
		ui._player = opcCtrl;
		ui._SkillButton.GetComponent< Skilllauncher >()._player = opcCtrl;
		ui._SkillButton.GetComponent< Skilllauncher >().SetSkillButton( false );

		// The index and the Player tag move last. The follow loop then points every other filled
		// slot at the new leader before the camera target is reset and the guard released.
		_playerIndex = ChangeSquardNum;
		_player = _pc[ _playerIndex ];
		_player.tag = "Player";
		
		_player.GetComponent< AI_BASE >().Reset();
		_player.GetComponent< AI_BASE >()._controller = _playerController;
		_player.GetComponent< AI_BASE >().PcController = _playerController;
		
		for ( int i = 0; i < _pc.Length; ++i )
		{
			if( _pc[ i ] != null && _pc[ i ].tag != "Player" )
			{
				_pc[ i ].GetComponent< AI_SQUAD_NORMAL >().LeaderGameObject = _player;
			}
		}
		MonoSingleton<GameCamera>.instance.ResetTarget();

        _IsChanging = false;
	}

	private IEnumerator AutoRevivalPlayer ()
	{
        // The 2-second delay comes before the attempt, so item readiness is checked only when
        // UseItem1 runs.
        yield return new WaitForSeconds(2f);

		UseItem1 ();
	}

	public void ChangeLeader ()
	{
		// Flags the leader's death on _up's SquadInfo before asking it to change leader, so _up
		// must come from a pointer variant.
		_up.GetComponent <SquadInfo> ().IsLeaderDie = true;
		_up.GetComponent <SquadInfo> ().ChangeLeader ();
	}

	public void StartAllAmbientSound ()
	{
		// The eight loops are started by name because StopCoroutine with a string stops only
		// coroutines started with that same string. Both starting and stopping depend on
		// bEffectSound.
		if (MonoSingleton<GameOption>.instance.bEffectSound)
		{
			StartCoroutine ( "RunAmbientSound1" );
			StartCoroutine ( "RunAmbientSound2" );
			StartCoroutine ( "RunAmbientSound3" );
			StartCoroutine ( "RunAmbientSound4" );
			StartCoroutine ( "RunAmbientSound5" );
			StartCoroutine ( "RunAmbientSound6" );
			StartCoroutine ( "RunAmbientSound7" );
			StartCoroutine ( "RunAmbientSound8" );
		}
	}

	public void StopAllAmbientSound ()
	{
		if (MonoSingleton<GameOption>.instance.bEffectSound)
		{
			StopCoroutine ( "RunAmbientSound1" );
			StopCoroutine ( "RunAmbientSound2" );
			StopCoroutine ( "RunAmbientSound3" );
			StopCoroutine ( "RunAmbientSound4" );
			StopCoroutine ( "RunAmbientSound5" );
			StopCoroutine ( "RunAmbientSound6" );
			StopCoroutine ( "RunAmbientSound7" );
			StopCoroutine ( "RunAmbientSound8" );
		}
	}
	
	IEnumerator RunAmbientSound1 ()
	{
		// Each loop waits one frame, then plays its clip at the main camera every N seconds at
		// volume 1.5. N runs from 6 seconds for the first loop to 13 seconds for the eighth, so
		// loops 1 and 2, for example, coincide only every 42 seconds.
		yield return null;

		while ( true )
		{
			yield return new WaitForSeconds ( 6.0f );

			AudioClip soundClip = (AudioClip)Resources.Load ( "Sound/Zombie01" );
			AudioSource.PlayClipAtPoint ( soundClip, Camera.main.transform.position, 1.5f );
		}
	}

	IEnumerator RunAmbientSound2 ()
	{
		yield return null;

		while ( true )
		{
			yield return new WaitForSeconds ( 7.0f );

			AudioClip soundClip = (AudioClip)Resources.Load ( "Sound/Zombie02" );
			AudioSource.PlayClipAtPoint ( soundClip, Camera.main.transform.position, 1.5f );
		}
	}

	IEnumerator RunAmbientSound3 ()
	{
		yield return null;

		while ( true )
		{
			yield return new WaitForSeconds ( 8.0f );

			AudioClip soundClip = (AudioClip)Resources.Load ( "Sound/Zombie03" );
			AudioSource.PlayClipAtPoint ( soundClip, Camera.main.transform.position, 1.5f );
		}
	}

	IEnumerator RunAmbientSound4 ()
	{
		yield return null;

		while ( true )
		{
			yield return new WaitForSeconds ( 9.0f );

			AudioClip soundClip = (AudioClip)Resources.Load ( "Sound/Zombie04" );
			AudioSource.PlayClipAtPoint ( soundClip, Camera.main.transform.position, 1.5f );
		}
	}

	IEnumerator RunAmbientSound5 ()
	{
		yield return null;

		while ( true )
		{
			yield return new WaitForSeconds ( 10.0f );

			AudioClip soundClip = (AudioClip)Resources.Load ( "Sound/Zombie05" );
			AudioSource.PlayClipAtPoint ( soundClip, Camera.main.transform.position, 1.5f );
		}
	}

	IEnumerator RunAmbientSound6 ()
	{
		yield return null;

		while ( true )
		{
			yield return new WaitForSeconds ( 11.0f );

			AudioClip soundClip = (AudioClip)Resources.Load ( "Sound/Zombie06" );
			AudioSource.PlayClipAtPoint ( soundClip, Camera.main.transform.position, 1.5f );
		}
	}

	IEnumerator RunAmbientSound7 ()
	{
		yield return null;

		while ( true )
		{
			yield return new WaitForSeconds ( 12.0f );

			AudioClip soundClip = (AudioClip)Resources.Load ( "Sound/Zombie07" );
			AudioSource.PlayClipAtPoint ( soundClip, Camera.main.transform.position, 1.5f );
		}
	}

	IEnumerator RunAmbientSound8 ()
	{
		yield return null;

		while ( true )
		{
			yield return new WaitForSeconds ( 13.0f );

			AudioClip soundClip = (AudioClip)Resources.Load ( "Sound/Zombie08" );
			AudioSource.PlayClipAtPoint ( soundClip, Camera.main.transform.position, 1.5f );
		}
	}

	/// <summary>
	/// The first steps run in order: destroy the mission prefab, set CLEAR, stop play, report
	/// achievements, stop the music, clear rewards, log analytics and send the result. NPC spawning
	/// then stops, living NPCs pause, and after 0.5 seconds they are cleared and NPC-tagged objects
	/// are deactivated.
	/// </summary>
	IEnumerator RunMissionClear ()
	{
		DestroyImmediate (adventure);

		MonoSingleton<Zombie>.instance._IsMissionResult = Zombie.MISSION_RESULT.CLEAR;

        MonoSingleton<Zombie>.instance._IsPlaying = false;

		MonoSingleton<NordeRenProtocol>.instance.SendUserAchievement();

		if (MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine() != null)
        {
            MonoSingleton<FMOD_Manager>.instance.StopBGM(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine());
        }

		MonoSingleton<Zombie>.instance.rewardList.Clear();
		MonoSingleton<NordeRenProtocol>.instance.randomboxResultItem.Clear();
		E_PLAY_MODE ePlayMode = MonoSingleton<Zombie>.instance.GetPlayMode();
		if( ePlayMode == E_PLAY_MODE.E_PLAY_RANDOMMISSION )
		{
			// Level name for analytics. Any level outside the three cases leaves it at
			// string.Empty.
			string s_Level = string.Empty;
			switch ( MonoSingleton<Zombie>.instance._CurMissionLevel )
			{
			case Zombie.MISSION_LEVEL.EASY_:
				s_Level = "Easy";
				break;
			case Zombie.MISSION_LEVEL.NORMAL_:
				s_Level = "Normal";
				break;
			case Zombie.MISSION_LEVEL.HARD_:
				s_Level = "Hard";
				break;
			}
			
			Debug.Log( ePlayMode.ToString() );
			Debug.Log( s_Level );

			MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent( "Gameplay", "Success", s_Level, 1 );
			Debug.Log( "googleAnalytics - Gameplay_Success" + s_Level );
			MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent( "Gameplay", "Single play", "Manual", 1 );
			Debug.Log( "googleAnalytics - Gameplay_Single play_Manual" );
		}
		if(ePlayMode == E_PLAY_MODE.E_PLAY_MULTIPLAY)
		{
			MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent( "Gameplay", "Multi play", "Result", 1 );
			Debug.Log( "googleAnalytics - Gameplay_Multi play_Result" );
		}

		// The out argument writes directly into the Zombie singleton's randomreward field.
		MonoSingleton<NordeRenProtocol>.instance.SendMissionResult_New(MonoSingleton<Zombie>.instance.MissionRewardID, E_RANDOMMISSION_CLEAR.E_MISSION_CELAR, out MonoSingleton<Zombie>.instance.randomreward);

		MonoSingleton<NPCManager>.instance.StopSpawn();
		MonoSingleton<NPCManager>.instance.PauseAliveNPC();

		yield return new WaitForSeconds( 0.5f );

		MonoSingleton<NPCManager>.instance.ClearAliveNPC();
		GameObject[] npcObject = GameObject.FindGameObjectsWithTag( "NPC" );
		foreach( GameObject obj in npcObject )
		{
			obj.SetActive( false );
		}

		// The clear banner fades in over 0.5 seconds, holds for 2.5 seconds and fades out over 0.5
		// seconds. The result scene therefore loads about 3.5 seconds after the NPC pause.
		if( _missionClearUI )
		{
			_missionClearUI.SetActive ( true );
			_missionClearUI.GetComponent<UIPanel> ().alpha = 0f;

			TweenAlpha.Begin ( _missionClearUI, 0.5f, 1f );
		}

		yield return new WaitForSeconds( 2.5f );

		if ( _missionClearUI != null )
		{
			TweenAlpha.Begin ( _missionClearUI, 0.5f, 0f );
		}

		yield return new WaitForSeconds ( 0.5f );
		
		// In a Photon room, the game-over message is sent before the scene changes.
		if (PhotonNetwork.connected == true && PhotonNetwork.room != null)
		{
			PhotonProtocol.instance.SendGameOver();
		}

		// In scenario lobby mode, this counts dead members and raises one playGameData entry per
		// filled slot by character ID, with IDs 101 to 112 mapping to entries 25 to 36. Entry 37
		// rises once when no member died.
		if (MonoSingleton<Zombie>.instance.userGameMode == LobbyScene.E_LOBBY_MODE.E_LOBBY_SCENARIO)
		{
			int deadCount = 0;
			for ( int i = 0; i < _pc.Length; ++i)
			{
				if( _pc[ i ] != null )
				{
					if( _pc[ i ].GetComponent< CharController >().IsDead() )
					{
						++deadCount;
					}
				}

				if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlotIndex(i) != -1)
				{
					switch (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID)
					{
						case 101:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[28];
							break;
						case 102:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[29];
							break;
						case 103:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[27];
							break;
						case 104:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[30];
							break;
						case 105:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[31];
							break;
						case 106:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[25];
							break;
						case 107:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[34];
							break;
						case 108:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[35];
							break;
						case 109:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[26];
							break;
						case 110:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[36];
							break;
						case 111:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[32];
							break;
						case 112:
							++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[33];
							break;
					}
				}
			}
			
			if ( deadCount == 0 )
			{
				++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[ 37 ];
			}
		}
		
		// Loads the result scene and hides the UI camera.
		LoadingScene.instance.nextScene = "result_Test";
		LoadingScene.instance.run ( false );

		GameObject cameraObj = GameObject.Find ("UICamera");
		if (cameraObj) cameraObj.SetActive(false);
	}

	private IEnumerator RunMissionStart ()
	{
		// Survival shows the wave number instead of the start banner. Otherwise the start banner
		// fades in, starts fading out at 1 second, and is hidden at 1.5 seconds.
		if( MonoSingleton<Zombie>.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_SURVIVAL )
		{
			StartCoroutine( "RunWaveNumber" );
		}
		else if( _missionStartUI != null )
		{
			_missionStartUI.SetActive ( true );
			_missionStartUI.GetComponent<UIPanel>().alpha = 0f;

			TweenAlpha.Begin ( _missionStartUI, 0.5f, 1f );
		}

		yield return new WaitForSeconds ( 1f );
		
		if( _missionStartUI != null )
		{
			TweenAlpha.Begin ( _missionStartUI, 0.5f, 0f );
		}

		yield return new WaitForSeconds ( 0.5f );
		
		if ( _missionStartUI != null )
		{
			_missionStartUI.SetActive ( false );
		}

		// Survival and multiplay release the attack stop on living characters, and survival also
		// starts the wave timer; these steps wait until the banner has finished.
		if (MonoSingleton<Zombie>.instance.MODEIsSURVIVAL() || MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY() )
		{
			if ( MonoSingleton<Zombie>.instance.MODEIsSURVIVAL() )
				MonoSingleton<ZombieWave>.instance.StartTimeCheck();
			
			DontAttackAlivePC ( false );
		}

		// Picks the first enabled Mission_Base on the first ADVENTURE-tagged object and starts it.
		// AddKill forwards kills only after this point.
		if( MonoSingleton<Zombie>.instance.MODEIsRANDOMMISSION() )
		{
			GameObject[] opcObject = GameObject.FindGameObjectsWithTag( "ADVENTURE" );
			if ( opcObject.Length > 0 )
			{
				Mission_Base[] missionMissions = opcObject[0].GetComponents<Mission_Base>();
				for ( int i = 0; i < missionMissions.Length; ++i )
				{
					if ( missionMissions[i].enabled )
					{
						_mission = missionMissions[i];
						break;
					}
				}
				
				if ( _mission != null )
				{
					_mission.StartMission();
				}
			}
		}
	}


	private IEnumerator RunNormalStart()
	{
		// After 1.5 seconds the target banner fades in over 0.5 seconds, holds for 2 seconds and
		// fades out. RunHardStart runs the same timing on the hard banner.
		yield return new WaitForSeconds(1.5f);
        
        if (_normalTargetUI != null)
        {
            _normalTargetUI.SetActive(true);
            _normalTargetUI.GetComponent<UIPanel>().alpha = 0f;

            TweenAlpha.Begin(_normalTargetUI, 0.5f, 1f);
        }

		yield return new WaitForSeconds(2f);

        if (_normalTargetUI != null)
        {
            TweenAlpha.Begin(_normalTargetUI, 0.5f, 0f);
        }

		yield return new WaitForSeconds(0.5f);
	}
	private IEnumerator RunHardStart()
    {
        yield return new WaitForSeconds(1.5f);

        if (_hardTargetUI != null)
        {
            _hardTargetUI.SetActive(true);
            _hardTargetUI.GetComponent<UIPanel>().alpha = 0f;

            TweenAlpha.Begin(_hardTargetUI, 0.5f, 1f);
        }

        yield return new WaitForSeconds(2f);

        if (_hardTargetUI != null)
        {
            TweenAlpha.Begin(_hardTargetUI, 0.5f, 0f);
        }

        yield return new WaitForSeconds(0.5f);
    }
    private IEnumerator RunWaveNumber()
	{
		// The digit sprites are set from ZombieWave's waveLevel before the wave banner fades in
		// for 1 second and then out.
		SetWaveNumUI( MonoSingleton<ZombieWave>.instance.waveLevel );

		if (_waveNumberUI != null)
		{
			_waveNumberUI.SetActive(true);
			_waveNumberUI.GetComponent<UIPanel>().alpha = 0f;
			
			TweenAlpha.Begin(_waveNumberUI, 0.5f, 1f);
		}
		
		yield return new WaitForSeconds ( 1f );
		
		if (_waveNumberUI != null)
		{
			TweenAlpha.Begin(_waveNumberUI, 0.5f, 0f);
		}	

		yield return new WaitForSeconds ( 0.5f );
	
	}

	/// <summary>
	/// Shows the leader skill info.
	/// </summary>
	/// <param name="CharID">IChar I.</param>
	public void ShowLeaderSkillInfo(int CharID )
	{
		// Scans every ReaderSkillTable row without stopping, so the last row matching the
		// character sets the text. With no match the label is set to string.Empty.
		string Desc = string.Empty;
		foreach ( KeyValuePair< int, ReaderSkillTable.sData > data in 
		        CSVLoader <ReaderSkillTable > .instance.GetData() )
		{
			if ( data.Value.charID == CharID )
			{
				Desc = CSVLoader <GameTextTable > .instance.GetData()[data.Value.gamedescID].desc;
			}
		}

		_LeaderSkillDesc.text = Desc;
	}

	/// <returns>The leader skill info.</returns>
	/// <param name="CharID">IChar I.</param>
	public IEnumerator RunLeaderSkillInfo ( int CharID)
	{
		// The sprite name is the ID followed by "_b_talk", so 103 gives "103_b_talk". The
		// description is looked up the same way as in ShowLeaderSkillInfo.
		string sCharID = CharID.ToString () + "_b_talk";
		_LeaderSkillChar.spriteName = sCharID;
        
        string desc = string.Empty;
		foreach ( KeyValuePair< int, ReaderSkillTable.sData > data in 
		        CSVLoader <ReaderSkillTable > .instance.GetData() )
		{
			if ( data.Value.charID == CharID )
			{
                desc = CSVLoader<GameTextTable>.instance.GetData()[data.Value.gamedescID].desc;
			}
		}
        _LeaderSkillDesc.text = desc;
        
        if (_LeaderSkillInfo)
        {
            _LeaderSkillInfo.SetActive(true);
            _LeaderSkillChar.MakePixelPerfect();
            _LeaderSkillInfo.GetComponent<UIPanel>().alpha = 1f;
        }
		
		// After 2 seconds the panel is set fully opaque and starts fading to 0 over 0.5 seconds.
		yield return new WaitForSeconds (2f);
		
		if (_LeaderSkillInfo)
		{
            _LeaderSkillInfo.GetComponent<UIPanel>().alpha = 1f;
			TweenAlpha.Begin(_LeaderSkillInfo, 0.5f, 0f);

            if (_LeaderSkillInfo.GetComponent<UIPanel>().alpha <= 0f)
                _LeaderSkillInfo.SetActive(false);
        }
	}
	
	private void InitIndicator()
	{
		// GetComponentsInChildren without includeInactive returns only active indicators, so this
		// must run before anything hides them. It runs once from Start, hides every indicator, and
		// leaves the arrow to point at them one at a time.
		GameObject localIndicaterObject = GameObject.Find("IndicatePos");
		if ( localIndicaterObject != null )
		{
			_IndicateList = localIndicaterObject.GetComponentsInChildren<IndicatorInfo>();
			if ( _IndicateList != null )
			{
				foreach ( IndicatorInfo indicater in _IndicateList )
				{
					indicater.gameObject.SetActive( false );
				}
			}
		}		
	}

	/// <summary>
	/// Orders by OderNum, ascending, with equal values giving 0, in the form a Comparison for
	/// sorting expects.
	/// </summary>
	private static int CompareByOderNum(GameObject a, GameObject b)
	{
		if( a.GetComponent<IndicatorInfo>().OderNum == b.GetComponent<IndicatorInfo>().OderNum )
		{
			return 0;
		}
		else if ( a.GetComponent<IndicatorInfo>().OderNum > b.GetComponent<IndicatorInfo>().OderNum )
		{
			return 1;
		}
		else
		{
			return -1;
		}
	}

	/// <summary>
	/// Chooses the first indicator not yet found whose OderNum equals _IndicateNum, so indicators
	/// are visited as 0, 1, 2 and so on. OderNum values must therefore run without gaps from 0 for
	/// all of them to be reached.
	/// </summary>
	private void SetCurrentIndicator()
	{
		if( _IndicateList == null )
		{
			return;
		}

		foreach( IndicatorInfo item in _IndicateList )
		{
			if( !item.IsFind )
			{
				if( _IndicateNum == item.OderNum )
				{
					_CurIndicator = item.gameObject;
					if( _DirArrow != null )
					{
						_DirArrow.SetActive( true );
					}
					break;
				}
			}	
		}
	}
	
	/// <summary>
	/// Creates the arrow once, then marks the current indicator as found when the player is within
	/// 3 units in the XZ plane, ignoring height. An indicator at (10,0,4) and a player at (8,5,5)
	/// are √5 ≈ 2.24 apart, which counts.
	/// </summary>
	private void FindIndicator()
	{
		if( _IndicateList != null && _DirArrow == null && _player != null )
		{
			_DirArrow = _player.GetComponent<PCController>().CreateSquadArrow();
		}

		if( _CurIndicator != null && _player != null )
		{
			float dist = Vector2.Distance(new Vector2(_CurIndicator.transform.position.x, _CurIndicator.transform.position.z), new Vector2(_player.transform.position.x, _player.transform.position.z));
			if( dist <= 3.0f )
			{
				_DirArrow.SetActive( false );
				_CurIndicator.GetComponent<IndicatorInfo>().IsFind = true;
				_CurIndicator = null;
				++_IndicateNum;
			}
		}	
	}

	/// <summary>
	/// When no indicator is current it asks for the next one, then keeps the arrow active and
	/// pointed at _CurIndicator, which becomes null once every indicator is found.
	/// </summary>
	private void ShowIndicatorArrow()
	{
		if( _CurIndicator == null )
		{
			SetCurrentIndicator();
		}

		if( _DirArrow != null )
		{
			_DirArrow.SetActive( true );
			_DirArrow.GetComponent<SquadArea>().SetPosObject( _CurIndicator );
		}
	}
	
	public void UsingGageBar( GAGE_TYPE gageType, float curgage, float fullgage )
	{
		// Places the event gauge over the driven character. The point 2 units above it is
		// projected to viewport space through the game camera, its depth is zeroed, and it is
		// mapped back through the UI camera into that camera's local space before parenting at
		// unit scale. The fill is cur/full, so 3 of 12 shows 0.25; GAGE_BOSS has no case.
		switch( gageType )
		{
			case GAGE_TYPE.GAGE_EVENT:
				{
					_EventGage.SetActive(true);
					Vector3 playerWorldPos = _playerController.gameObject.transform.position + new Vector3(0f, 2f, 0f);
					playerWorldPos = MonoSingleton<GameCamera>.instance.camera.WorldToViewportPoint( playerWorldPos );
					playerWorldPos.z = 0;
					playerWorldPos = _uiCamera.ViewportToWorldPoint( playerWorldPos );
					_EventGage.transform.localPosition = _uiCamera.transform.worldToLocalMatrix * playerWorldPos;
					_EventGage.transform.parent = _uiCamera.transform;
					_EventGage.transform.localScale = Vector3.one;
					_EventGage.transform.FindChild("bar").GetComponent<UISprite>().spriteName = "item_gauge";
					_EventGage.transform.FindChild("bar").GetComponent<UISprite>().fillAmount = curgage/fullgage;
				}
			break;
		}
	}

	/// <summary>
	/// Clamps into [0.01, 0.99]: 1.2 gives 0.99, -0.3 gives 0.01, and 0.5 stays 0.5.
	/// </summary>
	private float GetGagePos( float val )
	{
		float result = val;
		
		if( val >= 1f )
			result = 0.99f;
		else if( val <= 0f )
			result = 0.01f;

		return result;
	}

	/// <summary>
	/// Clamps into [0, 1]: 1.4 gives 1, and -0.2 gives 0.
	/// </summary>
	private float GetArrowPos( float val )
	{
		float result = val;
		
		if( val >= 1f )
			result = 1f;
		else if( val <= 0f )
			result = 0f;
		
		return result;
	}
	
	/// <summary>
	/// Classifies a viewport point by the side on which it lies off screen. All comparisons are
	/// strict, so a coordinate of exactly 0 or 1 falls through to NONE_, as does any point on
	/// screen. For example, (-0.2,0.5) gives LEFT_, (1.3,1.2) gives RIGHT_UP_, and (0.5,0.5) gives
	/// NONE_.
	/// </summary>
	private ARROW_DIRECT BossDirInform( Vector3 pos )
	{
		if( pos.x < 0f && (pos.y > 0 && pos.y < 1f))
			return ARROW_DIRECT.LEFT_;
		else if( pos.y < 0 && (pos.x > 0 && pos.x < 1f) )
			return ARROW_DIRECT.DWON_;
		else if( pos.x > 1f && (pos.y > 0 && pos.y < 1f) )
			return ARROW_DIRECT.RIGHT_;
		else if( pos.y > 1f && (pos.x > 0 && pos.x < 1f) )
			return ARROW_DIRECT.UP_;
		else if( pos.x < 0f && pos.y > 1f )
			return ARROW_DIRECT.LEFT_UP_;
		else if( pos.x > 1f && pos.y > 1f )
			return ARROW_DIRECT.RIGHT_UP_;
		else if( pos.x < 0f && pos.y < 0f )
			return ARROW_DIRECT.LEFT_DOWN_;
		else if( pos.x > 1f && pos.y < 0f )
			return ARROW_DIRECT.RIGHT_DOWN_;
			
		return ARROW_DIRECT.NONE_;
	}

	public void DeleteGageBar()
	{
		// Only hides the gauge; its position and parent are set again on the next UsingGageBar
		// call.
		_EventGage.SetActive(false);
	}
	
	public enum ARROW_DIRECT
	{
		NONE_,
		UP_,
		DWON_,
		LEFT_,
		RIGHT_,
		LEFT_UP_,
		RIGHT_UP_,
		LEFT_DOWN_,
		RIGHT_DOWN_
	}

	/// <summary>
	/// Splits num into hundreds, tens and units. Tens come from num/10 below 100 and from
	/// (num/10)%10 at 100 and above. GetCipher sets how many sprites show: 7 shows one sprite,
	/// wave_7; 42 shows wave_4 and wave_2; 105 shows wave_1, wave_0 and wave_5.
	/// </summary>
	private void SetWaveNumUI( int num )
	{
		int hundred = 0;
		int ten = 0;
		int unit = 0;

		hundred = num / 100;
		ten = ( hundred == 0 ) ? num / 10 : ( num / 10 ) % 10;
		unit = num % 10;

		_waveNumberUI.transform.FindChild( "num1" ).gameObject.SetActive( true );
		_waveNumberUI.transform.FindChild( "num2" ).gameObject.SetActive( true );
		_waveNumberUI.transform.FindChild( "num3" ).gameObject.SetActive( true );

		switch( GetCipher( hundred, ten, unit ) )
		{
		case 1 :
			_waveNumberUI.transform.FindChild( "num1" ).GetComponent<UISprite>().spriteName = GetNumberSprite( unit );
			_waveNumberUI.transform.FindChild( "num2" ).gameObject.SetActive( false );
			_waveNumberUI.transform.FindChild( "num3" ).gameObject.SetActive( false );
			break;
		case 10 :
			_waveNumberUI.transform.FindChild( "num1" ).GetComponent<UISprite>().spriteName = GetNumberSprite( ten );
			_waveNumberUI.transform.FindChild( "num2" ).GetComponent<UISprite>().spriteName = GetNumberSprite( unit );
			_waveNumberUI.transform.FindChild( "num3" ).gameObject.SetActive( false );
			break;
		case 100 :
			_waveNumberUI.transform.FindChild( "num1" ).GetComponent<UISprite>().spriteName = GetNumberSprite( hundred );
			_waveNumberUI.transform.FindChild( "num2" ).GetComponent<UISprite>().spriteName = GetNumberSprite( ten );
			_waveNumberUI.transform.FindChild( "num3" ).GetComponent<UISprite>().spriteName = GetNumberSprite( unit );
			break;
		}
	}

	/// <summary>
	/// Looks only at the hundreds and tens digits: both 0 give 1, a nonzero ten gives 10, and a
	/// nonzero hundred gives 100, so 0 and 9 both count as one digit.
	/// </summary>
	private int GetCipher( int hundred, int ten, int unit )
	{
		int cipher;
		if( hundred == 0 )
		{
			if( ten == 0 )
				cipher = 1;
			else
				cipher = 10;
		}
		else
			cipher = 100;
			
		return cipher;
	}

	private string GetNumberSprite( int num )
	{
		// Maps the digits 0 to 9 to their sprite names. Any other value yields string.Empty, such
		// as a hundreds value of 10 when num is 1000.
		string str = string.Empty;

		switch( num )
		{
		case 0:
			str = "wave_0";
			break;

		case 1:
			str = "wave_1";
			break;

		case 2:
			str = "wave_2";
			break;

		case 3:
			str = "wave_3";
			break;

		case 4:
			str = "wave_4";
			break;

		case 5:
			str = "wave_5";
			break;

		case 6:
			str = "wave_6";
			break;

		case 7:
			str = "wave_7";
			break;

		case 8:
			str = "wave_8";
			break;

		case 9:
			str = "wave_9";
			break;
		}

		return str;
	}

	private IEnumerator RunAttackUI( ATK_TYPE type )
	{
		GameObject targetGameObject = null;
		// Each attack type selects its banner, and a type without a case leaves the target null,
		// so nothing is shown.
		switch( type )
		{
		case ATK_TYPE.ATK_BLINDEYES :
			targetGameObject = _atkblindeyesUI;
			break;
		case ATK_TYPE.ATK_NOSKILL :
			targetGameObject = _atknoskillUI;
			break;
		case ATK_TYPE.ATK_SHIELD :
			targetGameObject = _atkshieldUI;
			break;
		case ATK_TYPE.ATK_SPEEDDOWN :
			targetGameObject = _atkspeeddownUI;
			break;
		case ATK_TYPE.ATK_ZOMBIEDOGS :
			targetGameObject = _atkzombiedogsUI;
			break;
		}

		if (targetGameObject)
		{
			targetGameObject.SetActive(true);
			targetGameObject.GetComponent<UIPanel>().alpha = 0f;
			
			TweenAlpha.Begin(targetGameObject, 0.5f, 1f);
		}
		
		yield return new WaitForSeconds ( 1f );
		
		if ( targetGameObject )
		{
			TweenAlpha.Begin( targetGameObject, 0.5f, 0f );
		}
		
		yield return new WaitForSeconds ( 0.5f );
	}

	/// <summary>
	/// Follows a sequence like RunMissionClear but with result FAIL. The wave timer stops in
	/// survival, NPCs are paused and cleared after one frame, and survival and multiplay wait 1.5
	/// seconds and skip the fail banner. The time-out banner shows only when bTimeout is true;
	/// banners hold for 3 seconds, fade out, and the result scene loads 1.5 seconds later.
	/// </summary>
	private IEnumerator RunMissionFail( bool bTimeout = false )
	{
		DestroyImmediate (adventure);
		MonoSingleton<Zombie>.instance._IsMissionResult = Zombie.MISSION_RESULT.FAIL;
		
 		MonoSingleton<Zombie>.instance._IsPlaying = false;
			
		bool bMissionFailUI = true;

		if( MonoSingleton<Zombie>.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_SURVIVAL )
		{
			MonoSingleton<ZombieWave>.instance.StopTimeCheck();
		}

		yield return null;

		MonoSingleton<NPCManager>.instance.PauseAliveNPC();
		MonoSingleton<NPCManager>.instance.ClearAliveNPC();

		if(MonoSingleton<Zombie>.instance.MODEIsSURVIVAL() || MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY())
		{
			yield return new WaitForSeconds ( 1.5f );
			bMissionFailUI = false;
		}
		
		E_PLAY_MODE ePlayMode = MonoSingleton<Zombie>.instance.GetPlayMode();
		if( ePlayMode == E_PLAY_MODE.E_PLAY_RANDOMMISSION )
		{
			string s_Level = string.Empty;
			switch ( MonoSingleton<Zombie>.instance._CurMissionLevel )
			{
			case Zombie.MISSION_LEVEL.EASY_:
				s_Level = "Easy";
				break;
			case Zombie.MISSION_LEVEL.NORMAL_:
				s_Level = "Normal";
				break;
			case Zombie.MISSION_LEVEL.HARD_:
				s_Level = "Hard";
				break;
			}
			Debug.Log( ePlayMode.ToString() );
			Debug.Log( s_Level );
			MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent( "Gameplay", "Fail", s_Level, 1 );
			Debug.Log( "googleAnalytics - Gameplay_Fail" + s_Level );
			MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent( "Gameplay", "Single play", "Manual", 1 );
			Debug.Log( "googleAnalytics - Gameplay_Single play_Manual" );
		}
		if(ePlayMode == E_PLAY_MODE.E_PLAY_MULTIPLAY)
		{
			MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent( "Gameplay", "Multi play", "Result", 1 );
			Debug.Log( "googleAnalytics - Gameplay_Multi play_Result" );
		}
		MonoSingleton<NordeRenProtocol>.instance.SendUserAchievement();
		
		if (MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine() != null)
        {
            MonoSingleton<FMOD_Manager>.instance.StopBGM(MonoSingleton<FMOD_Manager>.instance.FindPlayingBGMEngine());
        }

		MonoSingleton<Zombie>.instance.rewardList.Clear();
		MonoSingleton<NordeRenProtocol>.instance.randomboxResultItem.Clear();
		MonoSingleton<NordeRenProtocol>.instance.SendMissionResult_New(MonoSingleton<Zombie>.instance.MissionRewardID, E_RANDOMMISSION_CLEAR.E_MISSION_FAIL, out MonoSingleton<Zombie>.instance.randomreward);

		if( bMissionFailUI && _missionFailUI != null )
		{
			_missionFailUI.SetActive ( true );
			_missionFailUI.GetComponent<UIPanel>().alpha = 0f;

			TweenAlpha.Begin ( _missionFailUI, 0.5f, 1f );
		}

		if ( bTimeout && _missionTimeOut != null )
		{
			_missionTimeOut.SetActive ( true );
			_missionTimeOut.GetComponent<UIPanel>().alpha = 0f;
			
			TweenAlpha.Begin ( _missionTimeOut, 0.5f, 1f );
		}

		// The finish sound is played at the world origin at volume 1.
		AudioClip soundClip = (AudioClip)Resources.Load ( "Sound/Missionfinish" );
		AudioSource.PlayClipAtPoint ( soundClip, Vector3.zero, 1f );
		

		yield return new WaitForSeconds ( 3f );
		
		if ( bMissionFailUI && _missionFailUI)
		{
			TweenAlpha.Begin ( _missionFailUI, 0.5f, 0f );
		}

		if ( bTimeout && _missionTimeOut != null )
		{
			TweenAlpha.Begin ( _missionTimeOut, 0.5f, 0f );
		}

		yield return new WaitForSeconds ( 1.5f );
		
		if(MonoSingleton<Zombie>.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_SURVIVAL || MonoSingleton<Zombie>.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_MULTIPLAY)
		{
			LoadingScene.instance.nextScene = "result_Test";
			LoadingScene.instance.run( false );
		
			GameObject cameraObj = GameObject.Find ("UICamera");
			if (cameraObj) cameraObj.SetActive(false);
		}
		else
		{
			LoadingScene.instance.nextScene = "result_Test";
			LoadingScene.instance.run( false );
			
			GameObject cameraObj = GameObject.Find ("UICamera");
			if (cameraObj) cameraObj.SetActive(false);
		}


	}

	public void AddHitNum( Vector3 kPos, string _text )
	{
		// Floating damage number. A world anchor is spawned at kPos, and a label placed under
		// GAME_OBJECT_LABEL follows the anchor's tweened child through ObjectLabel. The other Add…
		// methods differ only in the label prefab and small tween changes.
		GameObject prefab = (GameObject) Resources.Load( "Prefab/ui/GameHitLabelObject" );
		GameObject clon = (GameObject) Instantiate( prefab ) as GameObject;
		GameObject clonTarget = clon.GetComponentInChildren<UITweener>().gameObject;
		clon.transform.position = kPos;

		GameObject prefab2 = (GameObject) Resources.Load( "Prefab/ui/Hit_UI" ) ;
		GameObject clon2 = (GameObject) Instantiate( prefab2 ) as GameObject;
        clon2.transform.parent = _objectLabelUI.transform;
		
		clon2.GetComponent<ObjectLabel>()._target = clonTarget.transform;
		
		clon2.GetComponent<UILabel>().text = _text;
		clon2.GetComponent<UILabel>().MakePixelPerfect();
	}

	public void AddCriHitNum( Vector3 kPos, string _text )
	{
		// Critical hits use the same anchor with the CriHit_UI label.
		GameObject prefab = (GameObject) Resources.Load( "Prefab/ui/GameHitLabelObject" );
		GameObject clon = (GameObject) Instantiate( prefab ) as GameObject;
		GameObject clonTarget = clon.GetComponentInChildren<UITweener>().gameObject;
		clon.transform.position = kPos;
		
		GameObject prefab2 = (GameObject) Resources.Load( "Prefab/ui/CriHit_UI" );
		GameObject clon2 = (GameObject) Instantiate( prefab2 ) as GameObject;
        clon2.transform.parent = _objectLabelUI.transform;
		
		clon2.GetComponent<ObjectLabel>()._target = clonTarget.transform;
		
		clon2.GetComponent<UILabel>().text = _text;
		clon2.GetComponent<UILabel>().MakePixelPerfect();
	}

	public void AddHealNum( Vector3 kPos, string _text )
	{
		// Heal numbers use the same anchor with the HPRegen_UI label.
		GameObject prefab = (GameObject) Resources.Load( "Prefab/ui/GameHitLabelObject" );
		GameObject clon = (GameObject) Instantiate( prefab ) as GameObject;
		GameObject clonTarget = clon.GetComponentInChildren<UITweener>().gameObject;
		clon.transform.position = kPos;
		
		GameObject prefab2 = (GameObject) Resources.Load( "Prefab/ui/HPRegen_UI" );
		GameObject clon2 = (GameObject) Instantiate( prefab2 ) as GameObject;
        clon2.transform.parent = _objectLabelUI.transform;
		
		clon2.GetComponent<ObjectLabel>()._target = clonTarget.transform;
		
		clon2.GetComponent<UILabel>().text = _text;
		clon2.GetComponent<UILabel>().MakePixelPerfect();
	}
	
	public void AddBucksNum( Vector3 kPos, string _text )
	{
		GameObject prefab = (GameObject) Resources.Load( "Prefab/ui/GameHitLabelObject" );
		GameObject clon = (GameObject) Instantiate( prefab ) as GameObject;
		GameObject clonTarget = clon.GetComponentInChildren<UITweener>().gameObject;
		// The anchor's TweenPosition is switched off so the money label stays where it appeared.
		// The text is prefixed with NGUI's bracketed colour markup, and the scale is fixed at 30
		// with its TweenScale off.
		clonTarget.GetComponentInChildren<TweenPosition>().enabled = false;
		clon.transform.position = kPos;
		
		GameObject prefab2 = (GameObject) Resources.Load( "Prefab/ui/GameBucksLabelUI" );
		GameObject clon2 = (GameObject) Instantiate( prefab2 ) as GameObject;
        clon2.transform.parent = _objectLabelUI.transform;
		
		clon2.GetComponent<ObjectLabel>()._target = clonTarget.transform;
		
		clon2.GetComponent<UILabel>().text = "[fcff00]" + _text;
		clon2.GetComponent<UILabel>().MakePixelPerfect();
		clon2.GetComponent<UILabel>().transform.localScale = new Vector3(30f, 30f, 1f);
		Vector3 originScale = clon2.transform.localScale;
		clon2.GetComponent<TweenScale>().enabled = false;
	}

	public void AddItemEffect( Vector3 kPos, string _text )
	{
		GameObject prefab = (GameObject) Resources.Load( "Prefab/ui/GameHitLabelObject" );
		GameObject clon = (GameObject) Instantiate( prefab ) as GameObject;
		GameObject clonTarget = clon.GetComponentInChildren<UITweener>().gameObject;
		// Item effects reuse the money label prefab with the same fixed position and scale but
		// without the colour prefix.
		clonTarget.GetComponentInChildren<TweenPosition>().enabled = false;
		clon.transform.position = kPos;
		
		GameObject prefab2 = (GameObject) Resources.Load( "Prefab/ui/GameBucksLabelUI" );
		GameObject clon2 = (GameObject) Instantiate( prefab2 ) as GameObject;
        clon2.transform.parent = _objectLabelUI.transform;
		
		clon2.GetComponent<ObjectLabel>()._target = clonTarget.transform;
		
		clon2.GetComponent<UILabel>().text = _text;
		clon2.GetComponent<UILabel>().MakePixelPerfect();
		clon2.GetComponent<UILabel>().transform.localScale = new Vector3(30f, 30f, 1f);
		Vector3 originScale = clon2.transform.localScale;
		clon2.GetComponent<TweenScale>().enabled = false;

	}

	public void AddMissEffect( Vector3 kPos, string _text )
	{
		GameObject prefab = (GameObject) Resources.Load( "Prefab/ui/GameHitLabelObject" );
		GameObject clon = (GameObject) Instantiate( prefab ) as GameObject;
		GameObject clonTarget = clon.GetComponentInChildren<UITweener>().gameObject;
		// The miss label's anchor rises to (0,2,0), and its alpha fade starts at once and lasts
		// 0.5 seconds.
		clonTarget.GetComponentInChildren<TweenPosition>().to = new Vector3(0f, 2.0f, 0f);
		clon.transform.position = kPos;
		
		GameObject prefab2 = (GameObject) Resources.Load( "Prefab/ui/GameBucksLabelUI" );
		GameObject clon2 = (GameObject) Instantiate( prefab2 ) as GameObject;
		clon2.GetComponent<TweenAlpha>().delay = 0f;
		clon2.GetComponent<TweenAlpha>().duration = 0.5f;
        clon2.transform.parent = _objectLabelUI.transform;
		
		clon2.GetComponent<ObjectLabel>()._target = clonTarget.transform;
		
		clon2.GetComponent<UILabel>().text = _text;
		clon2.GetComponent<UILabel>().MakePixelPerfect();
		clon2.GetComponent<UILabel>().transform.localScale = new Vector3(30f, 30f, 1f);
		Vector3 originScale = clon2.transform.localScale;
		clon2.GetComponent<TweenScale>().enabled = false;
	}

	public void AddHitImage( Vector3 kPos, string _spriteName )
	{
		GameObject prefab = (GameObject) Resources.Load( "Prefab/ui/GameHitLabelObject" );
		GameObject clon = (GameObject) Instantiate( prefab ) as GameObject;
		GameObject clonTarget = clon.GetComponentInChildren<UITweener>().gameObject;
		clon.transform.position = kPos;
		
		GameObject prefab2 = (GameObject) Resources.Load( "Prefab/ui/GameHitImageUI" );
		GameObject clon2 = (GameObject) Instantiate( prefab2 ) as GameObject;
        clon2.transform.parent = _objectLabelUI.transform;
		
		clon2.GetComponent<UISprite>().spriteName = _spriteName;
		clon2.GetComponent<UISprite> ().MakePixelPerfect ();
		
		clon2.GetComponent<ObjectLabel>()._target = clonTarget.transform;
		
		// The int overload of Random.Range excludes the maximum, so the tilt runs from -20 to 19
		// degrees.
		int randomAngle = UnityEngine.Random.Range ( -20, 20 );
		
		clon2.GetComponent<ObjectLabel>().transform.localRotation = Quaternion.Euler (0f, 0f, (float)randomAngle );
		
		// The scale tween runs from the prefab's scale to 1.5 times that scale, so 1 grows to 1.5.
		Vector3 originScale = clon2.transform.localScale;
		TweenScale kTwn = clon2.GetComponent<TweenScale>();
		kTwn.from = originScale;
		kTwn.to = new Vector3( originScale.x * 1.5f, originScale.y * 1.5f, originScale.z * 1.5f );
	}

	/// <summary>
	/// 폭탄 아이템 사용시에 랜덤하게 연출 10회
	/// </summary>
	/// <returns>The bomb item.</returns>
	private IEnumerator RunBombItem()
	{
		// Ten explosions spaced 0.1 seconds apart, about 1 second in total. Each picks a random
		// angle and a radius from 2 to 3 and tweens from the player to that point in the XZ plane;
		// angle 0 gives direction (0,1), and radius 2.5 gives offset (0,0,2.5). Without a player,
		// an iteration spawns nothing but still counts.
		int offsetCount = 0;
		while ( offsetCount < 10 )
		{
			if ( _player != null)
			{
				float fAngle = UnityEngine.Random.Range( 0, Mathf.PI * 2.0f );
				
				Vector2 kTargetPos = new Vector2 ( Mathf.Sin(fAngle), Mathf.Cos(fAngle) );
				kTargetPos *= UnityEngine.Random.Range ( 2f, 3f );
				
				GameObject effect = (GameObject)Resources.Load( "Prefab/weapon/ItemBomb" );
				GameObject effectClon = (GameObject)GameObject.Instantiate( effect, _player.transform.position, Quaternion.identity ) as GameObject;
				effectClon.GetComponent<BombItem>().tweenPos.from = _player.transform.position;
				effectClon.GetComponent<BombItem>().tweenPos.to = _player.transform.position + new Vector3( kTargetPos.x, 0, kTargetPos.y ); 
			}
			yield return new WaitForSeconds( 0.1f );
			++offsetCount;
		}
	}
	
	/// <summary>
	/// 전송받은 아이템 사용처리
	/// </summary>
	/// <param name="nItemType">N item type.</param>
	void OnRecvUseItem(int nItemType)
	{
		// Applies an item's effect to this client. UseItem1 and UseItem2 call it directly outside
		// multiplay.
		switch ((ItemController.E_ITEM_TYPE)nItemType)
		{
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL:
				{
					// Revival revives only the first dead character found in slot order.
					GameObject[] objList = MonoSingleton<MainLogic>.instance.GetPlayers();
					foreach (GameObject obj in objList)
					{
						if (obj)
						{
							PlayerController player = obj.GetComponent<PlayerController>();
							if (player && player.IsDead())
							{
								player.Revival();
								break;
							}
						}
					}
				}
				break;
			//-----------------------------------------------------
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB:
				{
					StartCoroutine( RunBombItem() );
				}
				break;
			//-----------------------------------------------------
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_BLOCK_SEE:
				{
					GameObject position = (GameObject)Resources.Load( "Prefab/fx/eff_blind" );
					GameObject positionClon = (GameObject)GameObject.Instantiate( position ) as GameObject;
					positionClon.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
					positionClon.transform.localScale = Vector3.one;

					// Blindness sets a 5-second view lock, and Update ends the blur when it runs
					// out.
					_viewLockTime = 5.0f;
				}
				break;
			//-----------------------------------------------------
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_MOVE:
				{
                    GameObject[] objList = MonoSingleton<MainLogic>.instance.GetPlayers();
                    foreach (GameObject obj in objList)
                    {
                        if (obj)
                        {
                            PlayerController player = obj.GetComponent<PlayerController>();
                            if (player && !player.IsDead())
                            {
                                GameObject position = (GameObject)Resources.Load("Prefab/fx/eff_slow");
                                GameObject positionClon = (GameObject)GameObject.Instantiate(position) as GameObject;
                                positionClon.transform.parent = obj.transform;
                                positionClon.transform.localPosition = new Vector3(0.0f, 0.1f, 0.0f);
                                positionClon.transform.localScale = Vector3.one;

                                // The slow effect is placed relative to the character and then
                                // detached, so it stays at that spot while the character moves on
                                // during the 5-second movement lock.
                                positionClon.transform.parent = null;
                            }
                        }
                    }
					
					_moveLockTime = 5.0f;
				}
				break;
			//-----------------------------------------------------
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_SKILL:
                {
                    GameObject[] objList = MonoSingleton<MainLogic>.instance.GetPlayers();
                    foreach (GameObject obj in objList)
                    {
                        if (obj)
                        {
                            PlayerController player = obj.GetComponent<PlayerController>();
                            if (player && !player.IsDead() )
                            {
                                // The mute effect stays attached to each living character for the
                                // 5-second skill lock.
                                GameObject position = (GameObject)Resources.Load("Prefab/fx/fx_mute");
                                GameObject positionClon = (GameObject)GameObject.Instantiate(position) as GameObject;
                                positionClon.transform.parent = obj.transform;
                                positionClon.transform.localPosition = new Vector3(0f, 0.1f, 0f);
                                positionClon.transform.localScale = Vector3.one;
                            }
                        }
                    }
					
					_skillLockTime = 5.0f;
				}
				break;
			//-----------------------------------------------------
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_ZOMBIE:
				{
					MonoSingleton<NPCManager>.instance.StartEventSpawn();
				}
				break;
		}
	}

	void OnRecvDeadUser(string userNickname)
	{
		// Each dead user's nickname is appended to _PVPRank, so the list follows the order of
		// elimination. This client fails when the name is its own; otherwise it wins and reopens
		// the room when it is still alive and only one player remains.
		MonoSingleton<Zombie>.instance._PVPRank.Add(userNickname);

		if (PhotonNetwork.player.name == userNickname)
		{
			GameFail();
		}
		else
		{
			if (PhotonProtocol.instance.IsDead == false && PhotonProtocol.instance.AliveCount == 1)
			{
				PhotonNetwork.room.open = true;
				GameClear();
			}
		}
	}
	
	void OnRecvMultiRoomInfo( string userNickname )
	{
		// With one user or none left in the room, the room is reopened and the game is cleared.
		if( PhotonProtocol.instance.roomUserInfo.Count <= 1 )
		{
			PhotonNetwork.room.open = true;
            GameClear();
		}
	}

	/// <summary>
	/// 살아 있는 플래이어 들의 공격을 막는다.
	/// </summary>
	public void DontAttackAlivePC ( bool bStopAttack )
	{
		// Applies only to living characters; dead ones keep their current attack state.
		if ( _pc != null)
		{			
			for ( int iInc = 0; iInc < _pc.Length; ++iInc )
			{
				if ( _pc[iInc] != null )
				{
					AI_BASE ai_DontattackTarget = _pc[iInc].GetComponent<AI_BASE>();
					if ( !ai_DontattackTarget.isDead() )
					{
						ai_DontattackTarget.StopAttack( bStopAttack );
					}
				}
			}
		}
	}
	
	private void OnRecvUserDataInfo()
	{
		// Reads entries 0 and 1 of currentUseItem, which Awake always adds, to set each slot's
		// back sprite, fill sprite and owned count.
		if (_ItemSlot1 != null)
		{
			string itemSprite = GetItemSpriteName((int)MonoSingleton<UserDataMgr>.instance.currentUseItem[0]).ToString();
			_ItemSlot1.transform.FindChild("BackSprite").gameObject.GetComponent<UISprite>().spriteName = itemSprite;
			_ItemFSprite1.spriteName = itemSprite;
			_ItemSlot1.transform.FindChild("itemnum").GetComponent<UILabel>().text = GetItemCount((int)MonoSingleton<UserDataMgr>.instance.currentUseItem[0]).ToString();
		}

		if (_ItemSlot2 != null)
		{
			string itemSprite = GetItemSpriteName((int)MonoSingleton<UserDataMgr>.instance.currentUseItem[1]).ToString();
			_ItemSlot2.transform.FindChild("BackSprite").gameObject.GetComponent<UISprite>().spriteName = itemSprite;
			_ItemFSprite2.spriteName = itemSprite;
			_ItemSlot2.transform.FindChild("itemnum").GetComponent<UILabel>().text = GetItemCount((int)MonoSingleton<UserDataMgr>.instance.currentUseItem[1]).ToString();
		}
	}

	private string GetItemSpriteName(int type)
	{
		// Maps the item type codes 12 to 15 to sprite names. Any other code gives string.Empty.
		string temp = string.Empty;
		switch (type) {
			case 12: // 아이템 AED
				temp = "item1";
				break;
			case 13: // 아이템 Bomb
				temp = "item2";
				break;
			case 14: // 아이템 EXP UP
				temp = "item3";
				break;
			case 15: // 아이템 HUM++
				temp = "item4";
				break;
		}
		return temp;
	}

	private int GetItemCount(int type)
	{
		// Only codes 12 and 13 have a stored count; any other code shows 0.
		int cnt = 0;
		switch (type) {
			case 12: // 아이템 AED
				cnt = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt;
				break;
			case 13: // 아이템 Bomb
				cnt = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt;
				break;
		}
		return cnt;
	}

	public void UseItem1()
	{
		// Runs only while item 1 is ready and its type is positive. Revival needs AED stock and at
		// least one dead character, and the bomb needs bomb stock. Other types skip those checks.
		// Use is counted in playGameData and sent to the server, and then the effect is either
		// broadcast in multiplay or applied locally. Both routes start the cooldown.
		if (_IsItem1)
		{
			if ((int)MonoSingleton<UserDataMgr>.instance.currentUseItem[0] > 0)
			{
				switch (MonoSingleton<UserDataMgr>.instance.currentUseItem[0])
				{
					case ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL:
						{
							if (MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt <= 0)
								return;

							// bCanUse becomes false once any dead character is found, so a squad
							// with nobody dead returns without consuming the item.
							bool bCanUse = true;
							GameObject[] objList = MonoSingleton<MainLogic>.instance.GetPlayers();
							if (objList == null)
								return;
							
							foreach (GameObject obj in objList)
							{
								if (obj)
								{
									PlayerController player = obj.GetComponent<PlayerController>();
									if (player && player.IsDead())
									{
										bCanUse = false;
									}
								}
							}
							if (bCanUse)
								return;
							MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[21]++;
							MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_AED, 1);
						}
						break;

					case ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB:
						{
							if (MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt <= 0)
								return;
							MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[19]++;
							MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_BOMB, 1);
						}
						break;
				}
				
				E_PLAY_MODE PlayMode = MonoSingleton<Zombie>.instance.GetPlayMode();
				if (PlayMode == E_PLAY_MODE.E_PLAY_MULTIPLAY)
				{
					PhotonProtocol.instance.SendUseItem((int)MonoSingleton<UserDataMgr>.instance.currentUseItem[0], PhotonNetwork.player.ID, PhotonNetwork.player.ID);
				}
				else
				{
					OnRecvUseItem((int)MonoSingleton<UserDataMgr>.instance.currentUseItem[0]);
				}
				_IsItem1 = false;
				_ItemCooltime1 = 0f;
			}
		}
	}

	public void UseItem2()
	{
		// Follows the same flow as UseItem1 for entry 1. Revival here checks only the stock and
		// not whether anyone is dead.
		if (_IsItem2)
		{
			if ((int)MonoSingleton<UserDataMgr>.instance.currentUseItem[1] > 0)
			{
				switch (MonoSingleton<UserDataMgr>.instance.currentUseItem[1])
				{
					case ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL:
						{
							if (MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt <= 0)
								return;
							MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[21]++;
							MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_AED, 1);
						}

						break;

					case ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB:
						{
							if (MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt <= 0)
								return;
							MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[19]++;
							MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_BOMB, 1);
						}
						break;
				}

				E_PLAY_MODE PlayMode = MonoSingleton<Zombie>.instance.GetPlayMode();
				if (PlayMode == E_PLAY_MODE.E_PLAY_MULTIPLAY)
				{
					PhotonProtocol.instance.SendUseItem((int)MonoSingleton<UserDataMgr>.instance.currentUseItem[1], PhotonNetwork.player.ID, PhotonNetwork.player.ID);
				}
				else
				{
					OnRecvUseItem((int)MonoSingleton<UserDataMgr>.instance.currentUseItem[1]);
				}
				_IsItem2 = false;
				_ItemCooltime2 = 0f;
			}
		}
	}

	public void AllReload()
	{
		// For each filled slot, empties the main weapon's fire count and flags it for reload.
		if (_pc != null)
		{			
			for (int i = 0; i < _pc.Length; ++i)
			{
				if (_pc[i] != null)
				{
					WeaponObject kObject = _pc[i].GetComponent<AttackAnimation>().GetMainWeapon();
					kObject.SetFireCount(0);
					kObject.SetReload(true);
				}
			}
		}
	}

	public void GameFinish()
	{
        // Runs when the player leaves mid-game. It tears down the wave manager in survival or
        // multiplay, logs an exit event for random missions, flags the return to the lobby, and
        // loads the _lobby scene.
        if (MonoSingleton<Zombie>.instance.MODEIsSURVIVAL() || MonoSingleton<Zombie>.instance.MODEIsMULTIPLAY())
        {
            MonoSingleton<ZombieWave>.instance.Destroy();
        }

		E_PLAY_MODE ePlayMode = MonoSingleton<Zombie>.instance.GetPlayMode();
		if( ePlayMode == E_PLAY_MODE.E_PLAY_RANDOMMISSION )
		{
			string s_Level = string.Empty;
			switch ( MonoSingleton<Zombie>.instance._CurMissionLevel )
			{
			case Zombie.MISSION_LEVEL.EASY_:
				s_Level = "Easy";
				break;
			case Zombie.MISSION_LEVEL.NORMAL_:
				s_Level = "Normal";
				break;
			case Zombie.MISSION_LEVEL.HARD_:
				s_Level = "Hard";
				break;
			}
			MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent( "Gameplay", "Exit", s_Level, 1 );
			Debug.Log( "googleAnalytics - Gameplay_Exit" + s_Level );
		}

		MonoSingleton<Zombie>.instance._BackLobby = true;

		LoadingScene.instance.nextScene = "_lobby" ;
		LoadingScene.instance.run (false);
	}

	/// <summary>
	/// Each value selects one warning banner in RunAttackUI.
	/// </summary>
	public enum ATK_TYPE
	{
		ATK_BLINDEYES,
		ATK_NOSKILL,
		ATK_SHIELD,
		ATK_SPEEDDOWN,
		ATK_ZOMBIEDOGS
	}

	/// <summary>
	/// Only GAGE_EVENT has a case in UsingGageBar.
	/// </summary>
	public enum GAGE_TYPE
	{
		GAGE_EVENT,
		GAGE_BOSS
	}

    /// <summary>
    /// Four integer totals filled per squad by NewPlayer_S2 from ReaderSkillTable columns.
    /// </summary>
    public struct PassiveSkillStat
    {
		public int ATK;
		public int DEF;
		public int EVA;
		public int REC;
    }
}
