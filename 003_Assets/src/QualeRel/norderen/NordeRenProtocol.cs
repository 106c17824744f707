/*
 * Turns gameplay events into server requests: a finished automated mission, a directly set
 * character experience, a character state change and a dispatch record. The senders use the stored
 * auth ID, and all but the dispatch sender return early when it is empty. Each builds
 * ObjectDataPacket or ItemsDataPacket objects whose results go to onNordeRenCallbackResult, fills
 * them with ObjectInfo entries, and queues them on _norderenMgr. Character entries are copied
 * field by field from UserDataMgr after the local value has been changed, so the packet carries
 * the new value. The mission path also rolls random reward boxes against CSV tables and hands the
 * rewards back to the caller through an out list.
 */
using System;
using System.Collections.Generic;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Packet;
using Jalvalio.Run;
using UnityEngine;

public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol>
{
    /// <summary>
    /// Computes and sends the rewards for mission id. Money from RandomMissionRewardTable goes into
    /// an items packet, experience is added to the player found via squadid and sent as an updated
    /// character, and each reward box yields at most one new weapon, parts or talisman object. The
    /// same rewards are collected in rewardList for the caller, in the order money, experience,
    /// then one entry per rolled box.
    /// </summary>
    public void SendAutomateMissionResult(int id, int squadid, out List<RandomMissionRewardTable.sReward> rewardList)
        {
            // Assigned before the auth check so the caller always gets a list, empty when no user
            // is logged in.
            rewardList = new List<RandomMissionRewardTable.sReward>();
            // Without an auth ID no packet is built and no local data changes.
            if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
            {
                return;
            }
            // Runs once the auth check passes, before any reward is computed.
            MonoSingleton<Zombie>.instance.ResetBoosterItem();

            ObjectDataPacket odp = null;
            ItemsDataPacket idp = null;
            int exp = 0;
            int count = 0;
            int missionid = id;

            // An unknown mission id gives zero money, so no money reward and no items packet
            // follow.
            if (CSVLoader<RandomMissionRewardTable>.instance.GetData().ContainsKey(missionid))
            {
                count += CSVLoader<RandomMissionRewardTable>.instance.GetData()[missionid].Money;
            }

            // idp stays null unless there is money, which later decides whether the items packet
            // is queued at all.
            if (count>0)
            {
                RandomMissionRewardTable.sReward reward = new RandomMissionRewardTable.sReward();
                reward.type = RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_MONEY;
                reward.value = count;
                rewardList.Add(reward);

                if (idp == null)
                {
                    idp = new ItemsDataPacket();
                    idp.setmCallbackResult(onNordeRenCallbackResult);
                    idp.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                }
                idp.addItem(1, 1, 2, 0, count);
            }

            if (CSVLoader<RandomMissionRewardTable>.instance.GetData().ContainsKey(missionid))
            {
                exp += CSVLoader<RandomMissionRewardTable>.instance.GetData()[missionid].Exp;
            }

            // The experience entry is added even when exp is 0, for example when the mission id is
            // not in the table.
            RandomMissionRewardTable.sReward expReward = new RandomMissionRewardTable.sReward();
            expReward.type = RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_EXP;
            expReward.value = exp;
            rewardList.Add(expReward);

            // odp is null here, so the object packet is created on every call that gets past the
            // auth check.
            if (odp == null)
            {
                odp = new ObjectDataPacket();
                odp.setmCallbackResult(onNordeRenCallbackResult);
                odp.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
            }

            // The squadid argument is used as the lookup key for the player whose experience
            // rises.
            int playerIndex = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(squadid);

            // Adds to the stored value, so with _exp 120 and table Exp 30 the player ends at 150,
            // and that total is what "EXP" sends below.
            MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._exp += exp;

            // Every stored field of the player is copied into the entry, not only EXP, and setmIdx
            // ties the entry to the player's uid.
            ObjectInfo obj = new ObjectInfo(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._itemID);
            obj.setDataToInt("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._charID);
            obj.setDataToInt("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._exp);
            obj.setDataToInt("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._statPoint);
            obj.setDataToInt("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._skillLevel);
            obj.setDataToInt("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._state);
            obj.setDataToInt("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._hpPoint);
            obj.setDataToInt("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._attackPoint);
            obj.setDataToInt("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._defensePoint);
            obj.setDataToInt("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._criticalPoint);
            obj.setDataToInt("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._speedPoint);
            obj.setDataToInt("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._bulletUID);
            obj.setDataToInt("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._passiveID);
            obj.setmIdx((long)MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._uid);

            odp.addObjectSet(obj);

            if (CSVLoader<RandomMissionRewardTable>.instance.GetData().ContainsKey(missionid))
            {
                for (int i = 0; i < CSVLoader<RandomMissionRewardTable>.instance.GetData()[missionid].ItemBoxID.Count; i++)
                {
                    // A box ID of -1 marks an empty slot and produces no roll and no reward entry.
                    if (CSVLoader<RandomMissionRewardTable>.instance.GetData()[missionid].ItemBoxID[i] != -1)
                    {
                        ObjectInfo oi;
                        int boxnum = CSVLoader<RandomMissionRewardTable>.instance.GetData()[missionid].ItemBoxID[i];
                        // Unity's integer Range excludes the upper bound, so the roll is 0 to
                        // 9999.
                        int droprate = UnityEngine.Random.Range(0, 10000);
                        RandomMissionRewardTable.sReward reward = new RandomMissionRewardTable.sReward();
                        // Walks the box's ItemList comparing the roll with each DropRate threshold
                        // and stops at the first branch that picks an item. With thresholds 3000,
                        // 7000, 10000: a roll of 2000 is below the first and takes item 0; 5000 is
                        // above 3000 and below 7000, so the j+1 branch takes item 1; 7000 misses
                        // at j=0 and equals the threshold at j=1, taking item 1.
                        for (int j = 0; j < CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList.Count; j++)
                        {
                            if (droprate == CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j].DropRate)
                            {
                                reward.type = (RandomMissionRewardTable.E_TYPE_REWARD)CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j].ItemType;
                                reward.NO = CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j].ItemNO;
                                break;
                            }
                            else if (droprate < CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j].DropRate)
                            {
                                if (j == 0)
                                {
                                    reward.type = (RandomMissionRewardTable.E_TYPE_REWARD)CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j].ItemType;
                                    reward.NO = CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j].ItemNO;
                                    break;
                                }
                                else if (droprate > CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j - 1].DropRate)
                                {
                                    reward.type = (RandomMissionRewardTable.E_TYPE_REWARD)CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j - 1].ItemType;
                                    reward.NO = CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j - 1].ItemNO;
                                    break;
                                }
                            }
                            else if (droprate > CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j].DropRate)
                            {
                                if (droprate < CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j + 1].DropRate)
                                {
                                    reward.type = (RandomMissionRewardTable.E_TYPE_REWARD)CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j + 1].ItemType;
                                    reward.NO = CSVLoader<MissionRandomBoxTable>.instance.GetData()[boxnum].ItemList[j + 1].ItemNO;
                                    break;
                                }
                            }
                        }
                        // reward keeps its default type and NO when the walk picked nothing. Types
                        // other than weapon, parts and talisman add no object to the packet, but
                        // each rolled box still adds its entry to rewardList.
                        switch(reward.type)
                        {
                            case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_WEAPON:
                                if (odp == null)
                                {
                                    odp = new ObjectDataPacket();
                                    odp.setmCallbackResult(onNordeRenCallbackResult);
                                    odp.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                                }
                                // Each picked item becomes a new object through addObjectNew, in
                                // the same packet that carries the addObjectSet update of the
                                // player.
                                RewardWeapon(reward.NO, out oi);
                                odp.addObjectNew(oi);
                                break;
                            case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_PARTS:
                                if (odp == null)
                                {
                                    odp = new ObjectDataPacket();
                                    odp.setmCallbackResult(onNordeRenCallbackResult);
                                    odp.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                                }
                                RewardParts(reward.NO, out oi);
                                odp.addObjectNew(oi);
                                break;
                            case RandomMissionRewardTable.E_TYPE_REWARD.E_TYPE_TALISMAN:
                                if (odp == null)
                                {
                                    odp = new ObjectDataPacket();
                                    odp.setmCallbackResult(onNordeRenCallbackResult);
                                    odp.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                                }
                                RewardTalisman(reward.NO, out oi);
                                odp.addObjectNew(oi);
                                break;
                        }
                        rewardList.Add(reward);
                    }
                }
            }

            // True at this point since odp was created above, so the object packet is queued
            // before the items packet.
            if (odp != null)
            {
                // randomboxResultItem is a field of the class and is cleared before the object
                // packet is queued.
                randomboxResultItem.Clear();
                _norderenMgr.addRequest(odp);

                // The item and character info senders are called right after the object packet is
                // queued.
                SendUserItemInfo();
                SendUserCharInfo();
            }

            // The items packet carries only the money and is queued after the object packet and
            // the info calls.
            if (idp != null)
            {
                idp.setTag("OnRecvMissionResult");
                _norderenMgr.addRequest(idp);
            }

            if (idp != null)
            {
                idp.setTag("OnRecvUserDataInfo");
            }
            // The UI reset and the _IsRecvServer flag run on every call that got past the auth
            // check, whether or not any reward was rolled.
            MonoSingleton<UI_COMMON>.instance.ResetDispatchMenu();

            Debug.Log("vgameprotocol~ onclick");
            MonoSingleton<Zombie>.instance._IsRecvServer = true;
        }

        /// <summary>
        /// Builds a new weapon object from RandomWeaponTable row weaponNum; the return value is
        /// always true. Atk, Amm and Cri are stored as integers scaled by 100, so Atk 12 becomes
        /// 1200.
        /// </summary>
        private bool RewardWeapon(int weaponNum, out ObjectInfo info)
        {
            info = new ObjectInfo(2, "WEAPON");
            int itemid = CSVLoader<RandomWeaponTable>.instance.GetData()[weaponNum].itemID;
            int atk = CSVLoader<RandomWeaponTable>.instance.GetData()[weaponNum].Atk * 100;
            int amm = CSVLoader<RandomWeaponTable>.instance.GetData()[weaponNum].Amm * 100;
            int cri = CSVLoader<RandomWeaponTable>.instance.GetData()[weaponNum].Cri * 100;
            // Rng is fractional and is stored under "D"; the int cast truncates, so 1.257 becomes
            // 125.
            int delay = (int)(CSVLoader<RandomWeaponTable>.instance.GetData()[weaponNum].Rng * 100);
            info.setDataToInt("ID", itemid);
            // CHARID 0 and R 0 are fixed values, not taken from the table.
            info.setDataToInt("CHARID", 0);
            info.setDataToInt("A", atk);
            info.setDataToInt("AM", amm);
            info.setDataToInt("C", cri);
            info.setDataToInt("R", 0);
            info.setDataToInt("D", delay);
            info.setDataToInt("GRADE", 0);
            info.setDataToInt("RANK", 0);
            return true;
        }

        /// <summary>
        /// Builds a new parts object from RandomPartsTable row partsNum and always returns true.
        /// Value is scaled by 100 and truncated by the int cast, so 0.155 becomes 15.
        /// </summary>
        private bool RewardParts(int partsNum, out ObjectInfo info)
        {
            info = new ObjectInfo(4, "PARTS");
            int itemid = CSVLoader<RandomPartsTable>.instance.GetData()[partsNum].ItemID;
            int value = (int)(CSVLoader<RandomPartsTable>.instance.GetData()[partsNum].Value * 100);
            info.setDataToInt("ID", itemid);
            // WEAPONUID -1 and GRADE and RANK 0 are fixed starting values, not read from the
            // table.
            info.setDataToInt("WEAPONUID", -1);
            info.setDataToInt("GRADE", 0);
            info.setDataToInt("RANK", 0);
            info.setDataToInt("VALUE", value);
            return true;
        }

        /// <summary>
        /// Builds a new talisman object without any table lookup: talismanNum itself becomes ID,
        /// and GRADE and RANK start at 1 where weapons and parts start at 0. Always returns true.
        /// </summary>
        private bool RewardTalisman(int talismanNum, out ObjectInfo info)
        {
            info = new ObjectInfo(5, "TALISMAN");
            info.setDataToInt("ID", talismanNum);
            info.setDataToInt("USEUID", 0);
            info.setDataToInt("GRADE", 1);
            info.setDataToInt("RANK", 1);
            return true;
        }

        /// <summary>
        /// Overwrites the experience of slot _slotnum with _exp rather than adding to it, then
        /// sends the whole slot character as an update. Uses GetSlot, while the mission and state
        /// senders go through GetPlayerIndex and GetPlayer.
        /// </summary>
        public void SendSetExpPerChar(int _slotnum, int _exp)
        {
            if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
            {
                return;
            }

            ObjectDataPacket odp = null;

            int exp = _exp;

            // odp is null here, so the packet is always built.
            if (odp == null)
            {
                odp = new ObjectDataPacket();
                odp.setmCallbackResult(onNordeRenCallbackResult);
                odp.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
            }

            MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._exp = exp;

            // Same field keys as the mission path, read from the slot instead of the player.
            ObjectInfo obj = new ObjectInfo(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._itemID);
            obj.setDataToInt("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._charID);
            obj.setDataToInt("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._exp);
            obj.setDataToInt("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._statPoint);
            obj.setDataToInt("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._skillLevel);
            obj.setDataToInt("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._state);
            obj.setDataToInt("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._hpPoint);
            obj.setDataToInt("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._attackPoint);
            obj.setDataToInt("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._defensePoint);
            obj.setDataToInt("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._criticalPoint);
            obj.setDataToInt("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._speedPoint);
            obj.setDataToInt("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._bulletUID);
            obj.setDataToInt("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._passiveID);
            obj.setmIdx((long)MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(_slotnum)._uid);

            odp.addObjectSet(obj);

            // Always true here; like the mission path it clears randomboxResultItem and calls the
            // item and character info senders.
            if (odp != null)
            {
                randomboxResultItem.Clear();
                _norderenMgr.addRequest(odp);

                SendUserItemInfo();
                SendUserCharInfo();
            }
        }

        /// <summary>
        /// Sets the state of the player found by charid and sends the full character entry with the
        /// new STATE. Unlike the two senders above, it neither clears randomboxResultItem nor calls
        /// the item and character info senders, and calls SendUserDistpachCharInfo instead.
        /// </summary>
        public void SendStateInfoPerChar(int charid, int state)
        {
            if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
            {
                return;
            }

            ObjectDataPacket odp = null;

            if (odp == null)
            {
                odp = new ObjectDataPacket();
                odp.setmCallbackResult(onNordeRenCallbackResult);
                odp.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
            }

            // charid goes through the same GetPlayerIndex lookup that the mission path uses with
            // squadid.
            int i = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(charid);

            MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._state = state;

            ObjectInfo obj = new ObjectInfo(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._itemID);
            obj.setDataToInt("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._charID);
            obj.setDataToInt("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._exp);
            obj.setDataToInt("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._statPoint);
            obj.setDataToInt("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._skillLevel);
            obj.setDataToInt("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._state);
            obj.setDataToInt("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._hpPoint);
            obj.setDataToInt("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._attackPoint);
            obj.setDataToInt("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._defensePoint);
            obj.setDataToInt("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._criticalPoint);
            obj.setDataToInt("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._speedPoint);
            obj.setDataToInt("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._bulletUID);
            obj.setDataToInt("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._passiveID);
            obj.setmIdx((long)MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(i)._uid);

            odp.addObjectSet(obj);

            if (odp != null)
            {
                _norderenMgr.addRequest(odp);
            }
            // Called after the packet is queued, and only when the auth check passed.
            SendUserDistpachCharInfo();
        }

        /// <summary>
        /// Queues one new DISPATCH object with the creation time as a long and the other values as
        /// ints. No auth ID check is made here, so the packet carries whatever ID is stored,
        /// including an empty one.
        /// </summary>
        public void SendUserDispatchInfo(long ctime, int dtime, int squadid, int resultid, int level)
        {
            ObjectDataPacket odp = new ObjectDataPacket();
            odp.setmCallbackResult(onNordeRenCallbackResult);
            odp.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
            ObjectInfo exchange = new ObjectInfo(9, "DISPATCH");
            exchange.setDataToLong("CTIME", ctime);
            exchange.setDataToInt("DTIME", dtime);
            exchange.setDataToInt("SQUADID", squadid);
            exchange.setDataToInt("RESULTID", resultid);
            exchange.setDataToInt("LEVEL", level);

            odp.addObjectNew(exchange);

            // The tag is set only after the request has been handed to addRequest.
            _norderenMgr.addRequest(odp);
            odp.setTag("OnRecvDispatchInfo");
        }
}
