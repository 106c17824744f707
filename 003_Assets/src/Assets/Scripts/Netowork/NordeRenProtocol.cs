/*
 * Settles the end of a match for the local player. The play mode and the clear result decide which
 * rewards apply: gold, rolled item drops, squad experience and score. Each reward goes into the
 * caller's list for display, and the matching change is queued to the server. Up to three request
 * packets (objects, items and rank) are created only when first needed and submitted together at
 * the end. Money and experience boosters in use are reported as consumed and double their reward.
 * Nothing is sent when the player has no auth ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Jalvalio.Data;
using Jalvalio.Packet;
using Jalvalio.Base;
using Jalvalio.Run;
using LitJson;
using Jalvalio;


public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol>
{
	#region NordeRen 통신 핸들러

	#region Multi Play Results
	/// <summary>
	/// The id selects the RandomMissionRewardTable row used for gold, drop boxes and experience.
	/// The reward list is the display result, while server changes travel through the packets
	/// queued at the end of the method.
	/// </summary>
	public void SendMissionResult_New(int id, E_RANDOMMISSION_CLEAR eClear, out List<RandomMissionRewardTable.sReward> rewardList)
	{
		// The list is created before the auth check so the caller gets an empty list rather than
		// an unassigned one on the early return.
		rewardList = new List<RandomMissionRewardTable.sReward> ();
		
		// With no auth ID no packet could be authenticated, so the method returns before resetting
		// boosters or touching any game state.
		if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty) {
			return;
		}
		
		//데이터 초기화 !!
		Zombie.instance.ResetBoosterItem ();
		
		int nID = id;
		
		int nSlotId = 0;
		bool bMoney = false;
		bool bItem = false;
		bool bExp = false;
		bool bScore = false;
		bool bGiveReward = false;
		int nWaveLevel = 0;
		// The rank stays -1 unless a room player's name matches the local nickname below. -1
		// matches no rank case, so only the solo bonus and match gold apply.
		int nMultiResult = -1;
		//-1시에는 몹을 다 잡았다. 실패했다.
		
		switch (Zombie.instance.GetPlayMode()) {
		// The gold and score blocks below test for random mission or multiplay mode by name, so
		// these flags add nothing to the list or packets in survival mode.
		case E_PLAY_MODE.E_PLAY_SURVIVAL:
			bItem = false;
			bMoney = true;
			bGiveReward = true;
			nWaveLevel = ZombieWave.instance.waveLevel;
			break;
		case E_PLAY_MODE.E_PLAY_MULTIPLAY:
			bGiveReward = true;
			//result received only from a host
			//멀티의 경우 3틱  + 등수에 따른추가 돈이 있기때문에 여기서 정산을 해준다.
			//3틱
			bMoney = true;
			
			// The rank list is rebuilt first because GetUserRanking reads it. The local player is
			// found by comparing the Photon player name with the stored nickname.
			SetMultiRankList ();
			foreach (KeyValuePair<int, MultiRoomUserInfo> user in PhotonProtocol.instance.multiRoomUserInfo) {
				if (MonoSingleton<UserDataMgr>.instance.userInfo.userNickname == user.Value._player.name) {
					nMultiResult = GetUserRanking (user.Value._player.name);
				}
			}
			
			break;
		// Only a full clear enables rewards. Any other clear value leaves every flag false, so a
		// failed mission returns an empty list and queues no packets.
		case E_PLAY_MODE.E_PLAY_RANDOMMISSION:
			//result received only from a host
			if (eClear == E_RANDOMMISSION_CLEAR.E_CLEAR) {
				//결과를 써준다. 점수 골드 보상 경험치
				bItem = true;
				bMoney = true;
				bExp = true;
				bGiveReward = true;
			} else {
				bItem = false;
				bMoney = false;
				bExp = false;
				bGiveReward = false;
			}
			break;
		}
		
		// Each packet stays null until a reward needs it, and null means no request. Objects and
		// squad slots go into pkt, gold and score go into mpkt, and the rank total goes into rpkt.
		ObjectDataPacket pkt = null;
		ItemsDataPacket mpkt = null;
		RankDataPacket rpkt = null;
		
		if (bMoney) {
			// 미션 골드 보상
			if (Zombie.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_RANDOMMISSION) {
				int nMoneyReward = 0;
				
				// When the table has no row for the id, the base gold is 0.
				if (CSVLoader<RandomMissionRewardTable>.instance.GetData ().ContainsKey (nID)) {
					nMoneyReward += CSVLoader<RandomMissionRewardTable>.instance.GetData () [nID].Money;
				}
				
				// The booster is reported as consumed and its usage counter bumped before
				// doubling, for example 300 gold becomes 600. This happens even when the base gold
				// is 0.
				if (MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains (ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP)) {
					MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume (E_NORDEREN_ITEM_USERDATA.E_ITEM_MONEYBOOSTER, 1);
					MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData [24]++;    //돈증폭제를 사용한 횟수
					
					//100% 증가
					nMoneyReward += nMoneyReward;                    
					MonoSingleton<Zombie>.instance.IsItemMoney = true;
				}
				
				// A zero total adds no list entry and creates no item packet.
				if (nMoneyReward > 0) {
					RandomMissionRewardTable.sReward temp = new RandomMissionRewardTable.sReward ();
					temp.type = RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_MONEY;
					temp.value = nMoneyReward;
					rewardList.Add (temp);
					
					if (null == mpkt) {
						mpkt = new ItemsDataPacket ();
						mpkt.setmCallbackResult (onNordeRenCallbackResult);
						mpkt.setAuthId (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
					}
					
					// This uses the same addItem arguments as the battle gold below, so both modes
					// credit gold the same way.
					mpkt.addItem (1, 1, 2, 0, nMoneyReward);
				}
			} else if (Zombie.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_MULTIPLAY) {
				// 배틀 골드 보상
				int nBattlePoint = 0;
				
				//인원에 따른 1,2,3등의 보상을 별도로 산정
				if (MonoSingleton<Zombie>.instance._RoomUserNumber == 1) {
					//1인
					nBattlePoint += 100;
				} else if (MonoSingleton<Zombie>.instance._RoomUserNumber == 2) {
					// Rank bonuses by room size: one player gets 100 whatever the rank, two
					// players get 100/50, three get 150/100/50 and four get 200/150/100/50. Other
					// room sizes get no bonus.
					switch (nMultiResult) {
					case 1:
						nBattlePoint += 100;
						break;
					case 2:
						nBattlePoint += 50;
						break;
					}
					//2인
				} else if (MonoSingleton<Zombie>.instance._RoomUserNumber == 3) {
					//3인	
					switch (nMultiResult) {
					case 1:
						nBattlePoint += 150;
						break;
					case 2:
						nBattlePoint += 100;
						break;
					case 3:
						nBattlePoint += 50;
						break;
					}
				} else if (MonoSingleton<Zombie>.instance._RoomUserNumber == 4) {
					//4인
					switch (nMultiResult) {
					case 1:
						nBattlePoint += 200;
						break;
					case 2:
						nBattlePoint += 150;
						break;
					case 3:
						nBattlePoint += 100;
						break;
					case 4:
						nBattlePoint += 50;
						break;
					}
				}
				
				// Gold collected during the match is added to the rank bonus. In a three-player
				// room at rank 2 with lastMoney 40, the total is 100 + 40 = 140.
				nBattlePoint += MonoSingleton<Zombie>.instance.lastMoney;
				
				if (MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains (ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP)) {
					MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume (E_NORDEREN_ITEM_USERDATA.E_ITEM_MONEYBOOSTER, 1);
					MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData [24]++;    //돈증폭제를 사용한 횟수
					// The booster doubles the bonus and the match gold together, so 140 becomes
					// 280.
					nBattlePoint += nBattlePoint;
					MonoSingleton<Zombie>.instance.IsItemMoney = true;
				}
				
				if (nBattlePoint > 0) {
					RandomMissionRewardTable.sReward temp = new RandomMissionRewardTable.sReward ();
					temp.type = RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_MONEY;
					temp.value = nBattlePoint;
					rewardList.Add (temp);
					if (null == mpkt) {
						mpkt = new ItemsDataPacket ();
						mpkt.setmCallbackResult (onNordeRenCallbackResult);
						mpkt.setAuthId (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
					}
					mpkt.addItem (1, 1, 2, 0, nBattlePoint);
				}
			}
		}
		
		// Drops are rolled only on a cleared random mission whose id exists in the table. Each box
		// slot rolls independently.
		if (bItem && CSVLoader<RandomMissionRewardTable>.instance.GetData ().ContainsKey (nID)) {
			for (int i = 0; i < CSVLoader<RandomMissionRewardTable>.instance.GetData()[nID].ItemBoxID.Count; i++) {
				// Box slots holding -1 are skipped and add nothing to the reward list.
				if (CSVLoader<RandomMissionRewardTable>.instance.GetData ()[nID].ItemBoxID [i] != -1) {
					int Box = CSVLoader<RandomMissionRewardTable>.instance.GetData()[nID].ItemBoxID[i];
					
					// The integer Random.Range excludes its upper bound, so the roll is 0 to 9999.
					int DropRate = UnityEngine.Random.Range (0, 10000);
					// If no entry is chosen, this struct keeps its default fields and is still
					// added to the reward list below.
					RandomMissionRewardTable.sReward rewardItem = new RandomMissionRewardTable.sReward ();
					
					// With ascending thresholds, the first entry whose DropRate is at or above the
					// roll wins. For thresholds 1000/5000/10000, a roll of 500 picks entry 0, 3000
					// picks entry 1 through the j+1 branch at j=0, 5000 picks entry 1 by the
					// equality test, and 7000 picks entry 2.
					for (int j = 0; j < CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList.Count; j++) {
						if (DropRate == CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j].DropRate) {
							rewardItem.type = (RandomMissionRewardTable.E_TYPE_REWARD)CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j].ItemType;
							rewardItem.NO = CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j].ItemNO;
                            break;
						}
						
						if (DropRate < CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j].DropRate) {
							// 0에서 나온 값
							if (j == 0) {
								rewardItem.type = (RandomMissionRewardTable.E_TYPE_REWARD)CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j].ItemType;
								rewardItem.NO = CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j].ItemNO;
                                break;
							}
							// 0이 아닌 수에서 나온 값
							else {
								if (DropRate > CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j - 1].DropRate) {
									rewardItem.type = (RandomMissionRewardTable.E_TYPE_REWARD)CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j - 1].ItemType;
									rewardItem.NO = CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j - 1].ItemNO;
                                    break;
								}
							}
						} else if (DropRate > CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j].DropRate) {
							if (DropRate < CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j + 1].DropRate) {
								rewardItem.type = (RandomMissionRewardTable.E_TYPE_REWARD)CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j + 1].ItemType;
								rewardItem.NO = CSVLoader<MissionRandomBoxTable>.instance.GetData()[Box].ItemList[j + 1].ItemNO;
                                break;
							}
						}
					}
					
					// Only weapons, parts and talismans become new objects in pkt. Other drop
					// types appear only in the reward list.
					switch (rewardItem.type) {
					case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_WEAPON:
						if (null == pkt) {
							pkt = new ObjectDataPacket ();
							pkt.setmCallbackResult (onNordeRenCallbackResult);
							pkt.setAuthId (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
						}
						
						ObjectInfo Weapon;
						// RewardWeapon builds the object for the rolled number through its out
						// parameter, and addObjectNew queues it as a new object.
						RewardWeapon (rewardItem.NO, out Weapon);
						pkt.addObjectNew (Weapon);
						break;
					case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_PARTS:
						if (null == pkt) {
							pkt = new ObjectDataPacket ();
							pkt.setmCallbackResult (onNordeRenCallbackResult);
							pkt.setAuthId (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
						}
						
						ObjectInfo Parts;
						RewardParts (rewardItem.NO, out Parts);
						pkt.addObjectNew (Parts);
						break;
					case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_TALISMAN:
						if (null == pkt) {
							pkt = new ObjectDataPacket ();
							pkt.setmCallbackResult (onNordeRenCallbackResult);
							pkt.setAuthId (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
						}
						
						ObjectInfo Talisman;
						RewardTalisman (rewardItem.NO, out Talisman);
						pkt.addObjectNew (Talisman);
						break;
					}
					// The drop is listed whatever its type, including types that produced no
					// server object.
					rewardList.Add (rewardItem);			
				}
			}
		}
		
		if (bExp) {
			int nExp = 0;
			
			if (CSVLoader<RandomMissionRewardTable>.instance.GetData().ContainsKey(nID)) {
				nExp += CSVLoader<RandomMissionRewardTable>.instance.GetData()[nID].Exp;
			}
			
			// The experience booster is counted and reported before doubling, so 120 experience
			// becomes 240.
			if (MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP)) {
				MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[23]++;    //경험치증폭제를 사용한 회수
				MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_EXPBOOSTER, 1);
				
				nExp += nExp;
				MonoSingleton<Zombie>.instance.IsItemExp = true;
			}
			
			// An experience entry is listed even when the amount is 0.
			RandomMissionRewardTable.sReward cRewardEXP = new RandomMissionRewardTable.sReward();
			cRewardEXP.type = RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_EXP;
			cRewardEXP.value = nExp;
			rewardList.Add(cRewardEXP);
			
			// The object packet is created even when no drop was rolled, so any experience reward
			// always leads to the slot updates and the info refresh requests at the end.
			if (null == pkt)
			{
				pkt = new ObjectDataPacket();
				pkt.setmCallbackResult(onNordeRenCallbackResult);
				pkt.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
			}
			
			// Only squad slots still alive at the end gain experience, yet all four slots are
			// written below with their current values.
			if (Zombie.instance._IsSquadLive [0]) {
				MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._exp += nExp;
			}
			
			if (Zombie.instance._IsSquadLive [1]) {
				MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._exp += nExp;
			}
			
			if (Zombie.instance._IsSquadLive [2]) {
				MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._exp += nExp;
			}
			
			if (Zombie.instance._IsSquadLive [3]) {
				MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._exp += nExp;
			}
			
			// Each slot is sent as a full snapshot of its fields through addObjectSet, keyed by
			// the slot uid via setmIdx. Rolled drops are queued through addObjectNew instead.
			ObjectInfo tmpObj = new ObjectInfo (1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._itemID);
			tmpObj.setDataToInt ("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._charID);
			tmpObj.setDataToInt ("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._exp);
			tmpObj.setDataToInt ("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._statPoint);
			tmpObj.setDataToInt ("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._skillLevel);
			tmpObj.setDataToInt ("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._state);
			
			tmpObj.setDataToInt ("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._hpPoint);
			tmpObj.setDataToInt ("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._attackPoint);
			tmpObj.setDataToInt ("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._defensePoint);
			tmpObj.setDataToInt ("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._criticalPoint);
			tmpObj.setDataToInt ("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._speedPoint);
			
			tmpObj.setDataToInt ("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._bulletUID);
			tmpObj.setDataToInt ("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._passiveID);
			tmpObj.setmIdx (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (0)._uid);
			
			pkt.addObjectSet (tmpObj);
			
			// This repeats the slot-0 snapshot for slot 1. The field keys must match those used
			// for the other slots.
			tmpObj = new ObjectInfo (1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._itemID);
			tmpObj.setDataToInt ("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._charID);
			tmpObj.setDataToInt ("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._exp);
			tmpObj.setDataToInt ("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._statPoint);
			tmpObj.setDataToInt ("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._skillLevel);
			tmpObj.setDataToInt ("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._state);
			
			tmpObj.setDataToInt ("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._hpPoint);
			tmpObj.setDataToInt ("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._attackPoint);
			tmpObj.setDataToInt ("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._defensePoint);
			tmpObj.setDataToInt ("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._criticalPoint);
			tmpObj.setDataToInt ("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._speedPoint);
			
			tmpObj.setDataToInt ("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._bulletUID);
			tmpObj.setDataToInt ("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._passiveID);
			tmpObj.setmIdx (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (1)._uid);
			
			pkt.addObjectSet (tmpObj);
			
			tmpObj = new ObjectInfo (1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._itemID);
			tmpObj.setDataToInt ("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._charID);
			tmpObj.setDataToInt ("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._exp);
			tmpObj.setDataToInt ("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._statPoint);
			tmpObj.setDataToInt ("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._skillLevel);
			tmpObj.setDataToInt ("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._state);
			
			tmpObj.setDataToInt ("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._hpPoint);
			tmpObj.setDataToInt ("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._attackPoint);
			tmpObj.setDataToInt ("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._defensePoint);
			tmpObj.setDataToInt ("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._criticalPoint);
			tmpObj.setDataToInt ("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._speedPoint);
			
			tmpObj.setDataToInt ("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._bulletUID);
			tmpObj.setDataToInt ("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._passiveID);
			tmpObj.setmIdx (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (2)._uid);
			
			pkt.addObjectSet (tmpObj);
			
			// This is the last of the four fixed slots, so every slot's stored values are written
			// back whether or not it gained experience.
			tmpObj = new ObjectInfo (1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._itemID);
			tmpObj.setDataToInt ("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._charID);
			tmpObj.setDataToInt ("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._exp);
			tmpObj.setDataToInt ("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._statPoint);
			tmpObj.setDataToInt ("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._skillLevel);
			tmpObj.setDataToInt ("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._state);
			
			tmpObj.setDataToInt ("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._hpPoint);
			tmpObj.setDataToInt ("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._attackPoint);
			tmpObj.setDataToInt ("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._defensePoint);
			tmpObj.setDataToInt ("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._criticalPoint);
			tmpObj.setDataToInt ("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._speedPoint);
			
			tmpObj.setDataToInt ("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._bulletUID);
			tmpObj.setDataToInt ("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._passiveID);
			tmpObj.setmIdx (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot (3)._uid);
			
			pkt.addObjectSet (tmpObj);
		}
		
		// Score is handled only for random mission and multiplay. The survival flag set above
		// reaches neither branch.
		if (bGiveReward) {
			if (Zombie.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_RANDOMMISSION) {
				//스코어도 보낸다.
				RandomMissionRewardTable.sReward stReward = new RandomMissionRewardTable.sReward ();
				stReward.type = RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_SCORE;
				stReward.value = MonoSingleton<Zombie>.instance.lastScore;
				
				if (null == mpkt) {
					mpkt = new ItemsDataPacket ();
					mpkt.setmCallbackResult (onNordeRenCallbackResult);
					mpkt.setAuthId (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
				}
				
				// The score goes into the same items packet as mission gold, so a single request
				// carries both.
				mpkt.addItem (1, 1, 1101, 0, Mathf.Abs (stReward.value));
				// The local total is updated before the rank packet is built, so the rank carries
				// the new total. For example, 5000 plus a lastScore of 800 sends 5800.
				MonoSingleton<UserDataMgr>.instance.userGameInfo.pveScore += stReward.value;
				
				rpkt = new RankDataPacket ();
				rpkt.setmCallbackResult (onNordeRenCallbackResult);
				rpkt.setAuthId (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
				int nRankType = 1;
				rpkt.addRank (nRankType, MonoSingleton<UserDataMgr>.instance.userGameInfo.pveScore);
				
				// The wave is sent only when it beats the stored best. pveWave itself is not
				// changed here.
				if (MonoSingleton<ZombieWave>.instance.waveLevel > MonoSingleton<UserDataMgr>.instance.userGameInfo.pveWave) {
					MonoSingleton<NordeRenProtocol>.instance.SendUserData (1102, 0, MonoSingleton<ZombieWave>.instance.waveLevel);
				}
				
				rewardList.Add (stReward);
			} else if (Zombie.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_MULTIPLAY) {
				//멀테도 스코어 보낸다
				RandomMissionRewardTable.sReward stReward = new RandomMissionRewardTable.sReward ();
				// Multiplay score is listed for display only, and no packet carries it.
				stReward.type = RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_SCORE;
				stReward.value = MonoSingleton<Zombie>.instance.lastScore;
				rewardList.Add (stReward);
			}
		}
		// Earlier random box results are cleared before the object packet is queued. The user item
		// and character info requests follow it so they are queued after the object changes.
		if (null != pkt) {
			randomboxResultItem.Clear ();
			_norderenMgr.addRequest (pkt);
			SendUserItemInfo ();
			SendUserCharInfo ();
		}
		
		if (null != mpkt) {
			// The tag lets the shared onNordeRenCallbackResult tell the mission items response
			// apart from the other packets it handles.
			mpkt.setTag ("OnRecvMissionResult");
			_norderenMgr.addRequest (mpkt);
		}
		
		if (null != rpkt) {
			// The rank packet exists only for random missions and is queued after the object and
			// item packets.
			_norderenMgr.addRequest (rpkt);
		}
	}
	#endregion
	#endregion
}
