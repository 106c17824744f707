/*
 * Builds the match result screen from data left by the finished game. Start first hides every
 * widget, then splits Zombie.instance.rewardList into per-category ID lists and single totals, and
 * maps the play mode to a RESULT_MISSION_TYPE. The chosen branch fills up to four character panels
 * and queues rows into _AcquirList. StartResultInfoUI later turns each queued row into a prefab,
 * and CalcScore, CalcExp and CalcReward count its number up. For PVP, SetMissionResultLog must
 * fill _PVP_UserRanking before the panels call GetUserRanking. Weapon and part previews pass the
 * shared _target field to OnTakePicture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultScene : MonoBehaviour {
	
	/// <summary>
	/// Pairs a row number with a row type. SetResultUnfoUI parents row 1 to _AcquirePos[0], row 2
	/// to [1], and so on up to row 4.
	/// </summary>
	private class ACQUIRE_LIST
	{
		public int lineNumber;
		public RESULT_INFO_TYPE type;
		public ACQUIRE_LIST(int a, RESULT_INFO_TYPE b)
		{
			lineNumber = a;
			type = b;
		}
	}
	
	/// <summary>
	/// Chooses both the prefab path in GetResultUIPath and the count-up coroutine in
	/// SetResultUnfoUI. REWARDADD has a path but no coroutine, and NONE has neither.
	/// </summary>
	public enum RESULT_INFO_TYPE
	{
		NONE=0,
		EXP=1,
		REWARD=2,
		REWARDADD=3,		// 보너스.
		SCORE=4,
		ITEM=5,
	}
	/// <summary>
	/// Start sets this from the play mode. SCENARIO_ is the fallback for every play mode not
	/// matched explicitly.
	/// </summary>
	public enum RESULT_MISSION_TYPE
	{
		NONE_=0,		// 아무것도 아님. (완료 못여부 판단)
		PVP_,			// PVP 모드
		PVE_,			// PVE : 무한모드
		ADV_,			// Randommission
		SCENARIO_,		// ADV 스테이지.
	}

	public GameObject _Rendombox;
	public GameObject _Pendant;
	public GameObject _Item_Booster;
	public GameObject _Bullets;
	
	/// <summary>
	/// Filled by Start in on-screen order and read one entry at a time by StartResultInfoUI.
	/// </summary>
	private List<ACQUIRE_LIST> _AcquirList = new List<ACQUIRE_LIST>();
	
	/// <summary>
	/// Panel children are found by name: expBar, id, job, level, nextLevel, pic, LevelUP, Rank,
	/// DisConnect and mul_nextLevel. Scenario and PVE index panels by party slot; PVP indexes them
	/// by room-entry order.
	/// </summary>
	public GameObject[] _CharInfo = new GameObject[4];
	
	public GameObject[] _AcquirePos = new GameObject[3];
	private bool[] _AcqIsActive = new bool[3];
	
	public UILabel _GradeLabel;
	public UISprite _GradeSprite;
	
	public GameObject[] _AcItemInfo = new GameObject[4];
	
	public UISprite[] _GradeStar = new UISprite[3];
	
	private bool _IsDead;
	public UISprite _ReaderChar;
	
	/// <summary>
	/// Single totals from the reward list. A later entry of the same type overwrites an earlier one
	/// rather than adding to it.
	/// </summary>
	private int _money;
	private int _cannedfood;
	private int _exp;
	private int _score;
	private int _bonusexp;
	
	/// <summary>
	/// Per-category reward IDs, appended in reward-list order with duplicates kept.
	/// </summary>
	private List<int> _charID = new List<int>();
	private List<int> _weaponID = new List<int>();
	private List<int> _partsID = new List<int>();
	private List<int> _talismanID = new List<int>();
	private List<int> _bulletID = new List<int>();
	private List<int> _boxID = new List<int>();
	
	/// <summary>
	/// _ItemSlot and _itemPic are parallel: the same index is the slot object and its
	/// render-texture target.
	/// </summary>
	public GameObject[] _ItemSlot = new GameObject[6];
	public UITexture[] _itemPic = new UITexture[6];
	
	/// <summary>
	/// Next free index in _ItemSlot. SetItemInfo advances it across all four categories, so their
	/// combined count must fit in the six slots.
	/// </summary>
	private int _ItemSlotNumber;
		
	/// <summary>
	/// Weapon instance built most recently by OnWeaponPicture or OnPartsPiture. OnTakePicture reads
	/// it before its first yield, so it sees this object before another call replaces it.
	/// </summary>
	private GameObject _target;
	/// <summary>
	/// Becomes true only at the end of OnRecvItemALL, which waits three seconds first, so it is
	/// still false when Start checks it.
	/// </summary>
	bool _IsShowItemList;
	
	// 백버튼 판단.
	
	public GameObject _ADV_BackUI;		// image story 구분화.
	public GameObject _ADV_BG;		// image story 구분화.
	public GameObject _PVE_BackUI;		// image story 구분화.
	public GameObject _PVP_BackUI;		// pvp.
	
	public GameObject _Grade_Wave;		// 웨이브.
	public UILabel _MissionType_Log;	// 인게임 로그.
	
	/// <summary>
	/// Set once in Start. SetResultUnfoUI reads it to pick the ribbon background for each row.
	/// </summary>
	private RESULT_MISSION_TYPE _ResultMissionType;
		
	public GameObject _NewRecord;
	
	/// <summary>
	/// Four right-aligned anchors for item cards. OnRecvItemALL fills the last N of them for N
	/// items.
	/// </summary>
	public GameObject[] _ItemSlotPos = new GameObject[4];
		
	private float _DelayTime=1.0f;
	
	/// <summary>
	/// One highlight per panel. In PVP it marks the row whose player name equals the local
	/// nickname.
	/// </summary>
	public UISprite[] _MineLight = new UISprite[4];
	
	// pvp 에서만 사용.
	private Dictionary<string, int> _PVP_UserRanking = new Dictionary<string, int>();
	
	/// <summary>
	/// Order matters here. ResetResultUI hides everything before any branch enables what it needs.
	/// SetMissionResultLog runs before the PVP panel loop that reads its ranking. Disconnected
	/// users are removed from the shared room table only after that loop has used their _IsConnect
	/// flag.
	/// </summary>
	void Start () {
		
		// All later delays use WaitForSeconds, which follows scaled time, so a leftover timeScale
		// of zero would stall every coroutine on this screen.
		Time.timeScale = 1.0f;			// 재시작시 타입스케일 초기화. 일단 이렇게 넣어놓는다.
		
		ResetResultUI();
		
		// reward item list.
		for(int i=0;i<Zombie.instance.rewardList.Count;i++)
		{
			// Item categories append their ID to a list; value categories (money, canned food,
			// exp, score, bonus exp) overwrite one total. Types not listed here are ignored.
			switch(Zombie.instance.rewardList[i].type)
			{
				case MissionReward.E_TYPE_ITEM.E_TYPE_CHAR:
					_charID.Add((int)Zombie.instance.rewardList[i].id);
					break;
				case MissionReward.E_TYPE_ITEM.E_TYPE_WEAPON:
					_weaponID.Add((int)Zombie.instance.rewardList[i].id);
					break;
				case MissionReward.E_TYPE_ITEM.E_TYPE_PARTS:
					_partsID.Add((int)Zombie.instance.rewardList[i].id);
					break;
				case MissionReward.E_TYPE_ITEM.E_TYPE_TALISMAN:
					_talismanID.Add((int)Zombie.instance.rewardList[i].id);
					break;
				case MissionReward.E_TYPE_ITEM.E_TYPE_BULLET:
					_bulletID.Add((int)Zombie.instance.rewardList[i].id);
					break;
				case MissionReward.E_TYPE_ITEM.E_TYPE_BOX:
					_boxID.Add((int)Zombie.instance.rewardList[i].id);
					break;
				case MissionReward.E_TYPE_ITEM.E_TYPE_MONEY:
					_money = Zombie.instance.rewardList[i]._value;
					break;
				case MissionReward.E_TYPE_ITEM.E_TYPE_CANNEDFOOD:
					_cannedfood = Zombie.instance.rewardList[i]._value;
					break;
				case MissionReward.E_TYPE_ITEM.E_TYPE_EXP:
					_exp = Zombie.instance.rewardList[i]._value;
					break;
				case MissionReward.E_TYPE_ITEM.E_TYPE_SCORE:
					_score = Zombie.instance.rewardList[i]._value;
					break;
				case MissionReward.E_TYPE_ITEM.E_TYPE_BONUS_EXP:
					_bonusexp = Zombie.instance.rewardList[i]._value;
					break;
			}
		}
		
		// 혹시나 죽었는지 체크.
		foreach(KeyValuePair<int,MultiRoomUserInfo> kvp in PhotonProtocol.instance.multiRoomUserInfo)
		{
			// True if any room entry is both dead and the local player.
			if(kvp.Value._dead && kvp.Value._player.isLocal)
			{
				_IsDead = true;
			}
		}
		
		// 별 발동적용 아래로...
		StartCoroutine(ShotClassStar());
		
		// Random mission maps to ADV_, survival to PVE_ and multiplay to PVP_; any other mode is
		// treated as SCENARIO_.
		E_PLAY_MODE temp_PM = Zombie.instance.GetPlayMode();
		
		if( temp_PM == E_PLAY_MODE.E_PLAY_RANDOMMISSION)
		{
			_ResultMissionType = RESULT_MISSION_TYPE.ADV_;
		}else if(temp_PM == E_PLAY_MODE.E_PLAY_SURVIVAL)
		{
			_ResultMissionType = RESULT_MISSION_TYPE.PVE_;
		}else if(temp_PM == E_PLAY_MODE.E_PLAY_MULTIPLAY)
		{
			_ResultMissionType = RESULT_MISSION_TYPE.PVP_;
		}else
		{
			_ResultMissionType = RESULT_MISSION_TYPE.SCENARIO_;
		}
		
		// Sets the title text and, for PVP, builds _PVP_UserRanking, which the PVP panel loop
		// below depends on.
		SetMissionResultLog(_ResultMissionType);
		
		// Scenario and random-mission results share the ADV background. Only scenario-mode
		// missions that are not random missions use the fixed mission roster in the first branch.
		if( _ResultMissionType == RESULT_MISSION_TYPE.SCENARIO_ || _ResultMissionType == RESULT_MISSION_TYPE.ADV_)
		{
			// image b ui active.
			_ADV_BackUI.SetActive(true);
			_ADV_BG.SetActive(true);
			// SCENARIO_MODE
			if(UserDataMgr.instance.currentMissionMode == UIStory_missionList.E_MODE.E_MODE_SCENARIO && temp_PM != E_PLAY_MODE.E_PLAY_RANDOMMISSION)
			{
				
				// A slot whose mission charID is 0 is skipped, so its panel stays hidden by
				// ResetResultUI.
				for(int i=0;i<4;i++)
				{
					// char pos check.
					if(i==0)
					{	
						if(CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].charID1 == 0)
							continue;
					}
					if(i==1)
					{
						if(CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].charID2 == 0)
							continue;
					}
					if(i==2)
					{
						if(CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].charID3 == 0)
							continue;
					}
					if(i==3)
					{
						if(CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].charID4 == 0)
							continue;
					}
					
					// The slot's exp, level and character ID are read here, but the panel shows
					// the mission's own character instead (see the switch below).
					_CharInfo[i].SetActive(true);
					int temp_exp = UserDataMgr.instance.userGameInfo.GetSlot(i)._exp;
					int temp_level = UserDataMgr.instance.userGameInfo.GetSlot(i)._level;
					int temp_charID =  UserDataMgr.instance.userGameInfo.GetSlot(i)._charID;
					
					
					int temp_nextexp = CSVLoader<ExpTable>.instance.GetData()[(int)temp_level + 1].Exp - (int)temp_exp;
					
					// Overrides the slot's character with the mission table's character for this
					// position, so the panel shows the mission's roster.
					switch(i)
					{
					case 0:
						temp_charID = CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].charID1;
						break;
					case 1:
						temp_charID = CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].charID2;
						break;
					case 2:
						temp_charID = CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].charID3;
						break;
					case 3:
						temp_charID = CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].charID4;
						break;
					}
					

					// Scenario panels always show a full bar, "Lv.1" and zero EXP to the next
					// level, whatever the slot holds.
					_CharInfo[i].transform.FindChild("expBar").GetComponent<UISprite>().fillAmount = 1.0f;
					// The display name is found by turning the character's name_Id into text
					// through GameTextTable.
					_CharInfo[i].transform.FindChild("id").GetComponent<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<CharTable>.instance.GetData()[temp_charID].name_Id].desc;
					_CharInfo[i].transform.FindChild("job").GetComponent<UISprite>().spriteName = Zombie.instance.GetJobSpriteName(temp_charID);
					_CharInfo[i].transform.FindChild("level").GetComponent<UILabel>().text = "Lv.1";
					_CharInfo[i].transform.FindChild("nextLevel").GetComponent<UILabel>().text = "Next Level 0 EXP";
					_CharInfo[i].transform.FindChild("pic").GetComponent<UISprite>().spriteName = GetPicSpriteName(temp_charID);
					
				}
				
				// read Char.
				_ReaderChar.spriteName = string.Format("{0}_b_talk",CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].charID1.ToString());
				
				// acquire list.
				// 미션은 exp가 없다.
				ACQUIRE_LIST temp_scoure = new ACQUIRE_LIST(1,RESULT_INFO_TYPE.SCORE);
				// Scenario layout: score on row 1 and reward on row 2. The item row stays on row 4
				// even though row 3 is unused here.
				_AcquirList.Add (temp_scoure);
				ACQUIRE_LIST temp_reward = new ACQUIRE_LIST(2,RESULT_INFO_TYPE.REWARD);
				_AcquirList.Add (temp_reward);
				// Counts only bullets and random-box results. Weapons, parts and talismans do not
				// make the item row appear.
				int temp_totalItemSlot = _bulletID.Count + NordeRenProtocol.instance.randomboxResultItem.Count;
				if(temp_totalItemSlot != 0)
				{
					ACQUIRE_LIST temp_item = new ACQUIRE_LIST(4,RESULT_INFO_TYPE.ITEM);
					_AcquirList.Add (temp_item);
				}
				
				StartCoroutine(StartResultInfoUI());	
				
			}else
			{
				// Random-mission path: all four party slots are shown and levels are derived from
				// exp totals.
				for(int i=0;i<4;i++)
				{
					_CharInfo[i].SetActive(true);
					// The slot exp already includes this match, so subtracting _exp gives the
					// pre-match total used for the old level.
					int temp_exp = UserDataMgr.instance.userGameInfo.GetSlot(i)._exp - _exp;
					
					
					// Finds j in 1..39 with table[j].Exp <= exp < table[j+1].Exp, where Exp is the
					// cumulative threshold. For example, with thresholds 300 and 450 for levels 3
					// and 4, exp 320 gives level 3. If no j matches, the level stays 0. The table
					// must have rows up to 40.
					int oldlevel = 0;
					for(int j=1;j<40;j++)
					{
						if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= temp_exp)
						{
							if(CSVLoader<ExpTable>.instance.GetData()[ j+1 ].Exp > temp_exp)
							{
								oldlevel = j;
								break;
							}
						}
					}
					
					int temp_exp2 = UserDataMgr.instance.userGameInfo.GetSlot(i)._exp;
					int curLevel = 0;
					for(int j=1;j<40;j++)
					{
						if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= temp_exp2)
						{
							if(CSVLoader<ExpTable>.instance.GetData()[ j+1 ].Exp > temp_exp2)
							{
								curLevel = j;
								break;
							}
						}
					}		
					
					int temp_charID =  UserDataMgr.instance.userGameInfo.GetSlot(i)._charID;
					// Holds the next level's cumulative threshold for the bar math first, and only
					// later becomes the EXP still needed.
					int temp_nextexp = CSVLoader<ExpTable>.instance.GetData()[(int)curLevel + 1].Exp;
					
					// LevelUP appears only when the pre-match and post-match levels differ.
					if(oldlevel != curLevel)
					{
						_CharInfo[i].transform.FindChild("LevelUP").gameObject.SetActive(true);
					}

					// Fraction of the current level already earned. With thresholds 300 and 450
					// and exp 360, the bar is (360-300)/(450-300) = 0.4.
					_CharInfo[i].transform.FindChild("expBar").GetComponent<UISprite>().fillAmount = (float)(((int)temp_exp2 - (int)CSVLoader<ExpTable>.instance.GetData()[(int)curLevel].Exp) / (float)((int)temp_nextexp - (int)CSVLoader<ExpTable>.instance.GetData()[(int)curLevel].Exp ));
					_CharInfo[i].transform.FindChild("id").GetComponent<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<CharTable>.instance.GetData()[temp_charID].name_Id].desc;
					_CharInfo[i].transform.FindChild("job").GetComponent<UISprite>().spriteName = Zombie.instance.GetJobSpriteName(temp_charID);
					_CharInfo[i].transform.FindChild("level").GetComponent<UILabel>().text = string.Format("Lv.{0}",curLevel.ToString());
					// Turns the threshold into remaining EXP. With the numbers above, 450-360 =
					// 90, shown as "Next Level90EXP".
					temp_nextexp = temp_nextexp - temp_exp2;
					_CharInfo[i].transform.FindChild("nextLevel").GetComponent<UILabel>().text = string.Format("Next Level{0}EXP",temp_nextexp.ToString());
					_CharInfo[i].transform.FindChild("pic").GetComponent<UISprite>().spriteName = GetPicSpriteName(temp_charID);
					
				}
				
				// Reader Char.
				_ReaderChar.spriteName = string.Format("{0}_b_talk",UserDataMgr.instance.userGameInfo.GetSlot(0)._charID.ToString());
				
				// acquire list.
				ACQUIRE_LIST temp_scoure = new ACQUIRE_LIST(1,RESULT_INFO_TYPE.SCORE);
				// Rows: score 1, exp 2, reward 3, and items 4 when there are any.
				_AcquirList.Add (temp_scoure);
				ACQUIRE_LIST temp_expList = new ACQUIRE_LIST(2,RESULT_INFO_TYPE.EXP);
				_AcquirList.Add (temp_expList);
				ACQUIRE_LIST temp_reward = new ACQUIRE_LIST(3,RESULT_INFO_TYPE.REWARD);
				_AcquirList.Add (temp_reward);
				int temp_totalItemSlot = _bulletID.Count + NordeRenProtocol.instance.randomboxResultItem.Count;
				if(temp_totalItemSlot != 0)
				{
					ACQUIRE_LIST temp_item = new ACQUIRE_LIST(4,RESULT_INFO_TYPE.ITEM);
					_AcquirList.Add (temp_item);
				}
				
				StartCoroutine(StartResultInfoUI());
			}
			
			if(_IsShowItemList == false)
			{
				StartCoroutine(OnRecvItemALL());
			}
			
		}else if(_ResultMissionType == RESULT_MISSION_TYPE.PVE_)
		{
			// Survival results add the animated wave counter and otherwise use the same exp-based
			// panels as random missions.
			_PVE_BackUI.SetActive(true);
			//wave
			StartCoroutine(AnimationWaveNum(ZombieWave.instance.waveLevel));
		
			// Same old-level/new-level derivation as the random-mission branch, indexed by party
			// slot.
			for(int i=0;i<4;i++)
			{
				_CharInfo[i].SetActive(true);
				int temp_exp = UserDataMgr.instance.userGameInfo.GetSlot(i)._exp - _exp;
				
				
				int oldlevel = 0;
				for(int j=1;j<40;j++)
				{
					if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= temp_exp)
					{
						if(CSVLoader<ExpTable>.instance.GetData()[ j+1 ].Exp > temp_exp)
						{
							oldlevel = j;
							break;
						}
					}
				}
				
				int temp_exp2 = UserDataMgr.instance.userGameInfo.GetSlot(i)._exp;
				int curLevel = 0;
				for(int j=1;j<40;j++)
				{
					if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= temp_exp2)
					{
						if(CSVLoader<ExpTable>.instance.GetData()[ j+1 ].Exp > temp_exp2)
						{
							curLevel = j;
							break;
						}
					}
				}				
				
				int temp_charID =  UserDataMgr.instance.userGameInfo.GetSlot(i)._charID;
				int temp_nextexp = CSVLoader<ExpTable>.instance.GetData()[(int)curLevel + 1].Exp;
				
				if(oldlevel != curLevel)
				{
					_CharInfo[i].transform.FindChild("LevelUP").gameObject.SetActive(true);
				}

				
				_CharInfo[i].transform.FindChild("expBar").GetComponent<UISprite>().fillAmount = (float)(((int)temp_exp2 - (int)CSVLoader<ExpTable>.instance.GetData()[(int)curLevel].Exp) / (float)((int)temp_nextexp - (int)CSVLoader<ExpTable>.instance.GetData()[(int)curLevel].Exp ));
				_CharInfo[i].transform.FindChild("id").GetComponent<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<CharTable>.instance.GetData()[temp_charID].name_Id].desc;
				_CharInfo[i].transform.FindChild("job").GetComponent<UISprite>().spriteName = Zombie.instance.GetJobSpriteName(temp_charID);
				_CharInfo[i].transform.FindChild("level").GetComponent<UILabel>().text = string.Format("Lv.{0}",curLevel.ToString());
				
				temp_nextexp = temp_nextexp - temp_exp2;
				
				_CharInfo[i].transform.FindChild("nextLevel").GetComponent<UILabel>().text = string.Format("Next Level{0}EXP",temp_nextexp.ToString());
				_CharInfo[i].transform.FindChild("pic").GetComponent<UISprite>().spriteName = GetPicSpriteName(temp_charID);
				
			}
			
			// Reader Char.
			_ReaderChar.spriteName = string.Format("{0}_b_talk",UserDataMgr.instance.userGameInfo.GetSlot(0)._charID.ToString());
			
			// Rows: score 1, exp 2, reward 3, and items 4 when there are any.
			ACQUIRE_LIST temp_scoure = new ACQUIRE_LIST(1,RESULT_INFO_TYPE.SCORE);
			_AcquirList.Add (temp_scoure);
			
			ACQUIRE_LIST temp_expList = new ACQUIRE_LIST(2,RESULT_INFO_TYPE.EXP);
			_AcquirList.Add (temp_expList);
			
			ACQUIRE_LIST temp_reward = new ACQUIRE_LIST(3,RESULT_INFO_TYPE.REWARD);
			_AcquirList.Add (temp_reward);
			
			int temp_totalItemSlot = _bulletID.Count + NordeRenProtocol.instance.randomboxResultItem.Count;
			
			if(temp_totalItemSlot != 0)
			{
				ACQUIRE_LIST temp_item = new ACQUIRE_LIST(4,RESULT_INFO_TYPE.ITEM);
				_AcquirList.Add (temp_item);
			}
			
			StartCoroutine(StartResultInfoUI());
			
			if(_IsShowItemList == false)
			{
				StartCoroutine(OnRecvItemALL());
			}
			
		}else if(_ResultMissionType == RESULT_MISSION_TYPE.PVP_)
		{
			// pvp
			_PVP_BackUI.SetActive(true);

			// One panel per room entry, in the dictionary's enumeration order, so the room must
			// hold at most four entries.
			int k=0;			
			foreach(KeyValuePair<int,MultiRoomUserInfo> kvp in PhotonProtocol.instance.multiRoomUserInfo)
			{
				_CharInfo[k].SetActive(true);
				
				int temp_charId = kvp.Value._charInfo;
				
				// A disconnected player shows the DisConnect marker and skips the rank badge.
				if(kvp.Value._IsConnect == false)	
				{
					_CharInfo[k].transform.FindChild("DisConnect").gameObject.SetActive(true);
				}else 
				{
					// A rank of -1 hides the badge. Ranks 1 to 4 pick rank1 to rank4; any other
					// value leaves the sprite name empty.
					int rank = GetUserRanking(kvp.Value._player.name);
					if(rank == -1)
					{
						_CharInfo[k].transform.FindChild("Rank").gameObject.SetActive(false);
					}else 
					{
						_CharInfo[k].transform.FindChild("Rank").gameObject.SetActive(true);
						
						string temp_name = string.Empty;
						switch(rank)
						{
						case 1:
							temp_name = "rank1";
							break;
						case 2:
							temp_name = "rank2";
							break;
						case 3:
							temp_name = "rank3";
							break;
						case 4:
							temp_name = "rank4";
							break;
						}
						
						_CharInfo[k].transform.FindChild("Rank").GetComponent<UISprite>().spriteName = temp_name;
					}
				}
				
				
				// Here the stored exp is the pre-match value, so the new total is built by adding
				// this result's _exp rather than subtracting it.
				int temp_exp = kvp.Value._exp;
				
				int oldlevel = 0;
				for(int j=1;j<40;j++)
				{
					if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= temp_exp)
					{
						if(CSVLoader<ExpTable>.instance.GetData()[ j+1 ].Exp > temp_exp)
						{
							oldlevel = j;
							break;
						}
					}
				}
				
				int temp_exp2 = kvp.Value._exp + _exp;
				int curLevel = 0;
				for(int j=1;j<40;j++)
				{
					if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= temp_exp2)
					{
						if(CSVLoader<ExpTable>.instance.GetData()[ j+1 ].Exp > temp_exp2)
						{
							curLevel = j;
							break;
						}
					}
				}				
				
				int temp_nextexp = CSVLoader<ExpTable>.instance.GetData()[(int)curLevel + 1].Exp;
				
				if(oldlevel != curLevel)
				{
					_CharInfo[k].transform.FindChild("LevelUP").gameObject.SetActive(true);
				}
							
				// Shows the network player name instead of a table name.
				_CharInfo[k].transform.FindChild("id").GetComponent<UILabel>().text = kvp.Value._player.name.ToString();
				_CharInfo[k].transform.FindChild("job").GetComponent<UISprite>().spriteName = Zombie.instance.GetJobSpriteName(temp_charId);
				_CharInfo[k].transform.FindChild("level").GetComponent<UILabel>().text = string.Format("Lv.{0}",curLevel.ToString());
				_CharInfo[k].transform.FindChild("pic").GetComponent<UISprite>().spriteName = GetPicSpriteName(temp_charId);
				
				temp_nextexp = temp_nextexp - temp_exp2;
				
				_CharInfo[k].transform.FindChild("mul_nextLevel").gameObject.SetActive(true);
				_CharInfo[k].transform.FindChild("mul_nextLevel").GetComponent<UILabel>().text = string.Format("Next Level{0}EXP",temp_nextexp.ToString());
				
				// Moves the portrait to the fixed PVP position (-190, 3) because the PVP row hides
				// the exp bar.
				Vector3 temp_posPic = _CharInfo[k].transform.FindChild("pic").localPosition;
				temp_posPic.x = -190f;
				temp_posPic.y = 3f;
				_CharInfo[k].transform.FindChild("pic").localPosition = temp_posPic;
				
				if(kvp.Value._player.name == UserDataMgr.instance.userInfo.userNickname)
				{
					_MineLight[k].gameObject.SetActive(true);
				}
				
				// PVP replaces the exp bar and nextLevel with the mul_nextLevel label enabled
				// above.
				_CharInfo[k].transform.FindChild("expBar").gameObject.SetActive(false);
				_CharInfo[k].transform.FindChild("nextLevel").gameObject.SetActive(false);
				
				k++;
			}
			
			_ReaderChar.spriteName = UserDataMgr.instance.userGameInfo.GetSlot(0)._charID.ToString() + "_b_talk";
			
			// Rows: score 1 and reward 2, plus items on row 4; there is no exp row.
			ACQUIRE_LIST temp_scoure = new ACQUIRE_LIST(1,RESULT_INFO_TYPE.SCORE);
			_AcquirList.Add (temp_scoure);
			
			ACQUIRE_LIST temp_reward = new ACQUIRE_LIST(2,RESULT_INFO_TYPE.REWARD);
			_AcquirList.Add (temp_reward);
			
			int temp_totalItemSlot = _bulletID.Count + NordeRenProtocol.instance.randomboxResultItem.Count;
			
			if(temp_totalItemSlot != 0)
			{
				ACQUIRE_LIST temp_item = new ACQUIRE_LIST(4,RESULT_INFO_TYPE.ITEM);
				_AcquirList.Add (temp_item);
			}
			
			StartCoroutine(StartResultInfoUI());
		}
		
		// Keys are gathered first and removed afterwards, because removing from a Dictionary while
		// a foreach walks it throws InvalidOperationException.
		List<int> removeList = new List<int>();
		foreach(KeyValuePair<int,MultiRoomUserInfo> kvp in PhotonProtocol.instance.multiRoomUserInfo)
		{
			if(kvp.Value._IsConnect == false)
			{
				removeList.Add (kvp.Key);
			}
		}
		for(int i=0;i<removeList.Count;i++)
		{
			PhotonProtocol.instance.multiRoomUserInfo.Remove(removeList[i]);
		}
		
		// Starts the delayed result sound; it is independent of the row coroutines.
		StartCoroutine(playSound());
	}
	
	/// <summary>
	/// Plays the result sound 1.7 seconds of scaled time after Start.
	/// </summary>
	IEnumerator playSound() 
	{
		yield return new WaitForSeconds(1.7f);
		SoundMGR.instance.playSound(SoundMGR.SOUNDTYPE.RESULT);
		Debug.Log("Play Sound");
	}

	/// <summary>
	/// Queues the four-row layout (score, exp, reward, optional items) and starts the row
	/// coroutine. It appends to _AcquirList, so any rows already queued stay and are shown again.
	/// </summary>
	void TakeReward()
	{
		_ReaderChar.spriteName = UserDataMgr.instance.userGameInfo.GetSlot(0)._charID.ToString() + "_b_talk";
		
		ACQUIRE_LIST temp_scoure = new ACQUIRE_LIST(1,RESULT_INFO_TYPE.SCORE);
		_AcquirList.Add (temp_scoure);
		
		ACQUIRE_LIST temp_exp = new ACQUIRE_LIST(2,RESULT_INFO_TYPE.EXP);
		_AcquirList.Add (temp_exp);
		
		ACQUIRE_LIST temp_reward = new ACQUIRE_LIST(3,RESULT_INFO_TYPE.REWARD);
		_AcquirList.Add (temp_reward);
		
		int temp_totalItemSlot = _bulletID.Count + NordeRenProtocol.instance.randomboxResultItem.Count;
		
		if(temp_totalItemSlot !=0 )
		{
			ACQUIRE_LIST temp_item = new ACQUIRE_LIST(4,RESULT_INFO_TYPE.ITEM);
			_AcquirList.Add (temp_item);
		}
		
		StartCoroutine(StartResultInfoUI());
	}
	
	
	/// <summary>
	/// Sets the header text per mode. Only PVP has extra work: picking the grade sprite and
	/// building the nickname-to-rank dictionary.
	/// </summary>
	void SetMissionResultLog(RESULT_MISSION_TYPE type)
	{
		switch(type)
		{
			case RESULT_MISSION_TYPE.ADV_:
				_MissionType_Log.text = "SQUAD result";
				break;
			case RESULT_MISSION_TYPE.PVE_:
				_MissionType_Log.text = "SQUAD result";
				break;
			case RESULT_MISSION_TYPE.PVP_:
				_MissionType_Log.text = "Ranking";
				break;
			case RESULT_MISSION_TYPE.SCENARIO_:
				_MissionType_Log.text = "SQUAD result";
				break;
		}
		
		switch(type)
		{
			case RESULT_MISSION_TYPE.ADV_:
				break;
			case RESULT_MISSION_TYPE.PVE_:
				break;
			case RESULT_MISSION_TYPE.PVP_:
				
				// Defaults to the first-place sprite. It is replaced only if the local nickname
				// appears in _PVPRank.
				_GradeSprite.gameObject.SetActive(true);
				_GradeSprite.spriteName = "top_1st";
				
				// Ranks are handed out counting down from the room size. With 4 players and
				// _PVPRank [A, B, C], A gets 4, B 3 and C 2, and a local user absent from the list
				// gets the remaining 1.
				int temp_roomcount = Zombie.instance._RoomUserNumber;
				
				if(Zombie.instance._PVPRank.Count != 0)
				{
					int temp_countNum = Zombie.instance._PVPRank.Count;
					// Drains the shared list by always taking and removing element 0, so Count is
					// captured beforehand and _PVPRank is empty afterwards. A repeated name would
					// make Dictionary.Add throw.
					for(int i=0;i<temp_countNum;i++)
					{
						string temp_string = Zombie.instance._PVPRank[0];
						Zombie.instance._PVPRank.Remove(temp_string);
						
						if(UserDataMgr.instance.userInfo.userNickname == temp_string)
						{
							// Uses the rank before it is decremented below, so the local player at
							// value 4 gets "top_4th".
							switch(temp_roomcount)
							{
								case 4:
									_GradeSprite.spriteName = "top_4th";
									break;
								case 3:
									_GradeSprite.spriteName = "top_3rd";
									break;
								case 2:
									_GradeSprite.spriteName = "top_2nd";
									break;
								case 1:
									_GradeSprite.spriteName = "top_1st";
									break;
							}
						}
						
						_PVP_UserRanking.Add (temp_string, temp_roomcount--);
					}
				}
				
				// A local player missing from the list gets the next value in the countdown.
				if(_PVP_UserRanking.ContainsKey(UserDataMgr.instance.userInfo.userNickname) == false)
				{
					_PVP_UserRanking.Add (UserDataMgr.instance.userInfo.userNickname, temp_roomcount--);
				}
				
				break;
			case RESULT_MISSION_TYPE.SCENARIO_:
				break;
		}
	}
						
	/// <summary>
	/// Returns the stored rank for the name. If the name is absent in a two-player room, it returns
	/// the other rank of the pair: an entry valued 1 yields 2, and one valued 2 yields 1. If no
	/// entry matches, the result is 0. In larger rooms an absent name gives -1.
	/// </summary>
	int GetUserRanking(string Name)
	{
		int rank = 0;
		
		if(_PVP_UserRanking.ContainsKey(Name)== true)
		{
			rank = _PVP_UserRanking[Name];
		}else 
		{
			if(Zombie.instance._RoomUserNumber == 2)
			{
				foreach(KeyValuePair<string,int> kvp in _PVP_UserRanking)
				{
					if(kvp.Value == 1)
					{
						rank = 2;
					}
					if(kvp.Value == 2)
					{
						rank = 1;
					}
				}
			}else 
			{
				rank =-1;
			}
			
		}
		
		return rank;
	}
	
	/// <summary>
	/// Hides stars, info rows, panels, highlights, item slots, grade widgets and the wave counter.
	/// It assumes the arrays hold at least 3, 4 and 6 elements, as the loops index them.
	/// </summary>
	void ResetResultUI()
	{
		_IsDead = false;
		
		for(int i=0;i<3;i++)
		{
			_GradeStar[i].gameObject.SetActive(false);
			_AcqIsActive[i] = false;
		}
		
		for(int i=0;i<4;i++)
		{
			_AcItemInfo[i].SetActive(false);
			_CharInfo[i].SetActive(false);
			
			_MineLight[i].gameObject.SetActive(false);			// 연출용 색상 끄기.
		}
		
		for(int i=0;i<6;i++)
		{
			_ItemSlot[i].SetActive(false);
		}
		
		_GradeLabel.gameObject.SetActive(false);
		_GradeSprite.gameObject.SetActive(false);
		
		_Grade_Wave.SetActive(false);
		
	}
	
	/// <summary>
	/// Character IDs 101 to 112 map to "skill_" plus the ID; any other ID returns an empty sprite
	/// name.
	/// </summary>
	string GetPicSpriteName(int charID)
	{
		string picname = string.Empty;
		
		switch(charID)
		{
			case 101:
				picname="skill_101";
				break;
			case 102:
				picname="skill_102";
				break;
			case 103:
				picname="skill_103";
				break;
			case 104:
				picname="skill_104";
				break;
			case 105:
				picname="skill_105";
				break;
			case 106:
				picname="skill_106";
				break;
			case 107:
				picname="skill_107";
				break;
			case 108:
				picname="skill_108";
				break;
			case 109:
				picname="skill_109";
				break;
			case 110:
				picname="skill_110";
				break;
			case 111:
				picname="skill_111";
				break;
			case 112:
				picname="skill_112";
				break;
		}
		
		return picname;
	}
	
	public void OnClickConfirm()
	{
		LoadingScene.instance.nextScene = "_lobby";
		LoadingScene.instance.run();
	}

	public void OnClickLobby()
	{
		// Clears _BackLobby before the same lobby load that OnClickConfirm performs.
		Zombie.instance._BackLobby = false;
		LoadingScene.instance.nextScene = "_lobby";
		LoadingScene.instance.run();
	}

	/// <summary>
	/// Reloads the current mission's map scene directly through Application.LoadLevel, without
	/// going through LoadingScene.
	/// </summary>
	public void OnClickReplay()
	{
		Application.LoadLevel( CSVLoader<MapTable>.instance.GetData()[ CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].mapID ].prefabPath );
	}

	#region ResultPrefabUI
	/// <summary>
	/// Waits 2.5 seconds, then adds one row every 0.3 seconds in list order. Four rows appear at
	/// about 2.5, 2.8, 3.1 and 3.4 seconds.
	/// </summary>
	IEnumerator StartResultInfoUI()
	{
		yield return new WaitForSeconds(2.5f);
		
		int count = 0;	// 시작 라인 추가 배너 콜루틴.
		// Count is read again on each pass, so rows appended while the loop runs are also shown.
		while(count < _AcquirList.Count)
		{
			SetResultUnfoUI(_AcquirList[count].lineNumber, _AcquirList[count].type);
			yield return new WaitForSeconds(0.3f);
			
			count++;
		}
		
		yield break;
	}
	
	/// <summary>
	/// Ribbon background per mode; NONE_ and SCENARIO_ share "reward_bg".
	/// </summary>
	void SetResultRibbon(GameObject obj, RESULT_MISSION_TYPE type)
	{
		switch(type)
		{
			case RESULT_MISSION_TYPE.NONE_:
				obj.transform.FindChild("back").GetComponent<UISprite>().spriteName = "reward_bg";
				break;
			case RESULT_MISSION_TYPE.ADV_:
				obj.transform.FindChild("back").GetComponent<UISprite>().spriteName = "reward_adv_bg";
				break;
			case RESULT_MISSION_TYPE.PVE_:
				obj.transform.FindChild("back").GetComponent<UISprite>().spriteName = "reward_pve_bg";
				break;
			case RESULT_MISSION_TYPE.PVP_:
				obj.transform.FindChild("back").GetComponent<UISprite>().spriteName = "reward_pvp_bg";
				break;
			case RESULT_MISSION_TYPE.SCENARIO_:
				obj.transform.FindChild("back").GetComponent<UISprite>().spriteName = "reward_bg";
				break;
		}
	}
	
	/// <summary>
	/// Loads and instantiates the row prefab for the type, parents it to its anchor and sets the
	/// ribbon. It starts the slide from x = -700 over 0.3 seconds, then starts the count-up for
	/// that type.
	/// </summary>
	void SetResultUnfoUI(int lineNUmber, RESULT_INFO_TYPE type)
	{
		
		string resultPath = GetResultUIPath(type);
		// Resources.Load returns null when nothing exists at the path, so the type must be one
		// that GetResultUIPath maps.
		GameObject tempfab = Resources.Load(resultPath) as GameObject;
		GameObject temp = Instantiate(tempfab) as GameObject;
		
		// Rows 1 to 4 go to anchors 0 to 3; any other number leaves the row unparented.
		switch(lineNUmber)
		{
			case 1:
				temp.transform.parent = _AcquirePos[0].transform;
				break;
			case 2:
				temp.transform.parent = _AcquirePos[1].transform;
				break;
			case 3:
				temp.transform.parent = _AcquirePos[2].transform;
				break;
			case 4:
				temp.transform.parent = _AcquirePos[3].transform;
				break;
		}
		
		SetResultRibbon(temp, _ResultMissionType);
		
		Vector3 temp_pos = new Vector3(-700f,0,0);
		temp.GetComponent<TweenPosition>().from = temp_pos;
		temp.GetComponent<TweenPosition>().duration = 0.3f;
		// Position and scale are set after parenting, because assigning transform.parent keeps the
		// world transform and would otherwise leave odd local values.
		temp.transform.localPosition = temp_pos;
		
		temp.transform.localScale = Vector3.one;
		
		// REWARD counts only _money. ITEM waits one frame, since item cards are laid out
		// separately by OnRecvItemALL.
		switch(type)
		{
			case RESULT_INFO_TYPE.EXP:
				StartCoroutine(CalcExp(_exp, temp));
				break;
			case RESULT_INFO_TYPE.REWARD:
				StartCoroutine(CalcReward(_money, temp));
				break;
			case RESULT_INFO_TYPE.SCORE:
				StartCoroutine(CalcScore(_score, temp));
				break;
			case RESULT_INFO_TYPE.ITEM:
				StartCoroutine(CalcItem(temp));
				break;
		}
		
		
		
	}
	
	/// <summary>
	/// Returns an empty path for NONE.
	/// </summary>
	string GetResultUIPath(RESULT_INFO_TYPE type)
	{
		string temp = string.Empty;
		
		switch(type)
		{
			case RESULT_INFO_TYPE.EXP:
				temp = "Prefab/ui/result/Exp";
				break;
			case RESULT_INFO_TYPE.REWARD:
				temp = "Prefab/ui/result/Reward";
				break;
			case RESULT_INFO_TYPE.REWARDADD:
				temp = "Prefab/ui/result/RewardAdd";
				break;
			case RESULT_INFO_TYPE.SCORE:
				temp = "Prefab/ui/result/Score";
				break;
			case RESULT_INFO_TYPE.ITEM:
				temp = "Prefab/ui/result/Item";
				break;
		}
		
		return temp;
	}
	
	/// <summary>
	/// Steps the shown wave by wavenum * 0.01 every 0.01 seconds, which is about 100 steps and at
	/// least one frame each. For wave 25 the step is 0.25. The final call shows the exact value; a
	/// wave of 0 skips the loop.
	/// </summary>
	IEnumerator CalcWave(int wavenum)
	{
		float tempTime = 0.01f;		// 시간당 숫자증가. 키 판단용으로 추가.	---> 120틱 일때.

		float adding = wavenum * tempTime;	// num addding.
		float count = 0;					// add value.

		while(count < wavenum)
		{
			int tempWave = (int)count;
			SetWaveNumUI(tempWave);
			
			count += adding;
			yield return new WaitForSeconds(tempTime);
		}
		SetWaveNumUI(wavenum);
		
		yield break;
	}
	
	/// <summary>
	/// Splits the wave into digits and reveals them left to right: the first after 0.5 seconds,
	/// then each further digit 0.15 seconds later.
	/// </summary>
	IEnumerator AnimationWaveNum(int wavenum)
	{
		_Grade_Wave.SetActive(true);
		
		int temp_hundred = 0;
		int temp_ten = 0;
		int temp_unit = 0;
		temp_hundred = (int)(wavenum/100);
		
		// Below 100, wavenum/10 is already one digit. At 100 or more, %10 keeps only the tens. For
		// example, 123 gives 1, 2, 3 and 45 gives 0, 4, 5.
		if (temp_hundred == 0)
			temp_ten = (int)(wavenum/10);
		else
			temp_ten = (int)(wavenum/10)%10;
		
		temp_unit = wavenum%10;
		int temp_Cip = GetCipher(temp_hundred, temp_ten, temp_unit);
		
		switch(temp_Cip)
		{
		case 1:
			yield return new WaitForSeconds(0.5f);
			_Grade_Wave.transform.FindChild("num1").gameObject.SetActive(true);
			_Grade_Wave.transform.FindChild("num1").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_unit);
			break;
		case 10:
			yield return new WaitForSeconds(0.5f);
			_Grade_Wave.transform.FindChild("num1").gameObject.SetActive(true);
			_Grade_Wave.transform.FindChild("num1").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_ten);
			yield return new WaitForSeconds(0.15f);
			_Grade_Wave.transform.FindChild("num2").gameObject.SetActive(true);
			_Grade_Wave.transform.FindChild("num2").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_unit);
			break;
		case 100:
			yield return new WaitForSeconds(0.5f);
			_Grade_Wave.transform.FindChild("num1").gameObject.SetActive(true);
			_Grade_Wave.transform.FindChild("num1").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_hundred);
			yield return new WaitForSeconds(0.15f);
			_Grade_Wave.transform.FindChild("num2").gameObject.SetActive(true);
			_Grade_Wave.transform.FindChild("num2").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_ten);
			yield return new WaitForSeconds(0.15f);
			_Grade_Wave.transform.FindChild("num3").gameObject.SetActive(true);
			_Grade_Wave.transform.FindChild("num3").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_unit);
			break;
		}
		
	}
	
	/// <summary>
	/// After one second, takes the result effect from the preload pool, loads the prefab when the
	/// pool returns null, and moves the effect and all its children to the "2DGUI" layer.
	/// </summary>
	IEnumerator ShotClassStar()
	{
		yield return new WaitForSeconds(1.0f);
		
		GameObject effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate ("eff_gameresult");
		if(effectClon == null)
		{
			GameObject temp_effectobj = Resources.Load("Prefab/fx/eff_gameresult") as GameObject;
			effectClon = Instantiate(temp_effectobj) as GameObject;
		}
		
		
		ChangeLayerRecursively(effectClon.transform, "2DGUI");
		
	}
	
	IEnumerator CalcItem(GameObject _ItemInfo)
	{
		yield return null;
	}
	
	/// <summary>
	/// Counts the label up in steps of score * 0.01 every 0.01 seconds, then writes the exact
	/// score. A score of 500 rises by 5 per step. The "[fff000]" prefix is an NGUI colour tag; a
	/// score of 0 skips straight to the final text.
	/// </summary>
	IEnumerator CalcScore(int score, GameObject _ScoreInfo)
	{
		float tempTime = 0.01f;		// 시간당 숫자증가. 키 판단용으로 추가.	---> 120틱 일때.
		
		float adding = score * tempTime;	// num addding.
		float count = 0;					// add value.

		while(count < score)
		{
			_ScoreInfo.transform.FindChild("num").GetComponent<UILabel>().text = string.Format("[fff000]{0}",((int)count).ToString());
			
			count += adding;
			yield return new WaitForSeconds(tempTime);
		}
		_ScoreInfo.transform.FindChild("num").GetComponent<UILabel>().text = string.Format("[fff000]{0}",score.ToString());
		
		yield break;
	}
	
	/// <summary>
	/// Same count-up as CalcScore, but first hides the bonus and total children because only the
	/// base exp is shown.
	/// </summary>
	IEnumerator CalcExp(int exp, GameObject _ExpInfo)
	{
		_ExpInfo.transform.FindChild("bonus").gameObject.SetActive(false);
		_ExpInfo.transform.FindChild("totalnum").gameObject.SetActive(false);

		float tempTime = 0.01f;		// 시간당 숫자증가. 키 판단용으로 추가.	---> 120틱 일때.
		
		float adding = exp * tempTime;	// num addding.
		float count = 0;					// add value.
		
		while(count < exp)
		{
			_ExpInfo.transform.FindChild("num").GetComponent<UILabel>().text = string.Format("[fff000]{0}", ((int)count).ToString());

			count += adding;
			yield return new WaitForSeconds(tempTime);
		}
		_ExpInfo.transform.FindChild("num").GetComponent<UILabel>().text = string.Format("[fff000]{0}",exp.ToString());
		
		yield break;
	}
	
	/// <summary>
	/// Sets the currency icon, hides bonus and total, and counts _money up the same way as
	/// CalcScore.
	/// </summary>
	IEnumerator CalcReward(int rewards, GameObject _RewardsInfo)
	{
		_RewardsInfo.transform.FindChild("type").GetComponent<UISprite>().spriteName = "reward_icon_bucks";
		_RewardsInfo.transform.FindChild("bonus").gameObject.SetActive(false);
		_RewardsInfo.transform.FindChild("totalnum").gameObject.SetActive(false);
		
		float tempTime = 0.01f;		// 시간당
		
		float adding = rewards * tempTime;	// num addding.
		float count = 0;					// add value.
		
		while(count < rewards)
		{
			_RewardsInfo.transform.FindChild("num").GetComponent<UILabel>().text = string.Format("[fff000]{0}", ((int)count).ToString());
			
			count += adding;
			yield return new WaitForSeconds(tempTime);
		}
		_RewardsInfo.transform.FindChild("num").GetComponent<UILabel>().text = string.Format("[fff000]{0}",rewards.ToString());
		
		yield break;
	}
	
	
	/// <summary>
	/// Returns the object's local position raised by 200, 140 or 80 for rows 1 to 3 (0 otherwise).
	/// It does not move the object; the caller must assign the result.
	/// </summary>
	Vector3 SetRewardLine(GameObject Go, int lineNum)
	{
		int line = 0;
		Vector3 temp = new Vector3();
		switch(lineNum)
		{
		case 1:
			line=200;
			break;
		case 2:
			line=140;
			break;
		case 3:
			line=80;
			break;
		}
		
		temp = Go.transform.localPosition;
		temp.y += line;
		
		return temp;
		
	}
	
	/// <summary>
	/// Fills item slots starting at _ItemSlotNumber in the order weapons, parts, talismans,
	/// bullets. Weapons and parts hide the sprite and get a rendered texture; talismans and bullets
	/// hide the texture and use a sprite.
	/// </summary>
	void SetItemInfo()
	{
		
		if(_weaponID.Count != 0)
		{
			for(int i=0;i<_weaponID.Count;i++)
			{
				_ItemSlot[_ItemSlotNumber].SetActive(true);
				
				_ItemSlot[_ItemSlotNumber].transform.FindChild("slot_pic").gameObject.SetActive(false);
				
				OnWeaponPicture((int)_weaponID[i], _ItemSlotNumber);
				
				_ItemSlotNumber++;
			}			
		}
		
		if(_partsID.Count != 0)
		{
			for(int i=0;i<_partsID.Count;i++)
			{
				_ItemSlot[_ItemSlotNumber].SetActive(true);
				
				_ItemSlot[_ItemSlotNumber].transform.FindChild("slot_pic").gameObject.SetActive(false);
				OnPartsPiture((int)_partsID[i], _ItemSlotNumber);
				
				_ItemSlotNumber++;
			}			
		}
		
		if(_talismanID.Count != 0)
		{
			for(int i=0;i<_talismanID.Count;i++)
			{
				_ItemSlot[_ItemSlotNumber].SetActive(true);
				
				_ItemSlot[_ItemSlotNumber].transform.FindChild("slot_tex").gameObject.SetActive(false);
				
				_ItemSlot[_ItemSlotNumber].transform.FindChild("slot_pic").GetComponent<UISprite>().spriteName = "pendant_" + _talismanID[i].ToString();
				
				_ItemSlotNumber++;
			}			
		}
		if(_bulletID.Count != 0)
		{
			for(int i=0;i<_bulletID.Count;i++)
			{
				_ItemSlot[_ItemSlotNumber].SetActive(true);
				
				_ItemSlot[_ItemSlotNumber].transform.FindChild("slot_tex").gameObject.SetActive(false);
				
				// Bullet IDs 1016 to 1019 each map to a bullet sprite; any other ID keeps the
				// slot's existing sprite.
				if(_bulletID[i] == 1016)
				{
					_ItemSlot[_ItemSlotNumber].transform.FindChild("slot_pic").GetComponent<UISprite>().spriteName = "bullet_2";
				}else if(_bulletID[i] == 1017)
				{
					_ItemSlot[_ItemSlotNumber].transform.FindChild("slot_pic").GetComponent<UISprite>().spriteName = "bullet_3";
				}else if(_bulletID[i] == 1018)
				{
					_ItemSlot[_ItemSlotNumber].transform.FindChild("slot_pic").GetComponent<UISprite>().spriteName = "bullet_1";
				}else if(_bulletID[i] == 1019)
				{
					_ItemSlot[_ItemSlotNumber].transform.FindChild("slot_pic").GetComponent<UISprite>().spriteName = "bullet_4";
				}
				
				_ItemSlotNumber++;
			}			
		}
		
	}
	
	
	/// <summary>
	/// Returns the local position offset by -270, -180, -90 or 0 for rows 1 to 4 (0 otherwise),
	/// without moving the object.
	/// </summary>
	Vector3 SetItemLine(GameObject Go, int lineNum)
	{
		int line = 0;
		Vector3 temp = new Vector3();
		switch(lineNum)
		{
		case 1:
			line=-270;
			break;
		case 2:
			line=-180;
			break;
		case 3:
			line=-90;
			break;
		case 4:
			line=0;
			break;
		}
		
		temp = Go.transform.localPosition;
		temp.y += line;
		
		return temp;
		
	}
	#endregion
	/// <summary>
	/// Builds the part's parent weapon for a preview. It hides every mesh not on a WeaponParts
	/// object and sets all four part levels to 0, except the part's own type index, which gets 2.
	/// The type must be 0 to 3.
	/// </summary>
	void OnPartsPiture(int itemID, int slotNum)
	{
		GameObject weaponPrefab = Resources.Load(CSVLoader<WeaponTable>.instance.GetData()[CSVLoader<PartsTable>.instance.GetData()[itemID].weaponID].prefabPath) as GameObject;
		GameObject weaponObjInstance = Instantiate(weaponPrefab) as GameObject;
		
		WeaponObject weaponObject = weaponObjInstance.GetComponent<WeaponObject>();
		weaponObject._initData = false;
		
		MeshRenderer[] mr = weaponObjInstance.GetComponentsInChildren<MeshRenderer>();
		WeaponParts[] wp = weaponObjInstance.GetComponentsInChildren<WeaponParts>();
		
		foreach(MeshRenderer each in mr)
		{
			if(each.gameObject.GetComponent<WeaponParts>() == null)
				each.gameObject.SetActive(false);
		}
		
		weaponObject._partsLevel[0] = 0;
		weaponObject._partsLevel[1] = 0;
		weaponObject._partsLevel[2] = 0;
		weaponObject._partsLevel[3] = 0;
		// Gives the part's own type index level 2; the other three indexes stay at 0.
		weaponObject._partsLevel[CSVLoader<PartsTable>.instance.GetData()[itemID].type] = 2;
		
		weaponObject.UpdateParts();
		_target = weaponObjInstance;
		
		// Started by name with one argument. It runs synchronously up to its first yield, so it
		// captures _target now.
		StartCoroutine("OnTakePicture",slotNum);
	}
	
	/// <summary>
	/// Instantiates the weapon prefab with all four part levels at 1 and queues its picture for the
	/// given slot.
	/// </summary>
	void OnWeaponPicture(int itemID, int slotNum)
	{
		GameObject weaponPrefab = Resources.Load(CSVLoader<WeaponTable>.instance.GetData()[itemID].prefabPath) as GameObject;
		GameObject weaponObjInstance = Instantiate(weaponPrefab) as GameObject;
		
		WeaponObject weaponObject = weaponObjInstance.GetComponent<WeaponObject>();
		weaponObject._partsLevel[0] = 1;
		weaponObject._partsLevel[1] = 1;
		weaponObject._partsLevel[2] = 1;
		weaponObject._partsLevel[3] = 1;

		weaponObject.UpdateParts();
		_target = weaponObjInstance;
		
		StartCoroutine("OnTakePicture",slotNum);
		
	}
	
	/// <summary>
	/// Shows the slot texture, then, if a UI_PIC_CAM camera exists, creates a 256x256 render
	/// texture with a 24-bit depth buffer. It gives the slot its own material copy so slots do not
	/// share a texture, and hands owner, texture and target to TakePhotoCam.
	/// </summary>
	protected IEnumerator OnTakePicture(int slotNum)
	{
		_itemPic[slotNum].gameObject.SetActive(true);
		
		// With no target, the slot stays enabled but receives no new texture.
		if(_target == null)
		{
			yield break;
		}
		
		GameObject camObject = GameObject.FindGameObjectWithTag("UI_PIC_CAM");
		if(camObject)
		{
			Camera photoCam = camObject.GetComponent<Camera>();
			if(photoCam)
			{
				RenderTexture photoTex = new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32);
				photoTex.filterMode = FilterMode.Point;
				Material phothmat = new Material(_itemPic[slotNum].material);
				_itemPic[slotNum].material = phothmat;
				_itemPic[slotNum].mainTexture = photoTex;
				
				camObject.GetComponent<TakePhotoCam>().Add(gameObject, (RenderTexture)_itemPic[slotNum].mainTexture, _target);
				
			}
		}
		
		yield break;
		
	}
	
	// 결과창 레이어 화 .
	public void ChangeLayerRecursively(Transform transform, string name)
	{
		transform.gameObject.layer = LayerMask.NameToLayer(name);
		
		foreach(Transform child in transform)
		{
			ChangeLayerRecursively(child, name);
		}
	}
	
	/// <summary>
	/// After three seconds, places bullet cards and then random-box cards into the right-most
	/// anchors. Each card gets a delay 0.2 seconds longer than the previous one, starting at 0.7.
	/// The combined count must be at most four.
	/// </summary>
	IEnumerator OnRecvItemALL()
	{
		yield return new WaitForSeconds(3.0f);
		
		int temp_totalItemSlot = _bulletID.Count + NordeRenProtocol.instance.randomboxResultItem.Count;
		int temp_SlotNumber = 0;
		
		// The start anchor is 4 minus the count: two items use anchors 2 and 3. A count of 0, or
		// any count not listed, starts at 0.
		if(temp_totalItemSlot == 4)
			temp_SlotNumber = 0;
		else if(temp_totalItemSlot == 3)
			temp_SlotNumber = 1;
		else if(temp_totalItemSlot == 2)
			temp_SlotNumber = 2;
		else if(temp_totalItemSlot == 1)
			temp_SlotNumber = 3;
		
		float temp_delayTime = 0.7f; 
		
		if(_bulletID.Count != 0)
		{
			for(int i=0;i<_bulletID.Count;i++)
			{
				GameObject temp_obj = Zombie.instance.GetItemInfoUI(_bulletID[i], Zombie.ITEM_UI_TYPE.TYPE_BULLET, temp_delayTime);
				
				temp_obj.transform.parent = _ItemSlotPos[temp_SlotNumber].transform;
				Vector3 temp_pos = new Vector3(-600f,0f,0f);
				temp_obj.transform.localPosition = temp_pos;
				temp_obj.transform.localScale = Vector3.one;
				
				temp_SlotNumber++;
				temp_delayTime +=0.2f;
			}
		}
		
		if(NordeRenProtocol.instance.randomboxResultItem.Count != 0)
		{
			for(int i=0 ;i<NordeRenProtocol.instance.randomboxResultItem.Count;i++)
			{
				GameObject temp_obj = Zombie.instance.GetItemInfoUI(NordeRenProtocol.instance.randomboxResultItem[i], Zombie.ITEM_UI_TYPE.TYPE_B, temp_delayTime);
				
				temp_obj.transform.parent = _ItemSlotPos[temp_SlotNumber].transform;
				Vector3 temp_pos = new Vector3(-600f,0f,0f);
				temp_obj.transform.localPosition = temp_pos;
				temp_obj.transform.localScale = Vector3.one;
				
				temp_SlotNumber++;
				temp_delayTime +=0.2f;
			}
		}
		
		_IsShowItemList = true;
	}
	
	void OnRecvCharacterALL()
	{
	}
	
	/// <summary>
	/// Static version of the wave display: it enables all three digits, fills them, then hides the
	/// unused ones. Wave 7 shows "wave_7" in num1 and hides num2 and num3.
	/// </summary>
	void SetWaveNumUI(int num)
	{
		_Grade_Wave.SetActive(true);
		int temp_hundred = 0;
		int temp_ten = 0;
		int temp_unit = 0;
		temp_hundred = (int)(num/100);
		
		if (temp_hundred == 0)
			temp_ten = (int)(num/10);
		else
			temp_ten = (int)(num/10)%10;
		
		temp_unit = num%10;
		
		_Grade_Wave.transform.FindChild("num1").gameObject.SetActive(true);
		_Grade_Wave.transform.FindChild("num2").gameObject.SetActive(true);
		_Grade_Wave.transform.FindChild("num3").gameObject.SetActive(true);
		
		int temp_Cip = GetCipher(temp_hundred, temp_ten, temp_unit);
		
		switch(temp_Cip)
		{
		case 1:
			_Grade_Wave.transform.FindChild("num1").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_unit);
			_Grade_Wave.transform.FindChild("num2").gameObject.SetActive(false);
			_Grade_Wave.transform.FindChild("num3").gameObject.SetActive(false);
			break;
		case 10:
			_Grade_Wave.transform.FindChild("num1").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_ten);
			_Grade_Wave.transform.FindChild("num2").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_unit);
			_Grade_Wave.transform.FindChild("num3").gameObject.SetActive(false);
			break;
		case 100:
			_Grade_Wave.transform.FindChild("num1").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_hundred);
			_Grade_Wave.transform.FindChild("num2").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_ten);
			_Grade_Wave.transform.FindChild("num3").GetComponent<UISprite>().spriteName = GetNumberSprite(temp_unit);
			break;
		}
	}
	
	/// <summary>
	/// Returns a digit-count code: 100 when the hundreds digit is non-zero, else 10 when the tens
	/// digit is non-zero, else 1. The unit digit is not used.
	/// </summary>
	int GetCipher(int hundred, int ten, int unit)
	{
		int temp_Cip;
		
		if (hundred == 0)
		{
			if (ten == 0)
			{
				temp_Cip = 1;
				return temp_Cip;
			}
			else
			{
				temp_Cip = 10;
				return temp_Cip;
			}
		}
		else
		{
			temp_Cip = 100;
			return temp_Cip;
		}
	}
	
	/// <summary>
	/// Maps digits 0 to 9 to "wave_N" sprites; any other value returns an empty name.
	/// </summary>
	string GetNumberSprite(int num)
	{
		string picname = string.Empty;
		
		switch(num)
		{
		case 0:
			picname="wave_0";
			break;
		case 1:
			picname="wave_1";
			break;
		case 2:
			picname="wave_2";
			break;
		case 3:
			picname="wave_3";
			break;
		case 4:
			picname="wave_4";
			break;
		case 5:
			picname="wave_5";
			break;
		case 6:
			picname="wave_6";
			break;
		case 7:
			picname="wave_7";
			break;
		case 8:
			picname="wave_8";
			break;
		case 9:
			picname="wave_9";
			break;
		}
		
		return picname;
	}
}
