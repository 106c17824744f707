/*
 * Takes one JSON response from the server, reads its REQCODE and ERROR_CODE header, and dispatches
 * on the request code to a handler that writes the payload into the UserDataMgr singleton's
 * userInfo and userGameInfo. After changing that state, each handler calls SendProtocalMSG with
 * one or more event names so that listeners can refresh. Several values are derived from the
 * loaded CharTable, ExpTable, SkillTable and PartsTable data, so those tables must be available
 * before responses arrive. Some handlers assume earlier responses have already been processed:
 * stat, experience and skill updates look up players added by the 10006 handler, and item links
 * look up items already stored. The method returns true and clears _lastError only on a handled
 * success; otherwise it returns false.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

/**
* VGPlus 서버와의 프로토콜과 관련된 일들을 처리한다.
* @since 2014/07/08
*/
public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol>  {

	/**Process Protocol
	 * @param str - JSON Object
	 * 실제 프로토콜 처리
	*/ 
	public bool protocol(string str)
	{
		// Parsing happens before any check, so text that is not valid JSON makes LitJson throw
		// here instead of returning false.
		JsonData data = JsonMapper.ToObject( str );
		
		// Error Check
		if( !data.Contains( "REQCODE" ) ) {
			return false;
		}
		
		if( !data.Contains( "ERROR_CODE" ) ) {
			return false;
		}
		
		// These explicit JsonData-to-int casts need integer JSON values. The same holds for every
		// (int)data[...] read below, and those payload keys are read without a Contains check, so
		// the response must carry them.
		int reqCode		= (int)data["REQCODE"];
		int nErrorCode	= (int)data["ERROR_CODE"];
		
		switch( reqCode )
		{
		case 10001:
		{
			// Every handled case starts with this guard. A nonzero server code is stored in
			// _lastError and false is returned before any user state changes, so a failed request
			// leaves the local data as it was.
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// The comparison is against a JsonData that wraps true. The flag is set only when
			// FIRST_LOGIN is the boolean true; false or a value of any other type counts as not
			// first login.
			if(data["FIRST_LOGIN"].Equals((JsonData)true))
			{
				_bIsFirstLogin = true;
			}
			else
			{
				_bIsFirstLogin = false;
			}
			
			// ID and AUTH are stored through ToString, so a numeric ID is kept as its text form.
			MonoSingleton<UserDataMgr>.instance.userInfo.userID = data["ID"].ToString();
			MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID = data["AUTH"].ToString();
			
			SendProtocalMSG("OnRecvLogin");
			Debug.Log("Succes Log in");
			IsLogin = true;
		}
		break;
		// This response is handled like 10001 except that FIRST_LOGIN is not read, so
		// _bIsFirstLogin keeps whatever value it already had.
		case 10020:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}

			MonoSingleton<UserDataMgr>.instance.userInfo.userID = data["ID"].ToString();
			MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID = data["AUTH"].ToString();

			SendProtocalMSG("OnRecvLogin");
			Debug.Log("Succes Log in");
			IsLogin = true;
		}
		break;
		case 10002:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			MonoSingleton<UserDataMgr>.instance.userInfo.userNickname	= data["NICKNAME"].ToString();
			// An empty nickname from the server is replaced by the device name, so the stored
			// nickname is not left blank.
			if (MonoSingleton<UserDataMgr>.instance.userInfo.userNickname == string.Empty)
				MonoSingleton<UserDataMgr>.instance.userInfo.userNickname = SystemInfo.deviceName;
			
			SendProtocalMSG("OnRecvUserInfo");
			Debug.Log ("Succes User Info");
		}
		break;
		// Both request codes share one handler. It overwrites every currency, inventory capacity
		// and box counter in a single pass.
		case 10004:
		case 10023:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			MonoSingleton<UserDataMgr>.instance.userGameInfo.gold	= (int)data["GOLD"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks	= (int)data["DOLLAR"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood	= (int)data["CANFOOD"];

			// Capacity is derived as a base of 8 plus 3 per expansion level. For example,
			// WEAPON_INV 2 gives 8 + 3*2 = 14 slots. The same rule applies to all five
			// inventories.
			MonoSingleton<UserDataMgr>.instance.userGameInfo.weaponInvCnt = 8+3*(int)data["WEAPON_INV"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.partsInvCnt = 8+3*(int)data["PARTS_INV"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.talismanInvCnt = 8+3*(int)data["MEDAL_INV"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.bulletInvCnt = 8+3*(int)data["BULLET_INV"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.boxInvCnt = 8+3*(int)data["BOX_INV"];
			
			MonoSingleton<UserDataMgr>.instance.userGameInfo.wbox1_Cnt = (int)data["WBOX1"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.wbox2_Cnt = (int)data["WBOX2"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.wbox3_Cnt = (int)data["WBOX3"];

			MonoSingleton<UserDataMgr>.instance.userGameInfo.pbox1_Cnt = (int)data["PBOX1"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.pbox2_Cnt = (int)data["PBOX2"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.pbox3_Cnt = (int)data["PBOX3"];
			
			MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox1_Cnt = (int)data["TBOX1"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox2_Cnt = (int)data["TBOX2"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox3_Cnt = (int)data["TBOX3"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox4_Cnt = (int)data["TBOX4"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox5_Cnt = (int)data["TBOX5"];

			MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxFire_Cnt = (int)data["A_FIRE"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxIce_Cnt = (int)data["A_ICE"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxThunder_Cnt = (int)data["A_THUNDER"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxPoison_Cnt = (int)data["A_POISON"];
			
			// One response touches bullets, weapons, talismans, boxes and money, so every listener
			// group is notified.
			SendProtocalMSG("OnRecvBulletInfo");
			SendProtocalMSG("OnRecvWeaponInfo");
			SendProtocalMSG("OnRecvTalismanInfo");
			SendProtocalMSG("OnRecvSupplyBoxInfo");
			SendProtocalMSG("OnRecvUserMoney");
			Debug.Log ("Succes User Money");
		}
		break;
		case 10006:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// Each CHAR entry becomes a new sPlayerInfo created through
			// ScriptableObject.CreateInstance and is handed to AddPlayer once its fields are
			// filled.
			for(int i=0 ; i<data["CHAR"].Count ; i++)
			{
				sPlayerInfo tempPlayerInfo = ScriptableObject.CreateInstance<sPlayerInfo>();
				
				tempPlayerInfo._uid				= (int)data["CHAR"][i]["UID"];
				tempPlayerInfo._charID			= (int)data["CHAR"][i]["CHARID"];
				// The job code and the base stats below come from the CharTable row keyed by the
				// character's charID, so a row must exist for every charID the server sends.
				tempPlayerInfo._jobCode			= CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].job_Id;

				// The weapon and skill fields start at 0 and the passive at -1 as placeholders.
				// _skillID is filled by the skill lookup below, _passiveID by the PASSIVE scan,
				// and _weapon1ID by the 10012 handler.
				tempPlayerInfo._weapon1ID		= 0;
				tempPlayerInfo._weapon2ID		= 0;
				tempPlayerInfo._skillID			= 0;
				tempPlayerInfo._passiveID		= -1;
				tempPlayerInfo._exp				= (int)data["CHAR"][i]["EXP"];
				tempPlayerInfo._statPoint		= (int)data["CHAR"][i]["STATPOINT"];
				tempPlayerInfo._skillLevel		= (int)data["CHAR"][i]["SKILLLEVEL"];
				tempPlayerInfo._hpPoint			= (int)data["CHAR"][i]["HEALTH"];
				tempPlayerInfo._attackPoint		= (int)data["CHAR"][i]["ATTACK"];
				tempPlayerInfo._defensePoint		= (int)data["CHAR"][i]["DEFENCE"];
				tempPlayerInfo._defensePoint		= (int)data["CHAR"][i]["DEFENCE"];
				tempPlayerInfo._criticalPoint	= (int)data["CHAR"][i]["CRITICAL"];
				tempPlayerInfo._speedPoint		= (int)data["CHAR"][i]["SPEED"];
				// Each effective stat is the table base plus points spent times the per-point
				// growth, truncated by the int cast. For example, health 100, healthUp 12.5 and 3
				// points give 137.5, stored as 137.
				tempPlayerInfo._hp			= (int)(CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].health + ((float)tempPlayerInfo._hpPoint*CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].healthUp));
				tempPlayerInfo._attack		= (int)(CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].damage + ((float)tempPlayerInfo._attackPoint*CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].damageUp));
				tempPlayerInfo._defence		= (int)(CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].defense + ((float)tempPlayerInfo._defensePoint*CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].defenseUp));
				tempPlayerInfo._critical		= (int)(CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].critical + ((float)tempPlayerInfo._criticalPoint*CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].criticalUp));
				tempPlayerInfo._speed		= (int)(CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].speed + ((float)tempPlayerInfo._speedPoint*CSVLoader<CharTable>.instance.GetData()[tempPlayerInfo._charID].speedUp));
				tempPlayerInfo._bulletUID	= (int)data["CHAR"][i]["ABOX"];

				// The level is the highest table level whose Exp threshold the character has
				// reached. For example, with thresholds 0, 100 and 250 for levels 1 to 3 and exp
				// 150, j=1 fails the next-threshold test (100 is not above 150) and j=2 passes
				// (250 > 150), so the level is 2. The search is capped at 40.
				for(int j=1 ; j<=40 ; j++)
				{
					if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= tempPlayerInfo._exp)
					{
						if(!CSVLoader<ExpTable>.instance.GetData().ContainsKey(j+1) || CSVLoader<ExpTable>.instance.GetData()[j+1].Exp > tempPlayerInfo._exp)
						{
							tempPlayerInfo._level	= j;
							// The server's STATPOINT is overwritten here: one point is granted per
							// level above 1, minus the points already spent. At level 2 with one
							// point spent, this leaves 0.
							tempPlayerInfo._statPoint = j-1;
							tempPlayerInfo._statPoint -= (tempPlayerInfo._attackPoint +
														  tempPlayerInfo._criticalPoint +
														  tempPlayerInfo._defensePoint +
														  tempPlayerInfo._hpPoint +
														  tempPlayerInfo._speedPoint);
							break;
						}
					}
				}
				
				// The skill ID is the first SkillTable key, in dictionary enumeration order, whose
				// charID and level both match. If the skill level is 0 or no entry matches,
				// _skillID stays 0.
				if( tempPlayerInfo._skillLevel > 0 )
				{
					foreach(KeyValuePair<int, SkillTable.sData> tempElement in CSVLoader<SkillTable>.instance.GetData())
					{
						if(tempElement.Value.charID == tempPlayerInfo._charID)
						{
							if(tempElement.Value.level == tempPlayerInfo._skillLevel)
							{
								tempPlayerInfo._skillID = tempElement.Key;
								break;
							}
							
						}
					}
				}
				
				MonoSingleton<UserDataMgr>.instance.userGameInfo.AddPlayer( tempPlayerInfo );
			}

			// PASSIVE is optional; without it, every player keeps _passiveID -1.
			if( data.Contains( "PASSIVE" ) )
			{

				for( int i = 0 ; i < data["PASSIVE"].Count ; i++)
				{
					sLederSkillData tempPlayerInfo;

					tempPlayerInfo = new sLederSkillData();
					tempPlayerInfo.skillID		= (int)data["PASSIVE"][i]["SKILLID"];
					tempPlayerInfo.skillLevel	= (int)data["PASSIVE"][i]["LEVEL"];
					tempPlayerInfo.use_char		= (int)data["PASSIVE"][i]["CHARID"];

					int passiveSkillId	= (int)data["PASSIVE"][i]["UID"];

					// Leader skills are keyed by the passive's own UID, and that UID is what a
					// player's _passiveID later holds.
					MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill.Add(passiveSkillId , tempPlayerInfo);
				}

				// For each character, the passive with the highest skillLevel wins. A player still
				// at -1 takes the first match because -1 is never a key. On equal levels the
				// earlier entry is kept, since only a strictly higher level replaces it.
				foreach( KeyValuePair<int , sLederSkillData> tempKeyValue in MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill)
				{
					foreach( sPlayerInfo tempPlayer in MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo)
					{
						if( tempPlayer._charID == tempKeyValue.Value.use_char )
						{
							if(MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill.ContainsKey(tempPlayer._passiveID))
							{
								if(MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill[tempPlayer._passiveID].skillLevel
								   < tempKeyValue.Value.skillLevel)
								{
									tempPlayer._passiveID = tempKeyValue.Key;
								}
							}
							else
							{
								tempPlayer._passiveID = tempKeyValue.Key;
							}
						}
					}
				}
			}
			
			SendProtocalMSG("OnRecvCharacterALL" );
			Debug.Log ("Succes Charater");
		}
		break;
		case 10008:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}

			// This handler updates the already loaded player whose _uid matches. With no match,
			// nothing changes but OnRecvCharInfo is still sent. Level and _statPoint are taken
			// from the server as sent, not recomputed.
			int updateCharUID = (int)data["UID"];

			foreach( sPlayerInfo tempPlayer in MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo)
			{
				if( tempPlayer._uid == updateCharUID)
				{
					tempPlayer._statPoint		= (int)data["STATPOINT"];
					tempPlayer._skillLevel		= (int)data["SKILLLEVEL"];
					tempPlayer._hpPoint			= (int)data["HEALTH"];
					tempPlayer._attackPoint		= (int)data["ATTACK"];
					tempPlayer._defensePoint	= (int)data["DEFENCE"];
					tempPlayer._criticalPoint	= (int)data["CRITICAL"];
					tempPlayer._speedPoint		= (int)data["SPEED"];
					tempPlayer._bulletUID		= (int)data["ABOX"];

					// The same base-plus-growth formula as in 10006 is used, so the derived stats
					// follow the newly assigned points.
					tempPlayer._hp			= (int)(CSVLoader<CharTable>.instance.GetData()[tempPlayer._charID].health + ((float)tempPlayer._hpPoint*CSVLoader<CharTable>.instance.GetData()[tempPlayer._charID].healthUp));
					tempPlayer._attack		= (int)(CSVLoader<CharTable>.instance.GetData()[tempPlayer._charID].damage + ((float)tempPlayer._attackPoint*CSVLoader<CharTable>.instance.GetData()[tempPlayer._charID].damageUp));
					tempPlayer._defence		= (int)(CSVLoader<CharTable>.instance.GetData()[tempPlayer._charID].defense + ((float)tempPlayer._defensePoint*CSVLoader<CharTable>.instance.GetData()[tempPlayer._charID].defenseUp));
					tempPlayer._critical		= (int)(CSVLoader<CharTable>.instance.GetData()[tempPlayer._charID].critical + ((float)tempPlayer._criticalPoint*CSVLoader<CharTable>.instance.GetData()[tempPlayer._charID].criticalUp));
					tempPlayer._speed		= (int)(CSVLoader<CharTable>.instance.GetData()[tempPlayer._charID].speed + ((float)tempPlayer._speedPoint*CSVLoader<CharTable>.instance.GetData()[tempPlayer._charID].speedUp));

					break;
				}
			}
			
			SendProtocalMSG("OnRecvCharInfo" );
		}
		break;
		case 10011:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// The full item list arrives in three optional categories. Entries are inserted with
			// Add, unlike 10012, which assigns by key.
			if(data.Contains("WEAPON"))
			{
				for(int i=0 ; i<data["WEAPON"].Count ; i++)
				{
					WeaponItem tempItem = ScriptableObject.CreateInstance<WeaponItem>();
					
					tempItem.uID 			= (int)data["WEAPON"][i]["UID"];
					tempItem._weaponID		= (int)data["WEAPON"][i]["WEAPONID"];
					tempItem._useUID		= (int)data["WEAPON"][i]["USEID"];

					tempItem._ATT			= (int)data["WEAPON"][i]["ATT"];
					tempItem._AMMO			= (int)data["WEAPON"][i]["AMMO"];
					tempItem._CRI			= (int)data["WEAPON"][i]["CRI"];
					tempItem._ROF			= (int)data["WEAPON"][i]["ROF"];
					tempItem._RANGE			= (int)data["WEAPON"][i]["RANGE"];

					MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.Add(tempItem.uID, tempItem);
				}
			}
			
			if(data.Contains("PARTS"))
			{
				for(int i=0 ; i<data["PARTS"].Count ; i++)
				{
					PartsItem tempItem = ScriptableObject.CreateInstance<PartsItem>();
					
					tempItem.uID 			= (int)data["PARTS"][i]["UID"];
					tempItem._partsID		= (int)data["PARTS"][i]["PARTSID"];
					tempItem._useUID		= (int)data["PARTS"][i]["USEID"];
					
					tempItem._value			= (int)data["PARTS"][i]["VALUE"];
					
					MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.Add(tempItem.uID, tempItem);
				}
			}
			
			if(data.Contains("TALISMAN"))
			{
				for(int i=0 ; i<data["TALISMAN"].Count ; i++)
				{
					TalismanItem tempItem = ScriptableObject.CreateInstance<TalismanItem>();
					
					tempItem.uID 			= (int)data["TALISMAN"][i]["UID"];
					tempItem._talismanID	= (int)data["TALISMAN"][i]["ID"];
					tempItem._useUID		= (int)data["TALISMAN"][i]["USEID"];
					
					tempItem._hp			= (int)data["TALISMAN"][i]["HP"];
					tempItem._att			= (int)data["TALISMAN"][i]["ATT"];
					tempItem._def			= (int)data["TALISMAN"][i]["DEF"];
					tempItem._agi			= (int)data["TALISMAN"][i]["AGI"];
					tempItem._cri			= (int)data["TALISMAN"][i]["CRI"];
					tempItem._duration		= (int)data["TALISMAN"][i]["DUR"];
					tempItem._coolTime		= (int)data["TALISMAN"][i]["TIME"];
					tempItem._heal			= (int)data["TALISMAN"][i]["HEAL"];

					MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.Add(tempItem.uID, tempItem);
				}
			}
			
			// ResetItemInfo runs once, after every category has been inserted.
			MonoSingleton<UserDataMgr>.instance.userGameInfo.ResetItemInfo();
			SendProtocalMSG("OnRecvItemALL");
			Debug.Log ("Succes Item");
		}
		break;
		case 10015:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}

			// For a sale, the server returns the new dollar total, and the sold item's UID is
			// removed from itemInfo.
			int sellItemUid = (int)data["UID"];

			MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks = (int)data["DOLLAR"];
			MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.Remove(sellItemUid);
			MonoSingleton<UserDataMgr>.instance.userGameInfo.ResetItemInfo();
			SendProtocalMSG("OnRecvItemInfo");
			SendProtocalMSG("OnRecvWeaponInfo");
			SendProtocalMSG("OnRecvUserMoney");
		}
		break;
		case 10013:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// Each entry rewrites one item's _useUID owner link. UIDs not found in GetItems are
			// skipped, and item types other than weapon, parts and talisman are left unchanged.
			for(int i=0 ; i<data["ITEMS"].Count ; i++)
			{
				int linkItemUid			= (int)data["ITEMS"][i]["UID"];
				int linkCharUid			= (int)data["ITEMS"][i]["USEUID"];

				if(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems().ContainsKey(linkItemUid))
				{
					switch(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[linkItemUid].GetItemType())
					{
					case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
						(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[linkItemUid] as WeaponItem)._useUID = linkCharUid;
						break;
					case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
						(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[linkItemUid] as PartsItem)._useUID = linkCharUid;
						break;
					case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
						(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[linkItemUid] as TalismanItem)._useUID = linkCharUid;
						break;
					}
				}
			}
			
			MonoSingleton<UserDataMgr>.instance.userGameInfo.ResetItemInfo();
			SendProtocalMSG("OnRecvItemInfo");
		}
		break;
		case 10012:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// Both WEAPON and PARTS must be present here. Indexer assignment replaces any stored
			// item with the same UID instead of adding a second one.
			for(int i=0 ; i<data["WEAPON"].Count ; i++)
			{
				WeaponItem tempItem = ScriptableObject.CreateInstance<WeaponItem>();
				
				tempItem.uID 			= (int)data["WEAPON"][i]["UID"];
				tempItem._weaponID		= (int)data["WEAPON"][i]["WEAPONID"];
				tempItem._useUID		= (int)data["WEAPON"][i]["USEID"];
				
				tempItem._ATT			= (int)data["WEAPON"][i]["ATT"];
				tempItem._AMMO			= (int)data["WEAPON"][i]["AMMO"];
				tempItem._CRI			= (int)data["WEAPON"][i]["CRI"];
				tempItem._ROF			= (int)data["WEAPON"][i]["ROF"];
				tempItem._RANGE			= (int)data["WEAPON"][i]["RANGE"];
				
				MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[tempItem.uID] = tempItem;
				
				// A positive _useUID is matched against each player's _charID, not _uid, within
				// the first maxSlotCount entries of playerInfo. Null entries are skipped, and only
				// the first matching player gets the weapon as _weapon1ID.
				if(tempItem._useUID > 0)
				{
					for(int j=0 ; j<MonoSingleton<UserDataMgr>.instance.userGameInfo.maxSlotCount ; j++)
					{
						if(MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo[j] == null)
						{
							continue;
						}
						
						if(MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo[j]._charID == tempItem._useUID)
						{
							MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo[j]._weapon1ID = tempItem.uID;
							break;
						}
					}
				}
			}
			
			// Parts are processed after weapons so that a part pointing at a weapon sent in the
			// same response finds that weapon already stored.
			for(int i=0 ; i<data["PARTS"].Count ; i++)
			{
				PartsItem tempItem = ScriptableObject.CreateInstance<PartsItem>();
				
				tempItem.uID 			= (int)data["PARTS"][i]["UID"];
				tempItem._partsID		= (int)data["PARTS"][i]["PARTSID"];
				tempItem._useUID		= (int)data["PARTS"][i]["USEID"];
				
				tempItem._value			= (int)data["PARTS"][i]["VALUE"];
				
				MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[tempItem.uID] = tempItem;
				
				if(tempItem._useUID >0)
				{
					// For parts, _useUID is the UID of the item they are attached to. That UID
					// must be a key in itemInfo, and the part is wired in only when that item is a
					// weapon.
					if(MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[tempItem._useUID].GetItemType() ==
					   ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON)
					{
						// The PartsTable type of the part selects which of the weapon's four parts
						// slots receives the part's UID. Types outside 0 to 3 leave the weapon
						// unchanged.
						switch(CSVLoader<PartsTable>.instance.GetData()[tempItem._partsID].type)
						{
						case 0:
							(MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[tempItem._useUID] as WeaponItem)._parts0UID = tempItem.uID;
							break;
						case 1:
							(MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[tempItem._useUID] as WeaponItem)._parts1UID = tempItem.uID;
							break;
						case 2:
							(MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[tempItem._useUID] as WeaponItem)._parts2UID = tempItem.uID;
							break;
						case 3:
							(MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo[tempItem._useUID] as WeaponItem)._parts3UID = tempItem.uID;
							break;
						}
					}
				}
			}
			
			SendProtocalMSG("OnRecvItemInfo");
			Debug.Log ("Succes Item");
		}
		break;
		case 10016:
		case 10017:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// Each of the four slots follows the same rule. A positive character UID is turned
			// into a player index through GetPlayerIndex; 0 or a negative value stores -1, meaning
			// the slot is empty.
			int charUid = (int)data["SLOT0"];
			if(charUid > 0)
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(0, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charUid));
			}
			else
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(0, -1);
			}
			
			charUid = (int)data["SLOT1"];
			if(charUid > 0)
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charUid));
			}
			else
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(1, -1);
			}
			
			charUid = (int)data["SLOT2"];
			if(charUid > 0)
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(2, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charUid));
			}
			else
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(2, -1);
			}
			
			charUid = (int)data["SLOT3"];
			if(charUid > 0)
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(3, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charUid));
			}
			else
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.SetSlot(3, -1);
			}
			
			// Canned food is optional in this response and triggers the money refresh only when
			// present.
			if( data.Contains( "CANFOOD" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood	= (int)data["CANFOOD"];
				SendProtocalMSG("OnRecvUserMoney");
			}
			
			SendProtocalMSG( "OnRecvSlotInfo" );
		}
		break;
		case 10018:
		case 10019:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// Only the energy value is stored from this response.
			MonoSingleton<UserDataMgr>.instance.userGameInfo.energy = (int)data["ENERGY"];

			int timeTemp = (int)data["TIME"];
			
			SendProtocalMSG("OnRecvUserEnergy");
			Debug.Log ("Succes User Energy");
		}
		break;
		case 10021:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			int tempId = 0;
			// Each GAMEDATA entry overwrites playData at its ID. IDs not present in the response
			// keep their previous counts.
			for(int i=0 ; i<data["GAMEDATA"].Count ; i++)
			{
				tempId = (int)data["GAMEDATA"][i]["ID"];
				MonoSingleton<UserDataMgr>.instance.userGameInfo.playData[tempId]	= (int)data["GAMEDATA"][i]["CNT"];
			}
			
			
			SendProtocalMSG("OnRecvPlayData");
			Debug.Log ("Succes User Energy");
		}
		break;
		
		case 10024:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// Granted items are added one by one, and each is announced with OnRecvGetItem before
			// the category message. TakeItemUI.item ends up holding the last item processed, in
			// the order weapons, parts, talismans.
			if(data.Contains("WEAPON"))
			{
				for(int i=0 ; i<data["WEAPON"].Count ; i++)
				{
					WeaponItem tempItem = ScriptableObject.CreateInstance<WeaponItem>();
					
					tempItem.uID 			= (int)data["WEAPON"][i]["UID"];
					tempItem._weaponID		= (int)data["WEAPON"][i]["WEAPONID"];
					tempItem._useUID		= (int)data["WEAPON"][i]["USEID"];
					
					tempItem._ATT			= (int)data["WEAPON"][i]["ATT"];
					tempItem._AMMO			= (int)data["WEAPON"][i]["AMMO"];
					tempItem._CRI			= (int)data["WEAPON"][i]["CRI"];
					tempItem._ROF			= (int)data["WEAPON"][i]["ROF"];
					tempItem._RANGE			= (int)data["WEAPON"][i]["RANGE"];
					
					if(TakeItemUI.instance != null)
					{
						TakeItemUI.instance.item = tempItem;
					}
					
					MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.Add(tempItem.uID, tempItem);
					SendProtocalMSG("OnRecvGetItem" , tempItem);
				}
				
				SendProtocalMSG("OnRecvWeaponInfo");
			}
			
			if(data.Contains("PARTS"))
			{
				for(int i=0 ; i<data["PARTS"].Count ; i++)
				{
					PartsItem tempItem = ScriptableObject.CreateInstance<PartsItem>();
					
					tempItem.uID 			= (int)data["PARTS"][i]["UID"];
					tempItem._partsID		= (int)data["PARTS"][i]["PARTSID"];
					tempItem._useUID		= (int)data["PARTS"][i]["USEID"];
					
					tempItem._value			= (int)data["PARTS"][i]["VALUE"];
					
					if(TakeItemUI.instance != null)
					{
						TakeItemUI.instance.item = tempItem;
					}
					
					MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.Add(tempItem.uID, tempItem);
					SendProtocalMSG("OnRecvGetItem" , tempItem);
				}
				
				SendProtocalMSG("OnRecvWeaponInfo");
			}
			
			if(data.Contains("TALISMAN"))
			{
				for(int i=0 ; i<data["TALISMAN"].Count ; i++)
				{
					TalismanItem tempItem = ScriptableObject.CreateInstance<TalismanItem>();
					
					tempItem.uID 			= (int)data["TALISMAN"][i]["UID"];
					tempItem._talismanID	= (int)data["TALISMAN"][i]["ID"];
					tempItem._useUID		= (int)data["TALISMAN"][i]["USEID"];
					
					tempItem._hp			= (int)data["TALISMAN"][i]["HP"];
					tempItem._att			= (int)data["TALISMAN"][i]["ATT"];
					tempItem._def			= (int)data["TALISMAN"][i]["DEF"];
					tempItem._agi			= (int)data["TALISMAN"][i]["AGI"];
					tempItem._cri			= (int)data["TALISMAN"][i]["CRI"];
					tempItem._duration		= (int)data["TALISMAN"][i]["DUR"];
					tempItem._coolTime		= (int)data["TALISMAN"][i]["TIME"];
					tempItem._heal			= (int)data["TALISMAN"][i]["HEAL"];
					
					if(TakeItemUI.instance != null)
					{
						TakeItemUI.instance.item = tempItem;
					}
					
					MonoSingleton<UserDataMgr>.instance.userGameInfo.itemInfo.Add(tempItem.uID, tempItem);
					SendProtocalMSG("OnRecvGetItem" , tempItem);
				}
				
				SendProtocalMSG("OnRecvTalismanInfo");
			}
			
			// In this else-if chain, only the first box key present, in the order WBOX1 through
			// TBOX5, is applied. Any later box keys in the same response are ignored.
			if( data.Contains( "WBOX1" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.wbox1_Cnt	= (int)data["WBOX1"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
			else if( data.Contains( "WBOX2" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.wbox2_Cnt	= (int)data["WBOX2"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
			else if( data.Contains( "WBOX3" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.wbox3_Cnt	= (int)data["WBOX3"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
			else if( data.Contains( "PBOX1" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.pbox1_Cnt	= (int)data["PBOX1"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
			else if( data.Contains( "PBOX2" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.pbox2_Cnt	= (int)data["PBOX2"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
			else if( data.Contains( "PBOX3" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.pbox3_Cnt	= (int)data["PBOX3"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
			else if( data.Contains( "TBOX1" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox1_Cnt	= (int)data["TBOX1"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
			else if( data.Contains( "TBOX2" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox2_Cnt	= (int)data["TBOX2"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
			else if( data.Contains( "TBOX3" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox3_Cnt	= (int)data["TBOX3"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
			else if( data.Contains( "TBOX4" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox4_Cnt	= (int)data["TBOX4"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
			else if( data.Contains( "TBOX5" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.tbox5_Cnt	= (int)data["TBOX5"];
				SendProtocalMSG("OnRecvSupplyBoxInfo");
			}
		}
		break;
		
		// This request carries no payload to apply. Success returns true with no state change and
		// no message.
		case 10025:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
		}
		break;
		case 10026:
		{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// Every part of this reward response is optional and handled independently.
			if( data.Contains( "DOLLAR" ) )
			{
				MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks = (int)data["DOLLAR"];
				SendProtocalMSG("OnRecvUserMoney");
			}
			
			
			if( data.Contains( "CHAR" ) )
			{
				for(int i=0 ; i<data["CHAR"].Count ; i++)
				{
					// Each listed character gets its new experience, and its level is recomputed
					// with the same threshold search as in 10006. The spent points are kept, so
					// _statPoint becomes level minus 1 minus those points.
					int charUID		= (int)data["CHAR"][i]["UID"];
					int charExp		= (int)data["CHAR"][i]["EXP"];

					foreach(sPlayerInfo tempPlayerInfo in MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo)
					{
						if(tempPlayerInfo._uid == charUID)
						{
							tempPlayerInfo._exp = charExp;

							for(int j=1 ; j<=40 ; j++)
							{
								if(CSVLoader<ExpTable>.instance.GetData()[j].Exp <= tempPlayerInfo._exp)
								{
									if(!CSVLoader<ExpTable>.instance.GetData().ContainsKey(j+1) || CSVLoader<ExpTable>.instance.GetData()[j+1].Exp > tempPlayerInfo._exp)
									{
										tempPlayerInfo._level	= j;
										tempPlayerInfo._statPoint = j-1;
										tempPlayerInfo._statPoint -= (tempPlayerInfo._attackPoint +
																	  tempPlayerInfo._criticalPoint +
																	  tempPlayerInfo._defensePoint +
																	  tempPlayerInfo._hpPoint +
																	  tempPlayerInfo._speedPoint);
										break;
									}
								}
							}
							
							break;
						}
					}
				}

				// These refresh messages are sent only when CHAR was present.
				SendProtocalMSG("OnRecvCharacterALL" );
				SendProtocalMSG("OnRecvSlotInfo");
			}
			
			if( data.Contains( "GIFT" ) )
			{
				// GIFT is read as an E_GAMEITEM_TYPE, and only the four box types increment a
				// counter. Any other value changes nothing, but OnRecvBulletInfo is still sent.
				int itemType	= (int)data["GIFT"];
				
				switch((E_GAMEITEM_TYPE)itemType)
				{
				case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_FIRE_BOX:
					MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxFire_Cnt++;
					break;
				case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_ICE_BOX:
					MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxIce_Cnt++;
					break;
				case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_THUNDER_BOX:
					MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxThunder_Cnt++;
					break;
				case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_POISON_BOX:
					MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxPoison_Cnt++;
					break;
				}
				
				SendProtocalMSG("OnRecvBulletInfo");
			}
		}
		break;
		
		case 10029:{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// DOLLAR, UID and SKILLLEVEL are required here. The money refresh goes out before the
			// player lookup.
			MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks = (int)data["DOLLAR"];
			SendProtocalMSG("OnRecvUserMoney");

			int updateCharUID = (int)data["UID"];
			
			foreach( sPlayerInfo tempPlayer in MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo)
			{
				if( tempPlayer._uid == updateCharUID)
				{
					tempPlayer._skillLevel		= (int)data["SKILLLEVEL"];
					
					// The skill lookup is the same as in 10006. If the level is 0 or no table
					// entry matches, the player's previous _skillID is kept.
					if( tempPlayer._skillLevel > 0 )
					{
						foreach(KeyValuePair<int, SkillTable.sData> tempElement in CSVLoader<SkillTable>.instance.GetData())
						{
							if(tempElement.Value.charID == tempPlayer._charID)
							{
								if(tempElement.Value.level == tempPlayer._skillLevel)
								{
									tempPlayer._skillID = tempElement.Key;
									break;
								}
								
							}
						}
					}

					// The slot and character refreshes are sent only when a player with the
					// matching UID was found.
					SendProtocalMSG("OnRecvSlotInfo" );
					SendProtocalMSG("OnRecvCharInfo" );
					break;
				}
			}
						
		}break;

		case 10028:{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			
			// PASSIVE is required here. Each entry is added with Add under its UID.
			MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks = (int)data["DOLLAR"];
			SendProtocalMSG("OnRecvUserMoney");

			for( int i = 0 ; i < data["PASSIVE"].Count ; i++)
			{
				sLederSkillData tempPlayerInfo;
				
				tempPlayerInfo = new sLederSkillData();
				tempPlayerInfo.skillID		= (int)data["PASSIVE"][i]["SKILLID"];
				tempPlayerInfo.skillLevel	= (int)data["PASSIVE"][i]["LEVEL"];
				tempPlayerInfo.use_char		= (int)data["PASSIVE"][i]["CHARID"];
				
				int passiveSkillId	= (int)data["PASSIVE"][i]["UID"];
				
				MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill.Add(passiveSkillId , tempPlayerInfo);

				// The full leader-skill scan reruns after each Add, using the same highest-level
				// rule as in 10006. Previously stored passives are therefore compared against the
				// new one as well.
				foreach( KeyValuePair<int , sLederSkillData> tempKeyValue in MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill)
				{
					foreach( sPlayerInfo tempPlayer in MonoSingleton<UserDataMgr>.instance.userGameInfo.playerInfo)
					{
						if( tempPlayer._charID == tempKeyValue.Value.use_char )
						{
							if(MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill.ContainsKey(tempPlayer._passiveID))
							{
								if(MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill[tempPlayer._passiveID].skillLevel
								   < tempKeyValue.Value.skillLevel)
								{
									tempPlayer._passiveID = tempKeyValue.Key;
								}
							}
							else
							{
								tempPlayer._passiveID = tempKeyValue.Key;
							}
						}
					}
				}
			}

			SendProtocalMSG("OnRecvSlotInfo" );
			SendProtocalMSG("OnRecvCharInfo" );
		}break;

		case 10030:{
			if (nErrorCode != 0) {
				_lastError = nErrorCode;
				return false;
			}
			// Energy is stored, but the message sent is OnRecvUserMoney, not the OnRecvUserEnergy
			// used by 10018.
			MonoSingleton<UserDataMgr>.instance.userGameInfo.energy = (int)data["ENERGY"];
			SendProtocalMSG("OnRecvUserMoney");
		}break;

		// An unrecognized request code sets _lastError to -1 and returns false, whatever
		// ERROR_CODE the server sent.
		default:
		{
			_lastError = -1;
			return false;
		}
		} // switch
		
		// Every handled success reaches this point, so _lastError is reset to 0 and true is
		// returned.
		_lastError = 0;
		return true;
	}
}
