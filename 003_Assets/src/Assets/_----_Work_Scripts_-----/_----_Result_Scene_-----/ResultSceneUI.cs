/*
 * Builds the post-mission result screen from the reward list held by the Zombie singleton. Start
 * fixes the order: InitResultUI clears the ID lists and totals, SetResultInfo sorts the rewards
 * into them, and then the Show method for the play mode reads them. The random-mission path draws
 * four squad cards, then consumes the booster flags and squad-alive flags. The multiplayer path
 * draws one card per room user, prunes disconnected users and leaves Photon, so both paths change
 * shared state beyond the display.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultSceneUI : MonoBehaviour {

	public enum RESULT_INFO_TYPE
	{		
		NONE = 0,
		SCORE,
		EXP,
		BUCKS
	}

	public enum RESULT_MISSION_TYPE
	{
		NONE_ = 0,
		PVP_,
		PVE_,
		ADV_
	}
	private RESULT_MISSION_TYPE _ResultMissionType;

	/// <summary>
	/// These hold money, experience and score from the reward list; each keeps the last entry of
	/// its type, and zero means no such entry came.
	/// </summary>
	private int _money;
	private int _cannedfood;
	private int _exp;
	private int _score;
	private int _bonusexp;

	public UISprite _ResultLogo;

	public UILabel _Score_txt;

	public UILabel _Exp_txt;
	public UILabel _ExpAdd_txt;
	public GameObject _ExpBooster;

	public UILabel _Bucks_txt;
	public UILabel _BucksAdd_txt;
	public GameObject _BucksBooster;

	public UISprite _RewardWeapon;
	public GameObject _RewardItem;

	public GameObject _RandomMissionUI;
	public GameObject _MultiPlayUI;

	/// <summary>
	/// Holds one card per squad slot; ShowRandomMissionResultInfo indexes slots 0 to 3 directly, so
	/// all four must be assigned.
	/// </summary>
	public GameObject[] _CharInfo = new GameObject[4];
	public bool[] _IsDead = new bool[4];
	
	/// <summary>
	/// Item reward IDs collected by SetResultInfo; InitResultUI replaces each with an empty list at
	/// Start.
	/// </summary>
	List<int> _charID = new List<int>();
	
	List<int> _weaponID = new List<int>();
	
	List<int> _partsID = new List<int>();
	
	List<int> _talismanID = new List<int>();
	
	List<int> _bulletID = new List<int>();
	
	List<int> _boxID = new List<int>();

	public UILabel _MultiScore_txt;
	public UILabel _MultiBucks_txt;
	public UILabel _MultiBucksAdd_txt;
	public GameObject _MultiBucksBooster;

	/// <summary>
	/// Holds one card per multiplayer room user, filled in dictionary order, so the room must hold
	/// at most four users.
	/// </summary>
	public GameObject[] _MultiCharInfo= new GameObject[4];

	/// <summary>
	/// Maps a player name to a rank; SetMultiRankList fills it and GetUserRanking reads it.
	/// </summary>
	Dictionary<string, int> _PVP_UserRanking = new Dictionary<string, int>(); // PVP Reward Star

	// Use this for initialization
	void Start () {
		// Both panels start hidden, so only the panel matching the play mode is shown, and in any
		// other mode neither appears.
		_RandomMissionUI.SetActive(false);
		_MultiPlayUI.SetActive(false);

		// InitResultUI must run first because it replaces the reward lists and zeroes the totals
		// that SetResultInfo then fills.
		InitResultUI();
		SetResultInfo();

		E_PLAY_MODE playMode = MonoSingleton<Zombie>.instance.GetPlayMode();
		if(playMode == E_PLAY_MODE.E_PLAY_RANDOMMISSION)
		{
			_RandomMissionUI.SetActive(true);
			ShowRandomMissionResultInfo();
		}
		else if(playMode == E_PLAY_MODE.E_PLAY_MULTIPLAY)
		{
			_MultiPlayUI.SetActive(true);
			ShowMultiPlayResultInfo();
		}


	}

	void SetResultInfo()
	{
		for(int i =0; i < MonoSingleton<Zombie>.instance.randomreward.Count; i++)
		{
			// Item rewards accumulate in lists, while money, exp and score are overwritten, so two
			// money entries of 100 then 50 leave _money at 50.
			switch(MonoSingleton<Zombie>.instance.randomreward[i].type)
			{
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_WEAPON:
				_weaponID.Add(MonoSingleton<Zombie>.instance.randomreward[i].NO);
				break;
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_PARTS:
				_partsID.Add(MonoSingleton<Zombie>.instance.randomreward[i].NO);
				break;
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_TALISMAN:
				_talismanID.Add(MonoSingleton<Zombie>.instance.randomreward[i].NO);
				break;
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_MONEY:
				_money = MonoSingleton<Zombie>.instance.randomreward[i].value;
				break;
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_EXP:
				_exp = MonoSingleton<Zombie>.instance.randomreward[i].value;
				break;
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_SCORE:
				_score = MonoSingleton<Zombie>.instance.randomreward[i].value;
				break;
			}

		}

		// Analytics records earned money only when some was granted, and logs _money before any
		// booster display is applied.
		if (_money > 0) {
			MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent("Money","Bucks","Earn",_money);
			Debug.Log("googleAnalytics - Money_Bucks_Earn");
		}


	}



	void ShowRandomMissionResultInfo()
	{
		// Sets Time.timeScale back to 1 so that time-driven UI on this screen runs at normal
		// speed.
		Time.timeScale = 1f;

		E_PLAY_MODE playMode = MonoSingleton<Zombie>.instance.GetPlayMode();

		if(playMode == E_PLAY_MODE.E_PLAY_RANDOMMISSION)
		{

			for(int i = 0; i< 4; i++)
			{
				// Living and dead slots fill the same card fields. Living slots also compare the
				// level before and after the reward, and they get live_img instead of dead_img.
				if(MonoSingleton<Zombie>.instance._IsSquadLive[i])
				{
					// The slot's _exp is treated as already holding this mission's reward, so
					// subtracting _exp gives the pre-reward total used for the old level.
					int level_Befor_Exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._exp - _exp;
					int level = 0;
					// Finds the j in 1 to 39 with Exp[j] at most the value and Exp[j+1] above it;
					// with Exp[2]=100 and Exp[3]=300, a value of 150 gives level 2. If no row
					// fits, the level stays 0, and for j=39 row 40 is read as the bound.
					for(int j = 1; j<40; j++)
					{
						if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= level_Befor_Exp)
						{
							//넥스트 레벨 경험치가 이전 보다 큰값일 때
							if(CSVLoader<ExpTable>.instance.GetData()[j + 1].Exp > level_Befor_Exp)
							{
								level = j;
								break;
							}
						}
					}
						
					// This exp includes the reward; if its level differs from the pre-reward
					// level, the card shows LevelUp_tex in place of the next-level text.
					int currentExp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._exp;
					int charLevel = 0;
					for(int j = 1; j<40; j++)
					{
						if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= currentExp)
						{
							//넥스트 레벨 경험치가 이전 보다 큰값일 때
							if(CSVLoader<ExpTable>.instance.GetData()[j + 1].Exp > currentExp)
							{
								charLevel = j;
								break;
							}
						}
					}
						
					//char sprite
					int charID= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;
					
					// Exp still needed is the next threshold minus current exp, so at level 2 with
					// Exp[3]=300 and 150 exp the card shows 150 XP.
					int maxLevelExp = CSVLoader<ExpTable>.instance.GetData()[charLevel + 1].Exp;
					int needUpExp = maxLevelExp - currentExp;
						
					int n_id = CSVLoader<CharTable>.instance.GetData()[charID].name_Id;// char name id
					int class_id = CSVLoader<CharTable>.instance.GetData()[charID].classtxt_id;// class Text 
						
					(_CharInfo[i].transform.FindChild("CharSprite") as Transform).GetComponent<UISprite>().spriteName 
						= GetCharSpriteName(charID);
					
					
					(_CharInfo[i].transform.FindChild("Name_txt") as Transform).GetComponent<UILabel>().text 
						= string.Format("{0} : {1}", CSVLoader<GameTextTable>.instance.GetData()[class_id].desc,
					                CSVLoader<GameTextTable>.instance.GetData()[n_id].desc);
							
					(_CharInfo[i].transform.FindChild("Level_txt") as Transform).GetComponent<UILabel>().text 
						= charLevel.ToString();
							
					(_CharInfo[i].transform.FindChild("Class_tex") as Transform).GetComponent<UISprite>().spriteName 
						= MonoSingleton<Zombie>.instance.GetJobSpriteName(charID);
							
					(_CharInfo[i].transform.FindChild("IsSuvival") as Transform).GetComponent<UISprite>().spriteName 
						= "live_img";
						
					(_CharInfo[i].transform.FindChild("NextLevel") as Transform).GetComponent<UILabel>().text 
						= string.Format("Next Level : {0} XP", needUpExp.ToString());

					// gameAnaylytics - Level Up

					if(level != charLevel)
					{
						(_CharInfo[i].transform.FindChild("LevelUp_tex") as Transform).gameObject.SetActive(true);
						(_CharInfo[i].transform.FindChild("NextLevel") as Transform).gameObject.SetActive(false);

						// Level Up
						string charName = CSVLoader<GameTextTable>.instance.GetData()[n_id].desc;
						// Logged once for each slot whose level changed, with the character's
						// display name as the label.
						MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent("Character","Level Up",charName,1);
						Debug.Log("googleAnalytics - MULTIZONE");
					}
						
				}
				else
				{
					// Dead slots get the same level, name and next-level fields but no level-up
					// check, so LevelUp_tex stays hidden from InitResultUI.
					int currentExp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._exp;
					int charLevel = 0;
					for(int j = 1; j<40; j++)
					{
						if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= currentExp)
						{
							//넥스트 레벨 경험치가 이전 보다 큰값일 때
							if(CSVLoader<ExpTable>.instance.GetData()[j + 1].Exp > currentExp)
							{
								charLevel = j;
								break;
							}
						}
					}
						
					//char sprite
					int charID= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._charID;
					
					int maxLevelExp = CSVLoader<ExpTable>.instance.GetData()[charLevel + 1].Exp;
					int needUpExp = maxLevelExp - currentExp;
					
					int n_id = CSVLoader<CharTable>.instance.GetData()[charID].name_Id;// char name id	
					int class_id = CSVLoader<CharTable>.instance.GetData()[charID].classtxt_id;// class Text 
					
					(_CharInfo[i].transform.FindChild("CharSprite") as Transform).GetComponent<UISprite>().spriteName 
						= GetCharSpriteName(charID);
					
					(_CharInfo[i].transform.FindChild("Name_txt") as Transform).GetComponent<UILabel>().text 
						= string.Format("{0} : {1}", CSVLoader<GameTextTable>.instance.GetData()[class_id].desc,
					                CSVLoader<GameTextTable>.instance.GetData()[n_id].desc);
					
					(_CharInfo[i].transform.FindChild("Level_txt") as Transform).GetComponent<UILabel>().text 
						= charLevel.ToString();
					
					(_CharInfo[i].transform.FindChild("Class_tex") as Transform).GetComponent<UISprite>().spriteName 
						= MonoSingleton<Zombie>.instance.GetJobSpriteName(charID);
					
					(_CharInfo[i].transform.FindChild("IsSuvival") as Transform).GetComponent<UISprite>().spriteName 
						= "dead_img";

					(_CharInfo[i].transform.FindChild("NextLevel") as Transform).GetComponent<UILabel>().text 
						= string.Format("Next Level : {0} XP", needUpExp.ToString());
				}

				// Each slot's alive flag is cleared after its card is drawn, so all four flags
				// start false until something sets them again.
				MonoSingleton<Zombie>.instance._IsSquadLive[i] = false;
			}
		}

		// 获取经验
		// Exp
		if(_exp != 0)
		{
			int baseexp = _exp;
			// IsItemExp, and IsItemMoney below, must be read here, before ResetBoosterItem runs
			// near the end of this method.
			if(MonoSingleton<Zombie>.instance.IsItemExp)
			{
				int addexp = (int)(baseexp*0.5f);
				_Exp_txt.text = string.Format("{0:n0}",addexp);
				_ExpAdd_txt.gameObject.SetActive(true);
				_ExpAdd_txt.text = string.Format("(+{0})",addexp);
			}
			else
				_Exp_txt.text = string.Format("{0:n0}",baseexp);
		}
		else
		{
			_Exp_txt.text = "0";
		}
		// Score
		if(_score != 0)
		{
			_Score_txt.text = string.Format("{0:n0}",_score);
		}
		else
		{
			_Score_txt.text = "0";
		}

		// 获取金钱
		//Bucks
		if(_money != 0)
		{
			_Bucks_txt.text = string.Format("{0:n0}",_money);

			int basemoney = _money;
			if(MonoSingleton<Zombie>.instance.IsItemMoney)
			{
				int addmoney = (int)(basemoney*0.5f);
				_Bucks_txt.text = string.Format("{0:n0}",addmoney);	
				_BucksAdd_txt.gameObject.SetActive(true);
				_BucksAdd_txt.text = string.Format("(+{0})",addmoney);
			}
			else
				_Bucks_txt.text = string.Format("{0:n0}",basemoney);
		}
		else
		{
			_Bucks_txt.text = "0";
		}

		// Reward Item
		MonoSingleton<Zombie>.instance.ResetBoosterItem();

		// Uses the ID lists built by SetResultInfo; with every list empty, the reward sprite keeps
		// its state from the scene.
		SetRweardItem();



	}







	void ShowMultiPlayResultInfo()
	{
		Time.timeScale = 1f;
		int viewIndex = 0;
		// viewIndex advances once per user, so the cards follow the dictionary's enumeration
		// order.
		foreach(var UserInfo in PhotonProtocol.instance.multiRoomUserInfo)
		{
			_MultiCharInfo[viewIndex].SetActive(true);
			int CharID = UserInfo.Value._charInfo;

			// Outside
			if(!UserInfo.Value._IsConnect)
			{
				(_MultiCharInfo[viewIndex].transform.FindChild("OutSprite") as Transform).gameObject.SetActive(true);
			}
			else
			{
				// A connected user's star value of -1 hides IsRank; any other value n selects
				// sprite star_big followed by n, so 2 gives star_big2. Disconnected users show
				// OutSprite instead.
				int star = MonoSingleton<NordeRenProtocol>.instance.GetUserRanking(UserInfo.Value._player.name);
				if(star == -1)
				{
					(_MultiCharInfo[viewIndex].transform.FindChild("IsRank") as Transform).gameObject.SetActive(false);
				}
				else
				{
					(_MultiCharInfo[viewIndex].transform.FindChild("IsRank") as Transform).gameObject.SetActive(true);
					(_MultiCharInfo[viewIndex].transform.FindChild("IsRank") as Transform).GetComponent<UISprite>().spriteName 
						= "star_big" + star.ToString();
				}
			}

			// This is the same threshold search as the squad cards, run on the exp the user
			// reported.
			int currentExp = UserInfo.Value._exp;
			int charLevel = 0;
			for(int i = 1; i<40; i++)
			{
				if(CSVLoader<ExpTable>.instance.GetData()[i].Exp <= currentExp)
				{
					//넥스트 레벨 경험치가 이전 보다 큰값일 때
					if(CSVLoader<ExpTable>.instance.GetData()[i + 1].Exp > currentExp)
					{
						charLevel = i;
						break;
					}
				}
			}

			(_MultiCharInfo[viewIndex].transform.FindChild("ID_txt") as Transform).GetComponent<UILabel>().text
				= string.Format("ID : {0}",UserInfo.Value._player.name.ToString());

			(_MultiCharInfo[viewIndex].transform.FindChild("Class_tex") as Transform).GetComponent<UISprite>().spriteName 
				= MonoSingleton<Zombie>.instance.GetJobSpriteName(CharID);

			(_MultiCharInfo[viewIndex].transform.FindChild("CharSprite") as Transform).GetComponent<UISprite>().spriteName 
				= GetPicSpriteName(CharID);

			(_MultiCharInfo[viewIndex].transform.FindChild("Level_txt") as Transform).GetComponent<UILabel>().text
				= charLevel.ToString();

			int classText = CSVLoader<CharTable>.instance.GetData()[CharID].classtxt_id;
			int nameTxt = CSVLoader<CharTable>.instance.GetData()[CharID].name_Id;
			string Name = string.Format("{0} : {1}",CSVLoader<GameTextTable>.instance.GetData()[classText].desc,
			                            CSVLoader<GameTextTable>.instance.GetData()[nameTxt].desc);
			(_MultiCharInfo[viewIndex].transform.FindChild("Name_txt") as Transform).GetComponent<UILabel>().text
				= Name;
			
			viewIndex++;
		}

		//나갔다 들어온 유저의 정보 없애기
		List<int>exit_User = new List<int>();
		// Disconnected users are collected first and removed afterwards, because removing from a
		// Dictionary while enumerating it throws. Their cards were already drawn above, so they
		// still appear on this screen.
		foreach(var UserInfo in PhotonProtocol.instance.multiRoomUserInfo)
		{
			if(!UserInfo.Value._IsConnect)
			{
				exit_User.Add(UserInfo.Key);
			}
		}
		for(int i = 0; i<exit_User.Count; i++)
		{
			PhotonProtocol.instance.multiRoomUserInfo.Remove(exit_User[i]);
		}

		// Score
		if(_score != 0)
		{
			_MultiScore_txt.text = string.Format("{0:n0}",_score);
		}
		else
		{
			_MultiScore_txt.text = "0";
		}


		// Dollars
		if(_money != 0)
		{
			// Unlike the random-mission path, the non-booster branch here explicitly hides the
			// bonus label.
			_MultiBucks_txt.text = string.Format("{0:n0}",_money);
			
			int basemoney = _money;
			if(MonoSingleton<Zombie>.instance.IsItemMoney)
			{
				int addmoney = (int)(basemoney * 0.5f);
				_MultiBucks_txt.text = string.Format("{0:n0}",addmoney);	
				_MultiBucksAdd_txt.gameObject.SetActive(true);
				_MultiBucksAdd_txt.text = string.Format("(+{0})",addmoney);
			}
			else
			{
				_MultiBucksAdd_txt.gameObject.SetActive(false);
				_MultiBucks_txt.text = string.Format("{0:n0}",basemoney);
			}
		}
		else
		{
			_MultiBucks_txt.text = "0";
		}


		// photon disconnect
		if (PhotonNetwork.connected)
		{
			// LeaveRoom is called only while inside a room; Disconnect then runs whenever a
			// connection exists, so the lobby is reached without a Photon session.
			if (PhotonNetwork.room != null)
			{
				PhotonNetwork.LeaveRoom();
			}
			PhotonNetwork.Disconnect();
			Debug.Log("Disconnect! photon server");
		}


		
	}


	void SetMultiRankList()
	{
		// Names in _PVPRank receive ranks counting down from _RoomUserNumber, and each name is
		// removed from _PVPRank as it is ranked.
		int current = MonoSingleton<Zombie>.instance._RoomUserNumber;
		int _Rank = -1;
		if(MonoSingleton<Zombie>.instance._PVPRank.Count !=0)
		{
			int count = MonoSingleton<Zombie>.instance._PVPRank.Count;
			for(int i= 0; i< count; i++)
			{
				string name = MonoSingleton<Zombie>.instance._PVPRank[i];
				if(name == MonoSingleton<UserDataMgr>.instance.userInfo.userNickname)
				{
					_Rank = current;
				}
				MonoSingleton<Zombie>.instance._PVPRank.Remove(name);
				_PVP_UserRanking.Add(name, current--);
			}
		}

		// The local nickname always ends with an entry; if it was not among the ranked names, it
		// is stored with -1.
		if(!_PVP_UserRanking.ContainsKey(MonoSingleton<UserDataMgr>.instance.userInfo.userNickname))
		{
			_PVP_UserRanking.Add(MonoSingleton<UserDataMgr>.instance.userInfo.userNickname, _Rank);
		}
	}

	/// <summary>
	/// Returns the stored rank when the name is known. Otherwise a two-user room gives 2; in larger
	/// rooms the result is -1 if the named player is alive or still connected, and 0 if not, or if
	/// the name is not in the room.
	/// </summary>
	int GetUserRanking(string Name)
	{
		int rank = 0;


		if(_PVP_UserRanking.ContainsKey(Name))
		{
			rank = _PVP_UserRanking[Name];
		}
		else
		{
			if(MonoSingleton<Zombie>.instance._RoomUserNumber == 2)
			{
				rank = 2;
			}
			else
			{
				foreach(var UserInfo in PhotonProtocol.instance.multiRoomUserInfo)
				{
					if(UserInfo.Value._player.name == Name)
					{
						if(!UserInfo.Value._dead || UserInfo.Value._IsConnect)
						{
							rank = -1;
						}
					}
				}
			}
		}
		return rank;
	}







	/// <summary>
	/// Maps character IDs 101 to 112 to team_s followed by the ID, and any other ID gets an empty
	/// name; GetCharSpriteName has the same mapping.
	/// </summary>
	string GetPicSpriteName(int charID)
	{
		string spriteName = string.Empty;

		switch(charID)
		{
		case 101:
			spriteName = "team_s_101";
			break;
		case 102:
			spriteName = "team_s_102";
			break;
		case 103:
			spriteName = "team_s_103";
			break;
		case 104:
			spriteName = "team_s_104";
			break;
		case 105:
			spriteName = "team_s_105";
			break;
		case 106:
			spriteName = "team_s_106";
			break;
		case 107:
			spriteName = "team_s_107";
			break;
		case 108:
			spriteName = "team_s_108";
			break;
		case 109:
			spriteName = "team_s_109";
			break;
		case 110:
			spriteName = "team_s_110";
			break;
		case 111:
			spriteName = "team_s_111";
			break;
		case 112:
			spriteName = "team_s_112";
			break;
		}

		return spriteName;
	}

	/// <summary>
	/// Each category sets _ItemType on the press handler and rewrites the single _RewardWeapon
	/// sprite and label. Within a list the last ID wins, and across lists talisman beats parts,
	/// which beats weapon. That _ItemType then picks the details RewardItemInfo shows on a long
	/// press.
	/// </summary>
	void SetRweardItem()
	{
		if(_weaponID.Count!=0)
		{
			_RewardItem.GetComponent<RewardItemPressingInfo>()._ItemType = RewardItemPressingInfo.ITEMTYPE.WEAPON;
			for(int i =0; i < _weaponID.Count ; i++)
			{
				int weaponID = _weaponID[i];
				int GunID = CSVLoader<RandomWeaponTable>.instance.GetData()[weaponID].itemID;
				int charType = CSVLoader<WeaponTable>.instance.GetData()[GunID].useChar;
				// Weapon sprites are named from the weapon's useChar value plus _4, so useChar 3
				// gives 3_4.
				_RewardWeapon.spriteName = charType.ToString() + "_4";
				_RewardWeapon.MakePixelPerfect();
				_RewardWeapon.gameObject.SetActive(true);

				(_RewardWeapon.transform.FindChild("ItemName") as Transform).gameObject.GetComponent<UILabel>().text 
					= CSVLoader<GameTextTable>.instance.GetData()[
					CSVLoader<WeaponTable>.instance.GetData()[GunID].nameID].desc;
			}
		}
		
		if(_partsID.Count!=0)
		{
			_RewardItem.GetComponent<RewardItemPressingInfo>()._ItemType = RewardItemPressingInfo.ITEMTYPE.PARTS;
			for(int i =0; i < _partsID.Count ; i++)
			{

				int partsID = _partsID[i];
				int partsItemID = CSVLoader<RandomPartsTable>.instance.GetData()[partsID].ItemID;
				int partsWeaponID = CSVLoader<PartsTable>.instance.GetData()[partsItemID].weaponID;

				int charType = CSVLoader<WeaponTable>.instance.GetData()[partsWeaponID].useChar;
				int partsType = CSVLoader<PartsTable>.instance.GetData()[partsItemID].type;

				// The part's weaponID leads to the WeaponTable row for useChar, and the part type
				// is appended, so useChar 3 with type 2 gives 3_2.
				_RewardWeapon.spriteName = charType.ToString() + "_" + partsType.ToString();
				_RewardWeapon.MakePixelPerfect();
				_RewardWeapon.gameObject.SetActive(true);

				(_RewardWeapon.transform.FindChild("ItemName") as Transform).gameObject.GetComponent<UILabel>().text 
					= CSVLoader<GameTextTable>.instance.GetData()[
					CSVLoader<PartsTable>.instance.GetData()[partsItemID].nameID].desc;
			}
		}
		
		if(_talismanID.Count!=0)
		{
			_RewardItem.GetComponent<RewardItemPressingInfo>()._ItemType = RewardItemPressingInfo.ITEMTYPE.TALISMAN;
			for(int i =0; i < _talismanID.Count ; i++)
			{
				int talismanID = _talismanID[i];
				int iconID = CSVLoader<TalismanTable>.instance.GetData()[talismanID]._id;
				// Talisman sprites are pendant_ followed by the table's _id value.
				_RewardWeapon.spriteName = "pendant_" + iconID.ToString();
				_RewardWeapon.MakePixelPerfect();
				_RewardWeapon.gameObject.SetActive(true);

				(_RewardWeapon.transform.FindChild("ItemName") as Transform).gameObject.GetComponent<UILabel>().text 
					= CSVLoader<GameTextTable>.instance.GetData()[
					CSVLoader<TalismanTable>.instance.GetData()[talismanID]._name].desc;
			}
		}
	}





	/// <summary>
	/// Chooses the logo from the mission result; any result other than CLEAR or FAIL leaves the
	/// sprite as placed in the scene. It also hides every level-up badge, and hides each
	/// multiplayer card with its OutSprite, so only the cards re-enabled per user appear.
	/// </summary>
	void InitResultUI()
	{
		//result BG change
		if(MonoSingleton<Zombie>.instance._IsMissionResult == Zombie.MISSION_RESULT.CLEAR)
		{
			_ResultLogo.spriteName = "clear_result_popup";
		}
		else if(MonoSingleton<Zombie>.instance._IsMissionResult == Zombie.MISSION_RESULT.FAIL)
		{
			_ResultLogo.spriteName = "fail_result_popup";
		}

		//clear display char level up and dead
		for(int i =0; i<_CharInfo.Length; i++)
		{
			(_CharInfo[i].transform.FindChild("LevelUp_tex") as Transform).gameObject.SetActive(false);
		}
		
		for(int i =0; i<_MultiCharInfo.Length; i++)
		{
			(_MultiCharInfo[i].transform.FindChild("OutSprite") as Transform).gameObject.SetActive(false);
			_MultiCharInfo[i].SetActive(false);
		}
		
		//list 초기화 : 리워드 정보 담고있는 리스트
		_charID = new List<int>();
		_weaponID = new List<int>();
		_partsID = new List<int>();
		_talismanID = new List<int>();
		_bulletID = new List<int>();
		_boxID = new List<int>();
		
		_money 	 	= 0;
		_cannedfood = 0;
		_exp 		= 0;
		_score		= 0;
		_bonusexp	= 0;
	}


	/// <summary>
	/// Both buttons load _lobby through LoadingScene and differ only in the _BackLobby flag, which
	/// is true here and false in OnClickLobby.
	/// </summary>
	public void OnClickConfirm()
	{
		MonoSingleton<Zombie>.instance._BackLobby = true;
		
		LoadingScene.instance.nextScene = "_lobby";
		LoadingScene.instance.run(false);
		
	}

	public void OnClickLobby()
	{
		MonoSingleton<Zombie>.instance._BackLobby = false;

		LoadingScene.instance.nextScene = "_lobby";
		LoadingScene.instance.run(false);
	}


	
	
	
	
	//리소스에서 찾아서 섬네일 넣어주는 함수
	string GetCharSpriteName(int charID)
	{
		// Same 101 to 112 mapping as GetPicSpriteName, used here for the squad cards.
		string spriteName = string.Empty;
		
		switch(charID)
		{
		case 101:
			spriteName = "team_s_101";
			break;
		case 102:
			spriteName = "team_s_102";
			break;
		case 103:
			spriteName = "team_s_103";
			break;
		case 104:
			spriteName = "team_s_104";
			break;
		case 105:
			spriteName = "team_s_105";
			break;
		case 106:
			spriteName = "team_s_106";
			break;
		case 107:
			spriteName = "team_s_107";
			break;
		case 108:
			spriteName = "team_s_108";
			break;
		case 109:
			spriteName = "team_s_109";
			break;
		case 110:
			spriteName = "team_s_110";
			break;
		case 111:
			spriteName = "team_s_111";
			break;
		case 112:
			spriteName = "team_s_112";
			break;
		}
		
		return spriteName;
	}

	
}
