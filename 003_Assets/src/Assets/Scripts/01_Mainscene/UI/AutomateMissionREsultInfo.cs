/*
 * Builds a mission result screen each time the object is enabled. OnEnable first clears earlier
 * state through the private Init, then sorts the reward list held by the Zombie singleton into
 * item ID lists and amount fields. It works out the squad member's level before and after the
 * reward by scanning ExpTable, and fills the squad panel, the XP and money labels and up to two
 * item slots. The public Init must run before the object is enabled, since OnEnable reads _SquadID
 * and BtnOK reads _UID. BtnOK closes the screen and clears the same state.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutomateMissionResultInfo : MonoBehaviour {
	
	public GameObject	_ResultInfo;
	public GameObject	_SquadInfo;

	public GameObject 	_ResultItemInfo_1;
	public GameObject 	_ResultItemInfo_2;

	private int 		_money;
	private int 		_cannedfood;
	private int 		_exp;
	private int 		_score;
	private int 		_bonusexp;

	/// <summary>
	/// The -1 defaults mark fields that the public Init has not filled yet.
	/// </summary>
	public int 			_UID = -1;
	public long 		_CTime = -1;

	//Mission Info
	public int			_DTime = -1;

	//Result Info
	public int			_SquadID = -1;
	public int 			_ResultID = -1;

	/// <summary>
	/// Only the weapon, parts and talisman lists are filled by OnEnable; the others are only reset
	/// by Init.
	/// </summary>
	private List<int>	_charID = new List<int> ();
	private List<int>	_weaponID = new List<int> ();
	private List<int>	_partsID = new List<int> ();
	private List<int>	_talismanID = new List<int> ();
	private List<int>	_bulletID = new List<int> ();
	private List<int>	_boxID = new List<int> ();


	void OnEnable ()
	{
		Debug.Log (_UID.ToString () + " !!!! " + _CTime.ToString () + " !!!! " + _DTime.ToString () + " !!!! " + _SquadID.ToString () + " !!!! " + _ResultID.ToString () + " !!!! ");

		// Clearing first keeps rewards from an earlier showing from being added to this one's
		// lists.
		Init ();

		for (int i = 0; i < MonoSingleton<Zombie>.instance.randomreward.Count; i++)
		{
			switch (MonoSingleton<Zombie>.instance.randomreward[i].type)
			{
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_WEAPON:
				_weaponID.Add (MonoSingleton<Zombie>.instance.randomreward[i].NO);
				break;
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_PARTS:
				_partsID.Add (MonoSingleton<Zombie>.instance.randomreward[i].NO);				
				break;
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_TALISMAN:
				_talismanID.Add (MonoSingleton<Zombie>.instance.randomreward[i].NO);
				break;
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_MONEY:
				// Money, exp and score are assigned rather than summed, so if the list holds
				// several entries of one of these types, the last one wins.
				_money = MonoSingleton<Zombie>.instance.randomreward[i].value;
				break;
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_EXP:
				_exp = MonoSingleton<Zombie>.instance.randomreward[i].value;
				break;
			case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_SCORE:
				_score = MonoSingleton<Zombie>.instance.randomreward[i].value;
				break;
			// Reward types not handled above are ignored here.
			default:
				break;
			}
		}

		//레벨 가져오기

		//받기 전에 값 구하기
		int PrePlayerIndex = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex (_SquadID);		
		// The player's stored exp is taken to already include the reward, so subtracting _exp
		// gives the exp before the mission.
		int BeforePlayerEXPValue = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer (PrePlayerIndex)._exp - _exp;
		
		int BeforeRealLevel = 0;

		// The level is the index i from 1 to 39 where table[i].Exp <= exp < table[i+1].Exp; for
		// example, with thresholds of 300 at i=3 and 500 at i=4, an exp of 420 gives level 3. If
		// no index matches, the level stays 0.
		for (int i = 1; i < 40; i++)
		{
			if (CSVLoader<ExpTable>.instance.GetData () [i].Exp <= BeforePlayerEXPValue)
			{
				if (CSVLoader<ExpTable>.instance.GetData () [i+1].Exp > BeforePlayerEXPValue)
				{
					BeforeRealLevel = i;
					break;
				}
			}
		}

		//받고 받은 값 가져오기
		int PlayerEXPValue = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer (PrePlayerIndex)._exp;

		int RealLevel = 0;

		// The same search as above, run on the exp after the reward.
		for (int i = 1; i < 40; i++)
		{
			if (CSVLoader<ExpTable>.instance.GetData () [i].Exp <= PlayerEXPValue)
			{
				if (CSVLoader<ExpTable>.instance.GetData () [i+1].Exp > PlayerEXPValue)
				{
					RealLevel = i;
					break;
				}
			}
		}

		//캐릭터 아이디 구하기
		int MyPlyaerCharID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer (PrePlayerIndex)._charID;
		// This is the threshold of the next level. With that threshold at 500 and an exp of 420,
		// the label shows 80 XP remaining.
		int NextLevel = CSVLoader<ExpTable>.instance.GetData () [RealLevel + 1].Exp;
		int RemainNextLevel = NextLevel - PlayerEXPValue;

		int NameID = CSVLoader<CharTable>.instance.GetData () [MyPlyaerCharID].name_Id;
		int ClassNameID = CSVLoader<CharTable>.instance.GetData () [MyPlyaerCharID].classtxt_id;


		//UI 표시
		_SquadInfo.transform.FindChild ("CharSprite").GetComponent<UISprite> ().spriteName = GetCharSpriteName (MyPlyaerCharID);
		_SquadInfo.transform.FindChild ("Name_txt").GetComponent<UILabel> ().text = string.Format ("{0} : {1}", CSVLoader<GameTextTable>.instance.GetData () [ClassNameID].desc, CSVLoader<GameTextTable>.instance.GetData () [NameID].desc);

		_SquadInfo.transform.FindChild ("Level_txt").GetComponent<UILabel> ().text = RealLevel.ToString ();

		_SquadInfo.transform.FindChild ("Class_tex").GetComponent<UISprite> ().spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName (MyPlyaerCharID);
		_SquadInfo.transform.FindChild ("NextLevel").GetComponent<UILabel> ().text = string.Format ("Next Level : {0} XP", RemainNextLevel.ToString ());

		// A change between the before and after levels shows the level-up marker in place of the
		// remaining-XP label.
		if (BeforeRealLevel != RealLevel) 
		{
			_SquadInfo.transform.FindChild ("LevelUp_tex").gameObject.SetActive (true);
			_SquadInfo.transform.FindChild ("NextLevel").gameObject.SetActive (false);
		} 
		else
		{
			_SquadInfo.transform.FindChild ("LevelUp_tex").gameObject.SetActive (false);
			_SquadInfo.transform.FindChild ("NextLevel").gameObject.SetActive (true);
		}

		//보상 변수

		if (_exp != 0) {
			// The n0 format prints the number with no decimals and with group separators for the
			// current culture, e.g. 12345 as "12,345".
			_ResultInfo.transform.FindChild ("XP_txt").GetComponent<UILabel> ().text = string.Format ("{0:n0}", _exp);
		} else {
			_ResultInfo.transform.FindChild ("XP_txt").GetComponent<UILabel> ().text = "0";
		}

		if (_money != 0) {
			_ResultInfo.transform.FindChild ("Bucks_txt").GetComponent<UILabel> ().text =  string.Format ("{0:n0}", _money);
		} else {
			_ResultInfo.transform.FindChild ("Bucks_txt").GetComponent<UILabel> ().text = "0";
		}

		//무기와 파츠와 달리 착용하는 캐릭터를 확인해야하는데요.
		int slotIndex = 0;
		if (_weaponID.Count != 0)
		{
			for (int i = 0; i < _weaponID.Count; i++)
			{
				int RandomWeaponID = _weaponID[i];
				int WeaponID = CSVLoader<RandomWeaponTable>.instance.GetData () [RandomWeaponID].itemID;
				int WeaponUseCharID = CSVLoader<WeaponTable>.instance.GetData () [WeaponID].useChar;
				
				GameObject itemSlot = (slotIndex++ == 0) ? _ResultItemInfo_1 : _ResultItemInfo_2;
				// Weapon sprites are named from the character that uses the weapon plus the fixed
				// suffix "_4".
				itemSlot.GetComponent<UISprite> ().spriteName = WeaponUseCharID.ToString () + "_4";
				itemSlot.GetComponent<UISprite> ().MakePixelPerfect ();
				itemSlot.SetActive (true);
				itemSlot.transform.FindChild ("Name").gameObject.GetComponent<UILabel> ().text = CSVLoader<GameTextTable>.instance.GetData () [CSVLoader<WeaponTable>.instance.GetData () [WeaponID].nameID].desc;
			}
		}
		
		//무기와 파츠와 달리 착용하는 캐릭터를 확인해야하는데요.
		if (_partsID.Count != 0)
		{
			for (int i = 0; i < _partsID.Count; i++)
			{
				int RandomPartsID = _partsID[i];
				int PartsID = CSVLoader<RandomPartsTable>.instance.GetData () [RandomPartsID].ItemID;
				//무기를 가져오는데요. 
				int WeaponID = CSVLoader<PartsTable>.instance.GetData () [PartsID].weaponID;
				//무기 하나당 1:1 캐릭터 이므로 무기로만 판단 해도 무방

				//무기로 사용하는 캐릭터를 구합니다.			
				int WeaponUseCharID = CSVLoader<WeaponTable>.instance.GetData () [WeaponID].useChar;
				
				int PartsType = CSVLoader<PartsTable> .instance.GetData () [PartsID].type;
				
				GameObject itemSlot = (slotIndex++ == 0) ? _ResultItemInfo_1 : _ResultItemInfo_2;
				// Part sprites use the part's type as the suffix in place of the weapon's fixed
				// "_4".
				itemSlot.GetComponent<UISprite> ().spriteName = WeaponUseCharID.ToString () + "_" + PartsType.ToString ();
				itemSlot.GetComponent<UISprite> ().MakePixelPerfect ();
				itemSlot.SetActive (true);
				itemSlot.transform.FindChild ("Name").gameObject.GetComponent<UILabel> ().text = CSVLoader<GameTextTable>.instance.GetData () [CSVLoader<PartsTable>.instance.GetData () [PartsID].nameID].desc;
			}
		}
		
		if (_talismanID.Count != 0)
		{			
			for (int i = 0; i < _talismanID.Count; i++)
			{
				int TalisManID = _talismanID[i];
				int ImageNum = CSVLoader<TalismanTable>.instance.GetData () [TalisManID]._id;
				
				GameObject itemSlot = (slotIndex++ == 0) ? _ResultItemInfo_1 : _ResultItemInfo_2;
				// Talisman sprites are named from the talisman table's _id.
				itemSlot.GetComponent<UISprite> ().spriteName = "pendant_" + ImageNum.ToString ();
				itemSlot.GetComponent<UISprite> ().MakePixelPerfect ();
				itemSlot.SetActive (true);
				itemSlot.transform.FindChild ("Name").gameObject.GetComponent<UILabel> ().text = CSVLoader<GameTextTable>.instance.GetData () [CSVLoader<TalismanTable>.instance.GetData () [TalisManID]._name].desc;
			}
		}
	}
	
	/// <summary>
	/// This hides both item slots, replaces every list and zeroes every amount. OnEnable calls it
	/// before filling the screen, and BtnOK calls it before hiding.
	/// </summary>
	private void Init ()
	{
		_ResultItemInfo_1.SetActive (false);
		_ResultItemInfo_2.SetActive (false);

		_charID = new List<int>();
		_weaponID = new List<int>();
		_partsID = new List<int>();
		_talismanID = new List<int>();
		_bulletID = new List<int>();
		_boxID = new List<int>();

		_money = 0;
		_cannedfood = 0;
		_exp = 0;
		_score = 0;
		_bonusexp = 0;
	}

	/// <summary>
	/// This only stores the identifiers and changes nothing on screen; the display happens when the
	/// object is next enabled.
	/// </summary>
	public void Init (int uid, long ctime, int dtime, int squadid, int resultid)
	{
		_UID = uid;
		_CTime = ctime;

		_DTime = dtime;

		_SquadID = squadid;
		_ResultID = resultid;
	}

	/// <summary>
	/// In order, this logs the analytics event, asks the server to delete the dispatch mission for
	/// _UID, refreshes the dispatch menu and map zone, then clears state and hides this screen.
	/// </summary>
	public void BtnOK ()
	{
		MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("Gameplay", "Single play", "Auto", 1);
		Debug.Log ("googleAnalytics - Gameplay_Single play_Auto");
		
		MonoSingleton<NordeRenProtocol>.instance.SendDelDispatchMission (_UID);
		MonoSingleton<UI_COMMON>.instance.ResetDispatchMenu ();
		MonoSingleton<UI_MAPZONE_TEST>.instance.ResetMapzone ();

		Init ();
		this.gameObject.SetActive (false);
	}
	
	//캐릭터 스프라이트 이미지네임을 string으로 리턴 
	private string GetCharSpriteName (int charID)
	{
		// For IDs 101 to 112 this returns "team_s_" followed by the ID; any other ID returns an
		// empty string.
		string SpriteName = string.Empty;
		
		switch (charID) {
		case 101:
			SpriteName = "team_s_101";
			break;
		case 102:
			SpriteName = "team_s_102";
			break;
		case 103:
			SpriteName = "team_s_103";
			break;
		case 104:
			SpriteName = "team_s_104";
			break;
		
		case 105:
			SpriteName = "team_s_105";
			break;
		case 106:
			SpriteName = "team_s_106";
			break;
		
		case 107:
			SpriteName = "team_s_107";
			break;
		case 108:
			SpriteName = "team_s_108";
			break;
		
		case 109:
			SpriteName = "team_s_109";
			break;
		case 110:
			SpriteName = "team_s_110";
			break;
		
		case 111:
			SpriteName = "team_s_111";
			break;
		case 112:
			SpriteName = "team_s_112";
			break;		
		}		
		return SpriteName;
	}
}
