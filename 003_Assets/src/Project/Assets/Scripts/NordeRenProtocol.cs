/*
 * Turns shop box openings into server requests: a weapon, part or talisman is rolled (or taken
 * from the Zombie singleton's preselected ID), put in an ObjectDataPacket queued on _norderenMgr,
 * then one box is consumed and item info refreshed. Weapon and part results also open a UI_SHOP
 * popup built from the same ObjectInfo. Mission tile data is written and fetched, with the fetched
 * VALUE stored as Zombie.ChargedTime. PVP results become a name-to-rank dictionary drained from
 * Zombie._PVPRank, and SendProtocalMSG broadcasts a named message to every GameObject holding an
 * active MonoBehaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalvalio.Run;
using Jalvalio.Data;
using Jalvalio.Base;
using Jalvalio.Packet;


public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol>
{
	#region Send Protocal Data
    /** 다른 클래스에서 Packet을 보낼 수 있는 기능
    */
	public static void SendProtocalMSG(string methodString, params object[] parameters)
	{
        //보낼 대상 선택
        System.Collections.Generic.HashSet<GameObject> hashSet = new System.Collections.Generic.HashSet<GameObject>();
        // One GameObject can carry several MonoBehaviours, so collecting their GameObjects into
        // the HashSet means each object gets SendMessage once rather than once per component.
        Component[] array = (Component[])UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour));
        for (int i = 0; i < array.Length; i++)
        {
            hashSet.Add(array[i].gameObject);
        }
        foreach (GameObject current in hashSet)
        {
            // A call that passes null as the only argument arrives here with parameters null and
            // is sent with no argument.
            if (parameters != null)
            {
                if (parameters.Length == 0)
                {
                    current.SendMessage(methodString, SendMessageOptions.DontRequireReceiver);
                }
                else if (parameters.Length == 1)
                {
                    // A single parameter is passed as the argument itself, so the receiver takes
                    // that value's type.
                    current.SendMessage(methodString, parameters[0], SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    // Two or more parameters go as one object[] argument; receivers must accept
                    // object[] and unpack it by position.
                    current.SendMessage(methodString, parameters, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                current.SendMessage(methodString, SendMessageOptions.DontRequireReceiver);
            }
        }
	}
	#endregion

    /** 새로운 총 뽑기
	*/
    private int randomWeapon_New()
    {
		int weaponRandom = 204;
		int[] weaponRandom_New = {
			204, 207, 208, 209, 210, 211, 212, 213, 214,
		};

		// Random.Range with int bounds excludes the maximum, so the index is 0 to 8 and each of
		// the 9 IDs is equally likely; the starting value above is always replaced.
		weaponRandom = weaponRandom_New[Random.Range(0, weaponRandom_New.Length)];

		return weaponRandom;
    }
	
    /** 새로운 부품 뽑기
	*/
    private int randomParts_New()
    {
		int partsRandom = 501;
		int[] partsRandom_New = {
			501, 502, 503, 504, 505, 506, 507, 508, 509, 510,
			511, 512, 513, 514, 515, 516, 517, 518, 519, 520,
			525, 526, 527, 528,
			541, 542, 543, 544, 545, 546, 547, 548,
		};

		// Same uniform pick over 32 part IDs, index 0 to 31.
		partsRandom = partsRandom_New[Random.Range(0, partsRandom_New.Length)];

		return partsRandom;
    }
	
	#region OpenBox - Weapon
    ///액션 획득 - [UI_SHOP] 무기상자
    private void OnRecvOpenBoxWeapon()
    {
        // With no weapon boxes left (zero or negative), nothing is queued or consumed.
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.wbox1_Cnt <= 0){
            return;
        }

		{
			// randomboxResultItem is emptied before the new request is queued.
			randomboxResultItem.Clear();
			
			ObjectDataPacket packet = new ObjectDataPacket();
			packet.setmCallbackResult(onNordeRenCallbackResult);
			packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

			ObjectInfo info;
			// The bool result is not checked; both branches of ProviderandomWeapon return true.
			ProviderandomWeapon(out info);
			packet.addObjectNew(info);

			// The object creation, the box consumption and the info refresh below are queued as
			// separate requests.
			_norderenMgr.addRequest(packet);

			SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_WEAPONBOX1_CNT, 1);
			SendUserItemInfo();//아이템 정보 갱신 MonoSingleton<UserDataMgr>.instance.userGameInfo

			// The popup is built from the locally rolled info, not from a server reply.
			GetItemInfo(info, E_NORDEREN_OBJECT_TYPE.E_OBJECT_WEAPON);

			Debug.Log("OnRecvOpenBoxWeapon() - Get weapon item");
		}
    }
	
    /// 아이템 정보
	void GetItemInfo(ObjectInfo info, E_NORDEREN_OBJECT_TYPE e_norderen_object_type)
	{
        // A null info shows no popup; the stats are read back under the same keys
        // ProviderandomWeapon and ProviderandomParts wrote.
        if (info != null){
            int GRADE = info.getDataToInt("GRADE");
            int A = info.getDataToInt("A");
            int AM = info.getDataToInt("AM");
            int C = info.getDataToInt("C");
            int D = info.getDataToInt("D");

	MonoSingleton<UI_SHOP>.instance.GetComponent<UI_SHOP>().ShowItemInfoPopup(GRADE, A, AM, C, D, e_norderen_object_type);
        }
	}

    /// weapon 뽑기
    private bool ProviderandomWeapon(out ObjectInfo info)
    {
        // A weapon preselected on the Zombie singleton bypasses the roll; its _WeaponID is used
        // directly as the RandomWeaponTable key.
        if (MonoSingleton<Zombie>.instance._IsWeaponSelect)
        {
            info = new ObjectInfo(2, "WEAPON");

            int weaponID = MonoSingleton<Zombie>.instance._WeaponID;
            int ID = CSVLoader<RandomWeaponTable>.instance.GetData()[weaponID].itemID;
            // Stats are stored as integers scaled by 100; Rng is multiplied first and then
            // truncated, so 1.255 gives 125.5 and then 125.
            int A = CSVLoader<RandomWeaponTable>.instance.GetData()[weaponID].Atk *100;
            int AM = CSVLoader<RandomWeaponTable>.instance.GetData()[weaponID].Amm *100;
            int C = CSVLoader<RandomWeaponTable>.instance.GetData()[weaponID].Cri *100;
            int D = (int)(CSVLoader<RandomWeaponTable>.instance.GetData()[weaponID].Rng *100);


            info.setDataToInt("ID", ID);
            info.setDataToInt("CHARID", 0/*charUid*/);
            info.setDataToInt("A", A);
            info.setDataToInt("AM", AM);
            info.setDataToInt("C", C);
            info.setDataToInt("R", 0);
            info.setDataToInt("D", D);
            // This branch writes GRADE 0, whereas the random branch writes the chosen table key.
            info.setDataToInt("GRADE", 0);
            info.setDataToInt("RANK", 0);

            return true;
        }

		{
		info = new ObjectInfo(2, "WEAPON");
		
		int randomWeapon = randomWeapon_New();

		List<int> GRADE_List = new List<int>();
        // Every table key whose row has the rolled itemID is collected; each key is one variant of
        // that weapon.
        foreach (KeyValuePair<int, RandomWeaponTable.sData> p in CSVLoader<RandomWeaponTable>.instance.GetData())  //리소스 값만큼 반복하라.
        {
            if (p.Value.itemID == randomWeapon)
            {
                GRADE_List.Add(p.Key);
            }
        }

		// At least one row per listed ID is needed: with an empty list Range(0, 0) returns 0 and
		// indexing GRADE_List[0] throws.
		int rGRADE_List = UnityEngine.Random.Range(0, GRADE_List.Count);

		int A = CSVLoader<RandomWeaponTable>.instance.GetData()[GRADE_List[rGRADE_List]].Atk * 100;
		int AM = CSVLoader<RandomWeaponTable>.instance.GetData()[GRADE_List[rGRADE_List]].Amm * 100;
		int C = CSVLoader<RandomWeaponTable>.instance.GetData()[GRADE_List[rGRADE_List]].Cri * 100;
		int D = (int)(CSVLoader<RandomWeaponTable>.instance.GetData()[GRADE_List[rGRADE_List]].Rng * 100);

		info.setDataToInt("ID", randomWeapon);
		info.setDataToInt("CHARID", 0/*charUid*/);
		info.setDataToInt("A", A);
		info.setDataToInt("AM", AM);
		info.setDataToInt("C", C);
		info.setDataToInt("R", 0);
		info.setDataToInt("D", D);
		// GRADE holds the chosen table key: if keys 12 and 13 both have itemID 207 and the roll is
		// 1, the stats and GRADE come from key 13.
		info.setDataToInt("GRADE", GRADE_List[rGRADE_List]);
		info.setDataToInt("RANK", 0);
		
		return true;
		}
    }
	#endregion
	
	#region OpenBox - Parts
    ///액션 획득 - [UI_SHOP] 부품상자
    private void OnRecvOpenBoxParts()
    {
        // With no parts boxes left, nothing is queued or consumed.
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pbox1_Cnt <= 0){
            return;
        }

		{
			randomboxResultItem.Clear();
			
			ObjectDataPacket packet = new ObjectDataPacket();
			packet.setmCallbackResult(onNordeRenCallbackResult);
			packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

			ObjectInfo info;
			ProviderandomParts(out info);
			packet.addObjectNew(info);

			_norderenMgr.addRequest(packet);

			SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_PARTSBOX1_CNT, 1);
			SendUserItemInfo();//아이템 정보 갱신 MonoSingleton<UserDataMgr>.instance.userGameInfo

			GetItemInfo(info, E_NORDEREN_OBJECT_TYPE.E_OBJECT_PARTS);
			
			Debug.Log("OnRecvOpenBoxParts() - Get parts item");
		}
    }
	
    /// parts 뽑기
    private bool ProviderandomParts(out ObjectInfo info)
    {
        // A preselected part uses _PartsID as the RandomPartsTable key and, unlike the weapon
        // path, also writes that key as GRADE.
        if (MonoSingleton<Zombie>.instance._IsPartsSelect)
        {
            info = new ObjectInfo(4, "PARTS");

            int partsID = MonoSingleton<Zombie>.instance._PartsID;
            int ID = CSVLoader<RandomPartsTable>.instance.GetData()[partsID].ItemID;
            // Value is scaled by 100 and truncated, so 0.157 becomes 15.7 and then 15.
            int VALUE = (int)(CSVLoader<RandomPartsTable>.instance.GetData()[partsID].Value * 100.0f);
        
            info.setDataToInt("ID", ID);
            // Both branches create the part with WEAPONUID -1.
            info.setDataToInt("WEAPONUID", -1/*weaponUid*/);
            info.setDataToInt("GRADE", partsID /*grade*/);
            info.setDataToInt("RANK", 0/*rank*/);
            info.setDataToInt("VALUE", VALUE);
            return true;
        } 

		{
		info = new ObjectInfo(4, "PARTS");
		
		int randomParts = randomParts_New();

		List<int> GRADE_List = new List<int>();
        foreach (KeyValuePair<int, RandomPartsTable.sData> p in CSVLoader<RandomPartsTable>.instance.GetData())  //리소스 값만큼 반복하라.
        {
            if (p.Value.ItemID == randomParts)
            {
                GRADE_List.Add(p.Key);
            }
        }

		int rGRADE_List = UnityEngine.Random.Range(0, GRADE_List.Count);

		// As with weapons, an ID with no table rows leaves GRADE_List empty and this index throws.
		int VALUE = (int)(CSVLoader<RandomPartsTable>.instance.GetData()[GRADE_List[rGRADE_List]].Value * 100.0f);

		info.setDataToInt("ID", randomParts);
		info.setDataToInt("WEAPONUID", -1/*weaponUid*/);
		info.setDataToInt("GRADE", GRADE_List[rGRADE_List]);
		info.setDataToInt("RANK", 0);
		info.setDataToInt("VALUE", VALUE);
		
		return true;
		}
    }
	#endregion
	
	#region OpenBox - Talisman
	///액션 획득 - [UI_SHOP] 부적상자
	private void OnRecvOpenBoxTalisman()
    {
        // With no talisman boxes left, nothing is queued or consumed.
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox1_Cnt <= 0){
            return;
        }

		{
			randomboxResultItem.Clear();
			
			ObjectDataPacket packet = new ObjectDataPacket();
			packet.setmCallbackResult(onNordeRenCallbackResult);
			packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

			ObjectInfo info;
			// Unlike the weapon and part boxes, no item popup is shown for a talisman.
			ProviderandomTaliman(out info);
			packet.addObjectNew(info);

			_norderenMgr.addRequest(packet);

			SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_TALISMANBOX1_CNT, 1);
			SendUserItemInfo();//아이템 정보 갱신 MonoSingleton<UserDataMgr>.instance.userGameInfo

			Debug.Log("OnRecvOpenBoxWeapon() - Get Talisman item");
		}
    }

    /// Taliman 뽑기
    private bool ProviderandomTaliman(out ObjectInfo info)
    {
        // A preselected talisman takes _TalismanID as its ID; GRADE and RANK are 1 in both
        // branches.
        if (MonoSingleton<Zombie>.instance._IsTalismanSelect)
        {
            info = new ObjectInfo(5, "TALISMAN");

            int Id = MonoSingleton<Zombie>.instance._TalismanID;

            info.setDataToInt("ID", Id);
            info.setDataToInt("USEUID", 0);
            info.setDataToInt("GRADE", 1);
            info.setDataToInt("RANK", 1);
            return true;
        }

        info = new ObjectInfo(5, "TALISMAN");
		// Integer Range excludes 43, so IDs run from 1 to 42 inclusive.
		int randTaliman = UnityEngine.Random.Range(1, 43);

        info.setDataToInt("ID", randTaliman);
        info.setDataToInt("USEUID", 0);
        info.setDataToInt("GRADE", 1);
        info.setDataToInt("RANK", 1);
		
		return true;
    }
	#endregion
	
	#region NordeRenMissionTile
    /// 미션타일 수정
    public void SendUserMissionTileInfo(int areanum, int mapid, int typeid, int level)
    {
        ObjectDataPacket packet = new ObjectDataPacket();
        packet.setmCallbackResult(onNordeRenCallbackResult);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

        // Object type 8 marks mission data; GetNordeRenMissionTile reads back results of the same
        // type.
        ObjectInfo info = new ObjectInfo(8, "MISSION");

        info.setDataToInt("AREANUM", areanum);
        info.setDataToInt("MAPID", mapid);
        info.setDataToInt("TYPEID", typeid);
        info.setDataToInt("LEVEL", level);

        packet.addObjectNew(info);
        _norderenMgr.addRequest(packet);
        packet.setTag("OnRecvMission");
    }

    // 미션타일 가져오기
    public void SendUserMissionTileInfo_Piece()
    {
        // Without an auth ID no request is made.
        if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
            return;

        ObjectInfoPacket packet = null;

        // packet was just set to null, so this block always runs.
        if (packet == null)
        {
            packet = new ObjectInfoPacket();
            packet.setmCallbackResult(GetNordeRenMissionTile);
            packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

            packet.setCategory(1);
            // The value 8 matches the object type that GetNordeRenMissionTile filters on.
            packet.setValue(8);

            _norderenMgr.addRequest(packet);
        }
    }
	
    /// 미션타일 정보 가져오기기
    public void GetNordeRenMissionTile(BasePacket packet)
    {
        // On any error code the result list is left unread; codes other than 10003 and 10015 are
        // only logged.
        if (packet.getError() != 0)
        {
            Jalvalio.Utils.Log.d("CALLBACK ERROR", Jalvalio.Utils.Util.parseString(packet.getError()));
            switch (packet.getError())
            {
			case 10003:
				// Doubled braces are literal braces in string.Format, so _mostMSG receives a JSON
				// object with the current userID.
				_mostMSG = string.Format("{{\"Command\":10020, \"UserID\":\"{0}\"}}", MonoSingleton<UserDataMgr>.instance.userInfo.userID); //서버 문제로 인한 메인으로
				break;
			case 10015:	//ERROR CODE: 10015 권한이 없는 사용자입니다.
		        NoticePopup.instance.NoticeBtn = "ERROR"; //튕겼을 경우 에러 표시되도록 추가
				break;
            }
            return;
        }

        ObjectInfoPacket getInfoPacket = packet as ObjectInfoPacket;
        if (getInfoPacket != null)
        {
            for (int index = 0; index < getInfoPacket.getItemCount(); index++)
            {
                ObjectInfo info = getInfoPacket.getResult(index);
                if (info.getmObjectType() == 8)
                {
                    // Each type-8 result overwrites ChargedTime, so with several results the last
                    // one wins.
                    MonoSingleton<Zombie>.instance.ChargedTime = info.getDataToLong("VALUE");
                }
            }
        }
    }
	#endregion

	#region  SetMultiRanking
    void SetMultiRankList()
    {
        // A null _PVP_UserRanking is not created here, so it must already exist before this runs.
        if (_PVP_UserRanking != null)
        {
            _PVP_UserRanking.Clear();
            _PVP_UserRanking = new System.Collections.Generic.Dictionary<string, int>();
        }

        // Ranks count down from the room's user count.
        int Mycontestantnum = MonoSingleton<Zombie>.instance._RoomUserNumber;

        if (MonoSingleton<Zombie>.instance._PVPRank.Count != 0)
        {
            int coun = MonoSingleton<Zombie>.instance._PVPRank.Count;
            // Each pass takes element 0 and removes it, draining _PVPRank in order: with 4 users
            // and [a, b, c], a gets 4, b 3, c 2; a repeated name throws on Add.
            for (int i = 0; i < coun; i++)
            {
                string name = MonoSingleton<Zombie>.instance._PVPRank[0];
                MonoSingleton<Zombie>.instance._PVPRank.Remove(name);
                _PVP_UserRanking.Add(name, Mycontestantnum--);
            }
        }
        // If the player's own nickname was not in the list it gets the next number, 1 in that
        // example.
        if (!_PVP_UserRanking.ContainsKey(MonoSingleton<UserDataMgr>.instance.userInfo.userNickname))
        {
            _PVP_UserRanking.Add(MonoSingleton<UserDataMgr>.instance.userInfo.userNickname, Mycontestantnum--);
        }
    }

    public int GetUserRanking(string Name)//user name
    {
        int ranking = 0;
        // A name in the dictionary returns its stored rank.
        if (_PVP_UserRanking.ContainsKey(Name))
        {
            ranking = _PVP_UserRanking[Name];
        }
        else if (MonoSingleton<Zombie>.instance._RoomUserNumber == 2) // 1:1에서 Name 과 자신이름의 불일치로 반대 등수가 되므로 예외처리
        {
            // When a 2-user room lacks the name, the stored values are swapped: an entry with 1
            // gives 2 and one with 2 gives 1, the last matching entry deciding; with neither, the
            // result stays 0.
            foreach (System.Collections.Generic.KeyValuePair<string, int> user in _PVP_UserRanking)
            {
                if (user.Value == 1)
                    ranking = 2;
                if (user.Value == 2)
                    ranking = 1;
            }
        }
        else  //봇넘의 등수
        {
            // Any other unknown name in rooms not of size 2 returns -1.
            ranking = -1;
        }
        return ranking;
    }
	#endregion		
}
