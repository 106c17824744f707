/*
 * Turns a finished mission into reward entries for the caller and batched server requests, and
 * reads or writes mission and energy timers on the server. SendMissionResult sets flags from the
 * play mode and mission difficulty, then works in a fixed order: clear progress, money, random
 * drops, experience for four character slots, and finally wave score and rank. Its item, object
 * and rank packets are created only when first needed and queued on _norderenMgr at the end, so
 * each kind is sent at most once per call. The timer queries send an ObjectInfoPacket with
 * category 1 and value 7 or 6, and their callbacks copy "VALUE" from entries of the matching
 * object type into the Zombie singleton. On a nonzero error the callbacks log it, set _mostMSG for
 * 10003 or the notice button text for 10015, and return. All public senders except
 * OnSendGetServerMissionTime return at once when the user's auth ID is empty.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Packet;
using Jalvalio.Run;
using Jalvalio.Utils;

/// <summary>
/// 게임 프로토콜 중계자.
/// 게임 서버의 프로토콜을 처리하고 게임에 맞는 매니저를 호출한다.
/// </summary>
public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol>
{
    //------------------------------ 미션 -------------------------------//

    /// <summary>
    /// 미션 종료돌 서버와 프로토콜 교환을 한다
    /// </summary>
    public void SendMissionResult(int id, E_MISSION_CLEAR eClear, out List<MissionReward.sItem> rewardList)
    {
        // The out list is assigned before the auth check, so callers always get a non-null list;
        // it is simply empty when nothing is sent.
        rewardList = new List<MissionReward.sItem>();

        // With no auth ID no packet is built and no local data is changed, including boosters,
        // scores and slot experience.
        if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
            return;

        // A working copy of id, so the difficulty offset below changes only the key used for the
        // MissionReward table and the stored mission progress.
        int missionID = id;
        int missionProgress = 0;
        bool bUpdateUserInfo = false;
        bool bUpdateExp = false;
        bool bUpdateRealReward = false;
        bool bUpdateProgress = false;
        bool isWave = false;
        int wave = 0;

        // Survival and multiplay only set user info and the wave/score path. Random mission turns
        // on everything except the wave path. Every other mode turns on drops, user info and
        // progress, but experience only for the normal and hard missions.
        switch (MonoSingleton<Zombie>.instance.GetPlayMode())
        {
            //서바이벌 모드
            case E_PLAY_MODE.E_PLAY_SURVIVAL:
                bUpdateExp = false;
                bUpdateUserInfo = true;
                isWave = true;
                // Only survival reads the wave level, so the wave money bonus below applies to
                // survival alone; in multiplay wave stays 0.
                wave = MonoSingleton<ZombieWave>.instance.waveLevel;
                break;

            //대전 모드
            case E_PLAY_MODE.E_PLAY_MULTIPLAY:
                isWave = true;
                bUpdateUserInfo = true;
                break;

            //랜덤미션
            case E_PLAY_MODE.E_PLAY_RANDOMMISSION:
                bUpdateRealReward = true;
                bUpdateUserInfo = true;
                bUpdateProgress = true;
                bUpdateExp = true;
                break;

            //기존 스토리, 이벤트 모드.
            default:
                bUpdateRealReward = true;
                bUpdateUserInfo = true;
                bUpdateProgress = true;
                // Mission modes other than normal and hard keep the raw id and leave bUpdateExp
                // false, so they get no experience reward.
                switch (MonoSingleton<UserDataMgr>.instance.currentMissionMode)
                {
                    case UIStory_missionList.E_MODE.E_MODE_NORMAL:
                        // For example, id 5 becomes key 1005 on normal and 2005 on hard; the same
                        // key reads the reward row and the stored progress.
                        missionID += 1000; //일반난이도 보정
                        bUpdateExp = true;
                        break;

                    case UIStory_missionList.E_MODE.E_MODE_HARD:
                        missionID += 2000; //하드난이도 보정
                        bUpdateExp = true;
                        break;
                }
                break;
        }

        // Null means nothing of that kind is pending; each block below creates the packet only if
        // it is still null, so entries from several steps share one request.
        ItemsDataPacket itemPacket = null;
        ObjectDataPacket objPacket = null;
        RankDataPacket rankPacket = null;


        //유저정보 갱신을 하는 경우.
        if (bUpdateProgress)
        {
            //이어한게임이 아니라 최초 스토리 진행중이였을 경우 이전 진행상황 기록. (사퍼라던가)
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList.ContainsKey(missionID))
                missionProgress = MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList[missionID];

            //최초 보상처리
            if (CSVLoader<MissionReward>.instance.GetData().ContainsKey(missionID) && missionProgress == 0)
            {
                // The first-clear item is given only when the reward row exists, no progress is
                // stored yet, and firstItemType is nonzero. Giving it turns off the random drop
                // step below for this call; with a zero type the drops still roll.
                if(CSVLoader<MissionReward>.instance.GetData()[missionID].firstItemType != 0)
                {
                    MissionReward.sItem newItem = new MissionReward.sItem();
                    newItem.id      = CSVLoader<MissionReward>.instance.GetData()[missionID].firstItemID;
                    newItem.type    = CSVLoader<MissionReward>.instance.GetData()[missionID].firstItemType;
                    newItem.grade   = 0;
                    rewardList.Add(newItem);

                    //첫클리어시엔 중복 보상이 없다
                    bUpdateRealReward = false;
                }
            }

            // ORing keeps clear flags recorded earlier; for instance, a stored 1 ORed with a flag
            // of 2 gives 3, and repeating the same clear leaves the value unchanged.
            missionProgress |= (int)eClear;
            // Progress goes out through its own send call before any of the batched packets below
            // are queued.
            SendUserMissionClear(missionProgress);
        }

        //사용자 정보 변경시
        if (bUpdateUserInfo)
        {
            //money!
            {
                // The total is last-game money, plus wave × 25 + 500 when a wave was reached, plus
                // the table money; the booster then doubles it. With 300 money, wave 4 and 200
                // table money: 300 + 100 + 500 + 200 = 1100, and 2200 with the booster.
                int gainMoney = 0;
                gainMoney += MonoSingleton<Zombie>.instance.lastMoney;

                //웨이브 정보
                if(wave>0)
                {
                    gainMoney += wave * 25;
                    gainMoney += 500;
                }

                //미션클리어보상
                if (CSVLoader<MissionReward>.instance.GetData().ContainsKey(missionID))
                    gainMoney += CSVLoader<MissionReward>.instance.GetData()[missionID].money;

                //돈부스터!!
                if (MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP))
                {
                    // Whenever the money booster is in use, it is consumed and counter 24 is
                    // raised, even if the total turns out to be zero.
                    MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_MONEYBOOSTER, 1);
                    MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[24]++;
                    gainMoney += gainMoney;
                }

                // Zero or negative totals add neither a reward entry nor a packet item.
                if(gainMoney > 0)
                {
                    MissionReward.sItem newItem = new MissionReward.sItem();
                    newItem.type    = MissionReward.E_TYPE_ITEM.E_TYPE_MONEY;
                    newItem._value  = gainMoney;
                    rewardList.Add(newItem);

                    if (itemPacket == null)
                    {
                        itemPacket = new ItemsDataPacket();
                        itemPacket.setmCallbackResult(onNordeRenCallbackResult);
                        itemPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                    }

                    // The gained amount is the last argument; the other arguments are fixed values
                    // passed as they are.
                    itemPacket.addItem(1, 1, 2, 0, gainMoney);
                }
            }
        }

        //실제 보상 지정 처리 : 무조건 스테이지 클리어에 대한 보상으로 감.
        if (bUpdateRealReward && CSVLoader<MissionReward>.instance.GetData().ContainsKey(missionID))
        {
            // Each of the five item slots in the reward row is looked up as a MissionDrop index,
            // and slots with no matching row are skipped. Every slot rolls on its own, so one
            // clear can yield several items.
            int dropIdx = 0;
            for (int i = 0; i < 5; ++i)
            {
                dropIdx = CSVLoader<MissionReward>.instance.GetData()[missionID].items[i];
                if (CSVLoader<MissionDrop>.instance.GetData().ContainsKey(dropIdx))
                {
                    // The drop chance is dropRate scaled by the current itemDropRate, compared
                    // with a float roll in [0, 1]. For example, a rate of 0.5 with a multiplier of
                    // 1.2 succeeds when the roll is below 0.6.
                    if (CSVLoader<MissionDrop>.instance.GetData()[dropIdx].dropRate * MonoSingleton<Zombie>.instance.itemDropRate > Random.Range(0.0f, 1.0f))
                    {
                        MissionReward.sItem newItem = new MissionReward.sItem();
                        // Grade and rank are rolled from the row's min/max ranges before the type
                        // is known, so every drop type gets both.
                        newItem.grade = MonoSingleton<Zombie>.instance.getRandomGrade(CSVLoader<MissionDrop>.instance.GetData()[dropIdx].dropItemGradeMin, CSVLoader<MissionDrop>.instance.GetData()[dropIdx].dropItemGradeMax);
                        newItem.rank = MonoSingleton<Zombie>.instance.getRandomRank(CSVLoader<MissionDrop>.instance.GetData()[dropIdx].dropItemRankMin, CSVLoader<MissionDrop>.instance.GetData()[dropIdx].dropItemRankMax);

                        // With a fixed item ID, the first type slot is used, and the item is added
                        // only to rewardList; no packet entry is made in this branch.
                        if (CSVLoader<MissionDrop>.instance.GetData()[dropIdx].dropItemID > 0)
                        {
                            newItem.id = CSVLoader<MissionDrop>.instance.GetData()[dropIdx].dropItemID;
                            newItem.type = (MissionReward.E_TYPE_ITEM)CSVLoader<MissionDrop>.instance.GetData()[dropIdx].dropItemType[0];
                        }
                        else
                        {
                            // Only positive type slots are candidates, and one is picked
                            // uniformly. For example, types [3,0,5,0,0] give the list {3,5}, and
                            // Random.Range(0, 2) returns index 0 or 1.
                            List<int> randResult = new List<int>();
                            for (int listStart = 0; listStart < 5; ++listStart)
                            {
                                if (CSVLoader<MissionDrop>.instance.GetData()[dropIdx].dropItemType[listStart] > 0)
                                {
                                    randResult.Add(CSVLoader<MissionDrop>.instance.GetData()[dropIdx].dropItemType[listStart]);
                                }
                            }

                            int rand = Random.Range(0, randResult.Count);
                            newItem.type = (MissionReward.E_TYPE_ITEM)randResult[rand];

                            // Weapons, parts and talismans become new objects in the object
                            // packet, and bullets become item counts in the item packet; any other
                            // picked type appears only in rewardList.
                            switch (newItem.type)
                            {
                                case MissionReward.E_TYPE_ITEM.E_TYPE_WEAPON:
                                    newItem.id = this.randomWeapon();
                                    if (objPacket == null)
                                    {
                                        objPacket = new ObjectDataPacket();
                                        objPacket.setmCallbackResult(onNordeRenCallbackResult);
                                        objPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                                    }
                                    ObjectInfo AddObj;
                                    // The generated options are built from the rolled id, grade
                                    // and rank, and the resulting object is queued as a new object
                                    // in the shared object packet.
                                    this.randomWeaponOption(newItem.id, newItem.grade, newItem.rank, out AddObj);
                                    objPacket.addObjectNew(AddObj);
                                    break;
                                case MissionReward.E_TYPE_ITEM.E_TYPE_PARTS:
                                    newItem.id = this.randomParts();
                                    if (objPacket == null)
                                    {
                                        objPacket = new ObjectDataPacket();
                                        objPacket.setmCallbackResult(onNordeRenCallbackResult);
                                        objPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                                    }
                                    ObjectInfo addParts;
                                    this.randomPartsOption(newItem.id, newItem.grade, newItem.rank, out addParts);
                                    objPacket.addObjectNew(addParts);
                                    break;
                                case MissionReward.E_TYPE_ITEM.E_TYPE_TALISMAN:
                                    if (objPacket == null)
                                    {
                                        objPacket = new ObjectDataPacket();
                                        objPacket.setmCallbackResult(onNordeRenCallbackResult);
                                        objPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                                    }
                                    ObjectInfo addTalisman;
                                    // Talismans use only the rolled rank, and newItem.id keeps its
                                    // default value.
                                    this.randomTaliman(newItem.rank, out addTalisman);
                                    objPacket.addObjectNew(addTalisman);
                                    break;
                                case MissionReward.E_TYPE_ITEM.E_TYPE_BULLET:
                                    newItem.id = this.randomBullet();
                                    if (itemPacket == null)
                                    {
                                        itemPacket = new ItemsDataPacket();
                                        itemPacket.setmCallbackResult(onNordeRenCallbackResult);
                                        itemPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                                    }
                                    //새로고침 없이 보유개수 최신화 시켜주기 위함
                                    switch (newItem.id)
                                    {
                                        case 1016:
                                            itemPacket.addItem(0, 1, newItem.id, 0, (MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxFire_Cnt + 10));
                                            break;
                                        case 1017:
                                            itemPacket.addItem(0, 1, newItem.id, 0, (MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxIce_Cnt + 10));
                                            break;
                                        case 1019:
                                            itemPacket.addItem(0, 1, newItem.id, 0, (MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxPoison_Cnt + 10));
                                            break;
                                        case 1018:
                                            itemPacket.addItem(0, 1, newItem.id, 0, (MonoSingleton<UserDataMgr>.instance.userGameInfo.aboxThunder_Cnt + 10));
                                            break;

                                    }
                                    break;
                            }
                        }


                        // Each successful roll adds exactly one reward entry, whatever its type.
                        rewardList.Add(newItem);
                    }

                }
            }
        }

        //경험치
        if (bUpdateExp)
        {
            // Experience is the table exp plus lastScore / 100 (integer division), doubled by the
            // booster. For example, exp 50 and score 1234 give 50 + 12 = 62, or 124 with the
            // booster.
            int gainExp = 0;

            //미션클리어보상 
            if (CSVLoader<MissionReward>.instance.GetData().ContainsKey(missionID))
                gainExp += CSVLoader<MissionReward>.instance.GetData()[missionID].exp;

            //좀비한테 당한 점수기반
            gainExp += MonoSingleton<Zombie>.instance.lastScore / 100;
            
            //경험치 부스터
            if (MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP))
            {
                // The booster counter (index 23) is raised and one booster is consumed even when
                // the gained experience is zero.
                MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[23]++;
                MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_EXPBOOSTER, 1);
                gainExp += gainExp;
            }

            // The experience entry is added even when gainExp is 0.
            MissionReward.sItem newItem = new MissionReward.sItem();
            newItem.type = MissionReward.E_TYPE_ITEM.E_TYPE_EXP;
            newItem._value = gainExp;
            rewardList.Add(newItem);

            if (objPacket == null)
            {
                objPacket = new ObjectDataPacket();
                objPacket.setmCallbackResult(onNordeRenCallbackResult);
                objPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
            }
            // All four slots get the same experience locally first, so the object sets below carry
            // the new totals rather than the old ones.
            MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._exp += gainExp;
            MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._exp += gainExp;
            MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._exp += gainExp;
            MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._exp += gainExp;

            // Each slot is sent as a full object set keyed by its _uid, with every field
            // rewritten. The four blocks differ only in the slot index, so a new field must be
            // added to all four.
            ObjectInfo objInfo = new ObjectInfo(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._itemID);
            objInfo.setDataToInt("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID);
            objInfo.setDataToInt("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._exp);
            objInfo.setDataToInt("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._statPoint);
            objInfo.setDataToInt("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._skillLevel);
            objInfo.setDataToInt("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._state);
            objInfo.setDataToInt("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._hpPoint);
            objInfo.setDataToInt("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._attackPoint);
            objInfo.setDataToInt("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._defensePoint);
            objInfo.setDataToInt("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._criticalPoint);
            objInfo.setDataToInt("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._speedPoint);
            objInfo.setDataToInt("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._bulletUID);
            objInfo.setDataToInt("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._passiveID);
            objInfo.setmIdx(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._uid);
            objPacket.addObjectSet(objInfo);

            objInfo = new ObjectInfo(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._itemID);
            objInfo.setDataToInt("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._charID);
            objInfo.setDataToInt("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._exp);
            objInfo.setDataToInt("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._statPoint);
            objInfo.setDataToInt("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._skillLevel);
            objInfo.setDataToInt("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._state);
            objInfo.setDataToInt("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._hpPoint);
            objInfo.setDataToInt("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._attackPoint);
            objInfo.setDataToInt("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._defensePoint);
            objInfo.setDataToInt("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._criticalPoint);
            objInfo.setDataToInt("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._speedPoint);
            objInfo.setDataToInt("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._bulletUID);
            objInfo.setDataToInt("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._passiveID);
            objInfo.setmIdx(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._uid);
            objPacket.addObjectSet(objInfo);

            objInfo = new ObjectInfo(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._itemID);
            objInfo.setDataToInt("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._charID);
            objInfo.setDataToInt("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._exp);
            objInfo.setDataToInt("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._statPoint);
            objInfo.setDataToInt("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._skillLevel);
            objInfo.setDataToInt("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._state);
            objInfo.setDataToInt("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._hpPoint);
            objInfo.setDataToInt("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._attackPoint);
            objInfo.setDataToInt("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._defensePoint);
            objInfo.setDataToInt("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._criticalPoint);
            objInfo.setDataToInt("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._speedPoint);
            objInfo.setDataToInt("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._bulletUID);
            objInfo.setDataToInt("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._passiveID);
            objInfo.setmIdx(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._uid);
            objPacket.addObjectSet(objInfo);

            objInfo = new ObjectInfo(1, MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._itemID);
            objInfo.setDataToInt("ID", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._charID);
            objInfo.setDataToInt("EXP", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._exp);
            objInfo.setDataToInt("STATPOINT", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._statPoint);
            objInfo.setDataToInt("S_LEVEL", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._skillLevel);
            objInfo.setDataToInt("STATE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._state);
            objInfo.setDataToInt("H", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._hpPoint);
            objInfo.setDataToInt("A", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._attackPoint);
            objInfo.setDataToInt("D", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._defensePoint);
            objInfo.setDataToInt("C", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._criticalPoint);
            objInfo.setDataToInt("S", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._speedPoint);
            objInfo.setDataToInt("ABOX", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._bulletUID);
            objInfo.setDataToInt("PASSIVE", MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._passiveID);
            objInfo.setmIdx(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._uid);
            objPacket.addObjectSet(objInfo);

        }
        //서바이벌 & 대전 스코어 보상 지급
        if (isWave == true)
        {
            // Both wave modes produce one score entry, which is added after every other reward.
            MissionReward.sItem scoreItem = new MissionReward.sItem();
            scoreItem.type = MissionReward.E_TYPE_ITEM.E_TYPE_SCORE;

            //대전 : 멀티플레이시 메달획득 보상으로 더고픔.
            if (MonoSingleton<Zombie>.instance.GetPlayMode() == E_PLAY_MODE.E_PLAY_MULTIPLAY)
            {
                // This lastScore value is overwritten below by the placement value.
                scoreItem._value = MonoSingleton<Zombie>.instance.lastScore;

                // Placement is the number of names in _PVPRank, plus one when the player's
                // nickname is not among them; only that case marks a win. For example, two names
                // without the player gives 3, and with the player gives 2.
                int pvpRank = MonoSingleton<Zombie>.instance._PVPRank.Count;
                bool isGain = false;
                if (!MonoSingleton<Zombie>.instance._PVPRank.Contains(MonoSingleton<UserDataMgr>.instance.userInfo.userNickname))
                {
                    pvpRank += 1;
                    isGain = true;
                }


                // Placement maps to a medal value: 1→1, 2→2, 3→4, and 4 or more→6.
                if (pvpRank == 1)
                {
                    scoreItem._value = 1;
                }
                else if (pvpRank == 2)
                {
                    scoreItem._value = 2;
                }
                else if (pvpRank == 3)
                {
                    scoreItem._value = 4;
                }
                else
                {
                    scoreItem._value = 6;
                }

                if (itemPacket == null)
                {
                    itemPacket = new ItemsDataPacket();
                    itemPacket.setmCallbackResult(onNordeRenCallbackResult);
                    itemPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                }
                // The medal value is sent as an item amount and added to the local pvpScore. The
                // rank packet then carries the new total under rank type 2.
                itemPacket.addItem(1, 1, 1103, 0, Mathf.Abs(scoreItem._value));
                MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpScore += (scoreItem._value);

                // The rank packet is always created fresh here, because only the wave path uses
                // it. The play count sent next is the stored count plus one, and the stored count
                // is not changed locally.
                rankPacket = new RankDataPacket();
                rankPacket.setmCallbackResult(onNordeRenCallbackResult);
                rankPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                rankPacket.addRank(2, MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpScore);

                //PVP 전적
                MonoSingleton<NordeRenProtocol>.instance.SendUserData(1104, 0, MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpPlayCount + 1);

                //PVP 승패
                if (isGain == true)
                {
                    // The win count is sent as the stored count plus one, only for a placement
                    // marked as a win.
                    MonoSingleton<NordeRenProtocol>.instance.SendUserData(1105, 0, MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpWinCount + 1);
                }
            }
            //서바이벌
            else
            {
                // Survival sends the raw last score as an item amount, adds it to the local
                // pveScore, and ranks the new total under type 1.
                scoreItem._value = MonoSingleton<Zombie>.instance.lastScore;

                if (itemPacket == null)
                {
                    itemPacket = new ItemsDataPacket();
                    itemPacket.setmCallbackResult(onNordeRenCallbackResult);
                    itemPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                }
                itemPacket.addItem(1, 1, 1101, 0, Mathf.Abs(scoreItem._value));
                MonoSingleton<UserDataMgr>.instance.userGameInfo.pveScore += (scoreItem._value);

                rankPacket = new RankDataPacket();
                rankPacket.setmCallbackResult(onNordeRenCallbackResult);
                rankPacket.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
                int ranktype = 1;
                rankPacket.addRank(ranktype, MonoSingleton<UserDataMgr>.instance.userGameInfo.pveScore);

                // The wave value is sent only when it beats the stored best. The local pveWave is
                // not changed here.
                if (MonoSingleton<ZombieWave>.instance.waveLevel > MonoSingleton<UserDataMgr>.instance.userGameInfo.pveWave)
                {
                    MonoSingleton<NordeRenProtocol>.instance.SendUserData(1102, 0, MonoSingleton<ZombieWave>.instance.waveLevel);
                }
            }

            rewardList.Add(scoreItem);
        }

        //패킷 발송
        if (objPacket != null)
        {
            // The object packet is queued first, after randomboxResultItem is cleared. The item
            // and character info requests are queued right after it, then the item packet and the
            // rank packet.
            randomboxResultItem.Clear();
            _norderenMgr.addRequest(objPacket);

            SendUserItemInfo();
            SendUserCharInfo();
        }

        if (itemPacket != null)
        {
            // The tag is set only on the item packet, which holds money, bullets and score.
            itemPacket.setTag("OnRecvMissionResult");
            _norderenMgr.addRequest(itemPacket);
        }

        if (rankPacket != null)
        {
            _norderenMgr.addRequest(rankPacket);
        }
    }

    /// <summary>
    /// 서버에 미션 시간 정보를 보낸다.
    /// </summary>
    public void GetMissionTime()
    {
        // Without an auth ID no request is queued, and MissionTime keeps its current value.
        if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
            return;

        ObjectInfoPacket packet = null;

        if (packet == null)
        {
            packet = new ObjectInfoPacket();
            packet.setmCallbackResult(GetNordeRenMissionTime);
            packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
            // The category and value pair selects the records to query. The callback keeps only
            // entries whose object type is 7, matching the value sent here.
            packet.setCategory(1);
            packet.setValue(7);
            _norderenMgr.addRequest(packet);
        }
    }

    /// <summary>
    /// On success, copies the stored mission time into Zombie.MissionTime. On failure, nothing is
    /// copied and only the error handling runs.
    /// </summary>
    public void GetNordeRenMissionTime(BasePacket packet)
    {
        if (packet.getError() != 0)
        {
            Log.d("CALLBACK ERROR", Util.parseString(packet.getError()));

            if (packet.getError() == 10003)
            {
                // The JSON text carries a fixed command number and the user's ID; it is stored in
                // _mostMSG rather than sent from here.
                _mostMSG = string.Format("{{\"Command\":10020, \"UserID\":\"{0}\"}}", MonoSingleton<UserDataMgr>.instance.userInfo.userID);
            }
            else if (packet.getError() == 10015)
            {
                NoticePopup.instance.NoticeBtn = "ERROR";
            }
            return;
        }

        // A packet of another type gives null and is ignored. Every type-7 entry overwrites
        // MissionTime, so the last one in the result wins.
        ObjectInfoPacket config = packet as ObjectInfoPacket;

        if (config != null)
        {
            for (int i = 0; i < config.getItemCount(); i++)
            {
                Jalvalio.Data.ObjectInfo info = config.getResult(i);

                if (info.getmObjectType() == 7)
                {
                    MonoSingleton<Zombie>.instance.MissionTime = info.getDataToLong("VALUE");
                }
            }
        }
    }

    /// <summary>
    /// 서버에 미션 시간을 보낸다.
    /// </summary>
    public void SetMissionTime(long time)
    {

        // With no auth ID the time is not stored, and no request is queued.
        if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
            return;

        ObjectDataPacket packet = null;

        if (packet == null)
        {
            packet = new ObjectDataPacket();
            packet.setmCallbackResult(onNordeRenCallbackResult);
            packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
            // The record is typed 7 and named "MISSIONTIME", and its index comes from
            // missionTimeUID, so the set targets that stored record. Its VALUE is the same field
            // GetNordeRenMissionTime later reads.
            ObjectInfo objInfo = new ObjectInfo(7, "MISSIONTIME");
            objInfo.setmIdx(MonoSingleton<UserDataMgr>.instance.userGameInfo.missionTimeUID);
            objInfo.setDataToLong("VALUE", time);
            packet.addObjectSet(objInfo);
        }
        _norderenMgr.addRequest(packet);
    }

    /// <summary>
    /// Queries the same category and value as GetMissionTime, but with no auth ID check, and its
    /// callback reads the packet time instead of the result entries.
    /// </summary>
    public void OnSendGetServerMissionTime()
    {
        ObjectInfoPacket packet = new ObjectInfoPacket();

        packet.setmCallbackResult(SetNordeRenServerMissionTime);
        packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
        packet.setCategory(1);
        packet.setValue(7);
        _norderenMgr.addRequest(packet);
    }

    /// <summary>
    /// On success, stores the packet's server time as ticks in Zombie.ServerMissionTime. Error
    /// handling matches the other callbacks.
    /// </summary>
    public void SetNordeRenServerMissionTime(BasePacket packet)
    {
        if (packet.getError() != 0)
        {
            Log.d("CALLBACK ERROR", Util.parseString(packet.getError()));

            if (packet.getError() == 10003)
            {
                _mostMSG = string.Format("{{\"Command\":10020, \"UserID\":\"{0}\"}}", MonoSingleton<UserDataMgr>.instance.userInfo.userID);
            }
            else if (packet.getError() == 10015)
            {
                NoticePopup.instance.NoticeBtn = "ERROR";
            }
            return;
        }

        // The packet's time is converted to ticks by DateTimeManager before it is stored, so
        // ServerMissionTime uses the same units as that conversion.
        long time = MonoSingleton<DateTimeManager>.instance.NordeRenTimeToTick(packet.getTime());
        MonoSingleton<Zombie>.instance.ServerMissionTime = time;
    }

    /// <summary>
    /// 서버에 에너지 회복시간을 보낸다.
    /// </summary>
    public void GetHeartTime()
    {
        // Same request shape as GetMissionTime, with value 6 in place of 7 and
        // GetNordeRenHeartTime as the callback.
        if (MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty)
            return;

        ObjectInfoPacket packet = null;

        if (packet == null)
        {
            packet = new ObjectInfoPacket();
            packet.setmCallbackResult(GetNordeRenHeartTime);
            packet.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
            packet.setCategory(1);
            packet.setValue(6);
            _norderenMgr.addRequest(packet);
        }
    }

    /// <summary>
    /// On success, copies the stored energy time into Zombie.ChargedTime. Error handling matches
    /// the mission time callback.
    /// </summary>
    public void GetNordeRenHeartTime(BasePacket packet)
    {
        if (packet.getError() != 0)
        {
            Log.d("CALLBACK ERROR", Util.parseString(packet.getError()));

            if (packet.getError() == 10003)
            {
                _mostMSG = string.Format("{{\"Command\":10020, \"UserID\":\"{0}\"}}", MonoSingleton<UserDataMgr>.instance.userInfo.userID);
            }
            else if (packet.getError() == 10015)
            {
                NoticePopup.instance.NoticeBtn = "ERROR";
            }
            return;
        }

        ObjectInfoPacket config = packet as ObjectInfoPacket;

        if (config != null)
        {
            for (int i = 0; i < config.getItemCount(); i++)
            {
                Jalvalio.Data.ObjectInfo info = config.getResult(i);

                // Only type-6 entries, matching the value sent in GetHeartTime, update
                // ChargedTime. If several are present, the last one wins.
                if (info.getmObjectType() == 6)
                {
                    MonoSingleton<Zombie>.instance.ChargedTime = info.getDataToLong("VALUE");
                }
            }
        }
    }

}
