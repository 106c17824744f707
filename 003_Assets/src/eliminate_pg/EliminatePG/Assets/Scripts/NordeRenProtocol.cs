using UnityEngine;
#if !UNITY_ANDROID
#if !UNITY_IOS
using P31;
#endif
#endif
using System.Collections.Generic;
using System.IO;
using System;
using Jalvalio;
using Jalvalio.Packet;
using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Utils;
using LitJson;
using UnityEngine.SceneManagement;

public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol>
{
    #region [NORDEREN CALLBACK]

    public void onNordeRenCallbackResult(BasePacket packet)
    {
        if (packet.getError() != 0)
        {
            Log.d("CALLBACK ERROR", Util.parseString(packet.getError()));
            if (packet.getError() == 10003)
            {
                _mostMSG = string.Format("{{\"Command\":10020, \"UserID\":\"{0}\"}}", UserDataMgr.instance.userInfo.userID);
            }
            else if (packet.getError() == 10015)
            {
                NoticePopup.instance.NoticeBtn = "ERROR";
            }
            return;
        }

        switch (packet.getElementName())
        {
            case "login":
                LoginPacket loginPacket = (LoginPacket)packet;
                UserDataMgr.instance.userInfo.userAuthID = loginPacket.getAuthID();
                SendProtocalMSG("OnRecvLogin");
                Zombie.Log("Log in Success");
                IsLogin = true;
                if (loginPacket.getFirstLogin() > 0)
                {
                    _bIsFirstLogin = true;
                }
                else
                {
                    _bIsFirstLogin = false;
                }
                break;

            case "userinfo":
                {
                    UserInfoPacket userInfoPacket = (UserInfoPacket)packet;
                    UserDataMgr.instance.userInfo.userNickname = userInfoPacket.getNickName();
                }
                break;

            case "textinfo":
                {
                    TextInfoPacket textInfoPacket = (TextInfoPacket)packet;
                    for (int i = 0; i < textInfoPacket.getItemCount(); i++)
                    {
                        TextInfoPacket.Text text = textInfoPacket.getText(i);
                        if (!Zombie.instance.gameText.ContainsKey(text.getId()))
                        {
                            Zombie.instance.gameText.Add(text.getId(), text.getText());
                        }
                        else
                        {
                            Zombie.instance.gameText[text.getId()] = text.getText();
                        }
                        switch (text.getId())
                        {
                            case 1001:
                                JsonData jsonData;
                                jsonData = JsonMapper.ToObject(text.getText());
                                if (jsonData.Contains("R1")) {
                                    Zombie.instance.arrRankProbability[0] = (int)jsonData["R1"];
                                }
                                if (jsonData.Contains("R2")) {
                                    Zombie.instance.arrRankProbability[1] = (int)jsonData["R2"];
                                }
                                if (jsonData.Contains("R3")) {
                                    Zombie.instance.arrRankProbability[2] = (int)jsonData["R3"];
                                }
                                if (jsonData.Contains("R4")) {
                                    Zombie.instance.arrRankProbability[3] = (int)jsonData["R4"];
                                }
                                if (jsonData.Contains("G1")) {
                                    Zombie.instance.arrGradeProbability[0] = (int)jsonData["G1"];
                                }
                                if (jsonData.Contains("G2")) {
                                    Zombie.instance.arrGradeProbability[1] = (int)jsonData["G2"];
                                }
                                if (jsonData.Contains("G3")) {
                                    Zombie.instance.arrGradeProbability[2] = (int)jsonData["G3"];
                                }
                                if (jsonData.Contains("G4")) {
                                    Zombie.instance.arrGradeProbability[3] = (int)jsonData["G4"];
                                }
                                if (jsonData.Contains("DROP"))
                                {
                                    Zombie.instance.itemDropRate = (int)jsonData["DROP"];
                                    Zombie.instance.itemDropRate *= 0.01f;
                                }
                                break;
                        }
                    }
                }
                break;

            case "shopresult":
            case "itemsdata":
            case "pointshopresult":
            case "itemsinfo":
                {
                    BaseArrayPacket shopResultPacket = (BaseArrayPacket)packet;
                    for (int i = 0; i < shopResultPacket.getItemCount(); i++)
                    {
                        BaseItem result = null;
                        if (packet.getElementName() == "itemsinfo")
                        {
                            result = ((ItemsInfoPacket)shopResultPacket).getResult(i);
                        }
                        else if (packet.getElementName() == "pointshopresult")
                        {
                            result = ((PointShopResultPacket)shopResultPacket).getResult(i);
                        }
                        else if(packet.getElementName() == "itemsdata")
                        {
                            result = ((ItemsDataPacket)shopResultPacket).getResult(i);
                        }
                        else
                        {
                            result = ((ShopResultPacket)shopResultPacket).getResult(i);
                        }
                        switch (result.getType())
                        {
                            case 1:
                                switch (result.getId())
                                {
                                    case 1:
                                        UserDataMgr.instance.userGameInfo.gold = (int)result.getCount();
                                        break;

                                    case 2:
                                        UserDataMgr.instance.userGameInfo.bucks = (int)result.getCount();
                                        break;

                                    case 3:
                                        UserDataMgr.instance.userGameInfo.cannedFood = (int)result.getCount();
                                        break;

                                    case 1000:
                                        UserDataMgr.instance.userGameInfo.weaponInvCnt = 8 + (3 * (int)result.getCount());
                                        break;

                                    case 1001:
                                        UserDataMgr.instance.userGameInfo.partsInvCnt = 8 + (3 * (int)result.getCount());
                                        break;

                                    case 1002:
                                        UserDataMgr.instance.userGameInfo.talismanInvCnt = 8 + (3 * (int)result.getCount());
                                        break;

                                    case 1003:
                                        UserDataMgr.instance.userGameInfo.bulletInvCnt = 8 + (3 * (int)result.getCount());
                                        break;

                                    case 1004:
                                        UserDataMgr.instance.userGameInfo.boxInvCnt = 8 + (3 * (int)result.getCount());
                                        break;


                                    case 1005:
                                        UserDataMgr.instance.userGameInfo.wbox1_Cnt = (int)result.getCount();
                                        break;

                                    case 1006:
                                        UserDataMgr.instance.userGameInfo.wbox2_Cnt = (int)result.getCount();
                                        break;

                                    case 1007:
                                        UserDataMgr.instance.userGameInfo.wbox3_Cnt = (int)result.getCount();
                                        break;
                                    case 1008:
                                        UserDataMgr.instance.userGameInfo.pbox1_Cnt = (int)result.getCount();
                                        break;

                                    case 1009:
                                        UserDataMgr.instance.userGameInfo.pbox2_Cnt = (int)result.getCount();
                                        break;

                                    case 1010:
                                        UserDataMgr.instance.userGameInfo.pbox3_Cnt = (int)result.getCount();
                                        break;
                                    case 1011:
                                        UserDataMgr.instance.userGameInfo.tbox1_Cnt = (int)result.getCount();
                                        break;

                                    case 1012:
                                        UserDataMgr.instance.userGameInfo.tbox2_Cnt = (int)result.getCount();
                                        break;

                                    case 1013:
                                        UserDataMgr.instance.userGameInfo.tbox3_Cnt = (int)result.getCount();
                                        break;

                                    case 1014:
                                        UserDataMgr.instance.userGameInfo.tbox4_Cnt = (int)result.getCount();
                                        break;

                                    case 1015:
                                        UserDataMgr.instance.userGameInfo.tbox5_Cnt = (int)result.getCount();
                                        break;
                                    case 1016:
                                        UserDataMgr.instance.userGameInfo.aboxFire_Cnt = (int)result.getCount();
                                        break;

                                    case 1017:
                                        UserDataMgr.instance.userGameInfo.aboxIce_Cnt = (int)result.getCount();
                                        break;

                                    case 1018:
                                        UserDataMgr.instance.userGameInfo.aboxThunder_Cnt = (int)result.getCount();
                                        break;

                                    case 1019:
                                        UserDataMgr.instance.userGameInfo.aboxPoison_Cnt = (int)result.getCount();
                                        break;

                                    case 1020:
                                        UserDataMgr.instance.userGameInfo.itemAED_Cnt = (int)result.getCount();
                                        break;

                                    case 1021:
                                        UserDataMgr.instance.userGameInfo.itemBOMB_Cnt = (int)result.getCount();
                                        break;

                                    case 1022:
                                        UserDataMgr.instance.userGameInfo.itemMONEY_Cnt = (int)result.getCount();
                                        break;

                                    case 1023:
                                        UserDataMgr.instance.userGameInfo.itemEXP_Cnt = (int)result.getCount();
                                        break;

                                    case 1101:
                                        UserDataMgr.instance.userGameInfo.pveScore = (int)result.getCount();
                                        break;

                                    case 1102:
                                        UserDataMgr.instance.userGameInfo.pveWave = (int)result.getCount();
                                        break;

                                    case 1103:
                                        UserDataMgr.instance.userGameInfo.pvpScore = (int)result.getCount();
                                        break;

                                    case 1104:
                                        UserDataMgr.instance.userGameInfo.pvpPlayCount = (int)result.getCount();
                                        break;

                                    case 1105:
                                        UserDataMgr.instance.userGameInfo.pvpWinCount = (int)result.getCount();
                                        break;
                                    case 1106:
                                        UserDataMgr.instance.userGameInfo.pveReward = (int)result.getCount();
                                        break;
                                    case 1107:
                                        UserDataMgr.instance.userGameInfo.pvpReward = (int)result.getCount();
                                        break;

                                }
                                break;
                            case 2:
                                switch (result.getId())
                                {
                                    case 5:
                                        if (result.getAttr() > 0)
                                        {
                                            UserDataMgr.instance.userGameInfo.SetSlot(0, UserDataMgr.instance.userGameInfo.GetPlayerIndex(result.getAttr()));
                                        }
                                        else {
                                            UserDataMgr.instance.userGameInfo.SetSlot(0, -1);

                                        }
                                        break;

                                    case 6:
                                        if (result.getAttr() > 0)
                                        {
                                            UserDataMgr.instance.userGameInfo.SetSlot(1, UserDataMgr.instance.userGameInfo.GetPlayerIndex(result.getAttr()));
                                        }
                                        else
                                        {
                                            UserDataMgr.instance.userGameInfo.SetSlot(1, -1);
                                        }
                                        break;

                                    case 7:
                                        if (result.getAttr() > 0)
                                        {
                                            UserDataMgr.instance.userGameInfo.SetSlot(2, UserDataMgr.instance.userGameInfo.GetPlayerIndex(result.getAttr()));
                                        }
                                        else
                                        {
                                            UserDataMgr.instance.userGameInfo.SetSlot(2, -1);
                                        }
                                        break;

                                    case 8:
                                        if (result.getAttr() > 0)
                                        {
                                            UserDataMgr.instance.userGameInfo.SetSlot(3, UserDataMgr.instance.userGameInfo.GetPlayerIndex(result.getAttr()));
                                        }
                                        else
                                        {
                                            UserDataMgr.instance.userGameInfo.SetSlot(3, -1);
                                        }
                                        break;
                                }
                                break;
                            case 4:
                                if (UserDataMgr.instance.userGameInfo.missionList.ContainsKey(result.getId()))
                                {
                                    UserDataMgr.instance.userGameInfo.missionList[result.getId()] = result.getAttr();
                                }
                                else
                                {
                                    UserDataMgr.instance.userGameInfo.missionList.Add(result.getId(), result.getAttr());
                                }
                                break;
                            case 3:
                                UserDataMgr.instance.userGameInfo.playData[result.getId()] = (int)result.getCount();
                                break;
                            case 13:
                                if (UserDataMgr.instance.userGameInfo.achievementInfo.ContainsKey(result.getId() - 10000))
                                {
                                    if (result.getCount() > 0)
                                    {
                                        UserDataMgr.instance.userGameInfo.achievementInfo[result.getId() - 10000].reward = true;
                                    }
                                    else
                                    {
                                        UserDataMgr.instance.userGameInfo.achievementInfo[result.getId() - 10000].reward = false;
                                    }
                                }
                                break;
                        }
                    }
                }
                break;

            case "userdata":
                SendUserInfo();
                UserDataMgr.instance.userInfo.userNickname = ((UserDataPacket)packet).getNickName();
                break;

            case "gameinfo":
                if (((GameInfoPacket)packet).getGameVer() > 0)
                {
                    gameServerIP = ((GameInfoPacket)packet).getDownUrl();
                    int index_ip = gameServerIP.LastIndexOf(':');
                    _gamePort = int.Parse(gameServerIP.Substring(index_ip + 1));
                    gameServerIP = gameServerIP.Substring(0, index_ip);
                    SendProtocalMSG("OnRecvGameServerInfo");
                }
                else
                {
                    NoticePopup.instance.NoticeBtnExit = ((GameInfoPacket)packet).getDownUrl();
                }
                break;

            case "shopinfos":
                {
                    UserDataMgr.instance.shopItems.Clear();
                    for (int i = 0; i < ((ShopInfosPacket)packet).getItemCount(); i++)
                    {
                        ShopInfosPacket.Shop result = ((ShopInfosPacket)packet).getResult(i);
                        ShopItem item = new ShopItem();
                        item.uid = result.getIdx();
                        item.code = result.getCode();
                        item.name = result.getName();
                        item.price = result.getPrice();
                        JsonData jsonData = JsonMapper.ToObject(result.getDesc());
                        item.type = (int)jsonData["TYPE"];
                        if (item.type != 1) {
                            item.gameItemID = (int)jsonData["ID"];
                        }
                        int id = result.getImgurl().LastIndexOf("http");
                        if (id >= 0)
                            item.imageURL = result.getImgurl().Substring(id);
                        UserDataMgr.instance.shopItems.Add(item);                     
                    }
                    SendProtocalMSG("OnRecvShopInfo");
                }
                break;
            case "pointshopinfo":
                {
                    for (int i = 0; i < ((PointShopInfoPacket)packet).getItemCount(); i++)
                    {
                        PointShopInfoPacket.PointShop result = ((PointShopInfoPacket)packet).getPointShop(i);
                        ShopItem item = new ShopItem();
                        item.uid = result.getId();
                        item.type = result.getType();
                        item.name = result.getName();
                        item.price = result.getPrice();
                        UserDataMgr.instance.pointShopItems.Add(item.uid, item);
                    }
                }
                break;
            case "fileinfo":
                {
                    FileInfoPacket fileInfoPacket = (FileInfoPacket)packet;
                    Zombie.instance.patchList.Clear();
                    for (int i = 0; i < fileInfoPacket.getItemCount(); i++)
                    {
                        FileInfoPacket.FileInfo fileInfo = fileInfoPacket.getResult(i);
                        sPatchFileInfo info;
                        info.fileName = fileInfo.getDesc();
                        info.fileUrl = fileInfo.getUrl();
                        Zombie.instance.patchList.Add(fileInfo.getHash(), info);
                    }
                    SendProtocalMSG("OnRecvPatchInfo");
                }
                break;
            case "objectdata":
                {
                    ObjectDataPacket objectdataPacket = (ObjectDataPacket)packet;
                    for (int i = 0; i < objectdataPacket.getItemCount(); i++)
                    {
                        ObjectResult result = objectdataPacket.getResult(i);
                        switch (result.getOperator())
                        {
                            case 1:
                                randomboxResultItem.Add((int)result.getIdx());
                                break;
                            case 2:
                                break;
                        }
                    }
                }
                break;
            case "objectinfo":
                {
                    ObjectInfoPacket objectInfoPacket = (ObjectInfoPacket)packet;

                    for (int i = 0; i < objectInfoPacket.getItemCount(); i++)
                    {
                        ObjectInfo objectInfo = objectInfoPacket.getResult(i);
                        switch (objectInfo.getmObjectType())
                        {
                            case 1:
                                if (objectInfo.getmObjectName().Contains("CHAR"))
                                {
                                    int pIndex = UserDataMgr.instance.userGameInfo.GetPlayerIndex(objectInfo.getDataToInt("ID"));
                                    if (pIndex == -1)
                                    {
                                        sPlayerInfo playerInfo = ScriptableObject.CreateInstance<sPlayerInfo>();
                                        playerInfo._charID = objectInfo.getDataToInt("ID");
                                        playerInfo._exp = objectInfo.getDataToInt("EXP");
                                        playerInfo._statPoint = objectInfo.getDataToInt("STATPOINT");
                                        playerInfo._skillLevel = objectInfo.getDataToInt("S_LEVEL");
                                        playerInfo._state = objectInfo.getDataToInt("STATE");
                                        playerInfo._hpPoint = objectInfo.getDataToInt("H");
                                        playerInfo._attackPoint = objectInfo.getDataToInt("A");
                                        playerInfo._defensePoint = objectInfo.getDataToInt("D");
                                        playerInfo._criticalPoint = objectInfo.getDataToInt("C");
                                        playerInfo._speedPoint = objectInfo.getDataToInt("S");
                                        playerInfo._bulletUID = objectInfo.getDataToInt("ABOX");
                                        playerInfo._uid = (int)objectInfo.getmIdx();
                                        playerInfo._itemID = objectInfo.getmObjectName();
                                        playerInfo._jobCode = CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].job_Id; // Job_Id 가져오기
                                        playerInfo._weapon1ID = 0;
                                        playerInfo._weapon2ID = 0;
                                        playerInfo._skillID = 0;
                                        playerInfo._passiveID = -1;
                                        if (objectInfo.containsData("PASSIVE"))
                                        {
                                            playerInfo._passiveID = objectInfo.getDataToInt("PASSIVE");
                                        }
                                        playerInfo._hp = (int)(CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].health + playerInfo._hpPoint * CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].healthUp);
                                        playerInfo._attack = (int)(CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].damage + playerInfo._attackPoint * CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].damageUp);
                                        playerInfo._defence = (int)(CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].defense + playerInfo._defensePoint * CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].defenseUp);
                                        playerInfo._critical = (int)(CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].critical + playerInfo._criticalPoint * CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].criticalUp);
                                        playerInfo._speed = (int)(CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].speed + playerInfo._speedPoint * CSVLoader<CharTable>.instance.GetData()[playerInfo._charID].speedUp);

                                        for (int j = 1; j <= 40; j++)
                                        {
                                            if (CSVLoader<ExpTable>.instance.GetData()[j].Exp <= playerInfo._exp)
                                            {
                                                if (!CSVLoader<ExpTable>.instance.GetData().ContainsKey(j + 1) || CSVLoader<ExpTable>.instance.GetData()[j + 1].Exp > playerInfo._exp)
                                                {
                                                    playerInfo._level = j;
                                                    playerInfo._statPoint = j - 1;
                                                    playerInfo._statPoint -= (playerInfo._attackPoint + playerInfo._criticalPoint + playerInfo._defensePoint + playerInfo._hpPoint + playerInfo._speedPoint);
                                                    break;
                                                }
                                            }
                                        }

                                        if (playerInfo._skillLevel == 0)
                                            playerInfo._skillLevel = 1;

                                        if (playerInfo._skillLevel > 0)
                                        {
                                            foreach (KeyValuePair<int, SkillTable.sData> skill in CSVLoader<SkillTable>.instance.GetData())
                                            {
                                                if (skill.Value.charID == playerInfo._charID && skill.Value.level == playerInfo._skillLevel)
                                                {
                                                    playerInfo._skillID = skill.Key;
                                                    break;
                                                }
                                            }
                                        }
                                        UserDataMgr.instance.userGameInfo.AddPlayer(playerInfo);
                                    }
                                    else
                                    {
                                        int cID = UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._charID;
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._exp = objectInfo.getDataToInt("EXP");
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._statPoint = objectInfo.getDataToInt("STATPOINT");
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._skillLevel = objectInfo.getDataToInt("S_LEVEL");
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._state = objectInfo.getDataToInt("STATE");
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._hpPoint = objectInfo.getDataToInt("H");
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._attackPoint = objectInfo.getDataToInt("A");
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._defensePoint = objectInfo.getDataToInt("D");
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._criticalPoint = objectInfo.getDataToInt("C");
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._speedPoint = objectInfo.getDataToInt("S");
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._bulletUID = objectInfo.getDataToInt("ABOX");
                                        if (objectInfo.containsData("PASSIVE"))
                                        {
                                            UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._passiveID = objectInfo.getDataToInt("PASSIVE");
                                        }
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._hp = (int)(CSVLoader<CharTable>.instance.GetData()[cID].health + UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._hpPoint * CSVLoader<CharTable>.instance.GetData()[cID].healthUp);
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._attack = (int)(CSVLoader<CharTable>.instance.GetData()[cID].damage + UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._attackPoint * CSVLoader<CharTable>.instance.GetData()[cID].damageUp);
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._defence = (int)(CSVLoader<CharTable>.instance.GetData()[cID].defense + UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._defensePoint * CSVLoader<CharTable>.instance.GetData()[cID].defenseUp);
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._critical = (int)(CSVLoader<CharTable>.instance.GetData()[cID].critical + UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._criticalPoint * CSVLoader<CharTable>.instance.GetData()[cID].criticalUp);
                                        UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._speed = (int)(CSVLoader<CharTable>.instance.GetData()[cID].speed + UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._speedPoint * CSVLoader<CharTable>.instance.GetData()[cID].speedUp);

                                        for (int j = 1; j <= 40; j++)
                                        {
                                            if (CSVLoader<ExpTable>.instance.GetData()[j].Exp <= UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._exp)
                                            {
                                                if (!CSVLoader<ExpTable>.instance.GetData().ContainsKey(j + 1) || CSVLoader<ExpTable>.instance.GetData()[j + 1].Exp > UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._exp)
                                                {
                                                    UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._level = j;
                                                    UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._statPoint = j - 1;
                                                    UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._statPoint -= (UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._attackPoint + UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._criticalPoint + UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._defensePoint + UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._hpPoint + UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._speedPoint);
                                                    break;
                                                }
                                            }
                                        }
                                        if (UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._skillLevel == 0)
                                        {
                                            UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._skillLevel = 1;
                                        }

                                        if (UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._skillLevel > 0)
                                        {
                                            foreach (KeyValuePair<int, SkillTable.sData> skill in CSVLoader<SkillTable>.instance.GetData())
                                            {
                                                if (skill.Value.charID == UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._charID && skill.Value.level == UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._skillLevel)
                                                {
                                                    UserDataMgr.instance.userGameInfo.GetPlayer(pIndex)._skillID = skill.Key;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case 2:
                                WeaponItem weaponItem = ScriptableObject.CreateInstance<WeaponItem>();
                                weaponItem.objectID = objectInfo.getmObjectName();
                                weaponItem._weaponID = objectInfo.getDataToInt("ID");
                                weaponItem._useUID = objectInfo.getDataToInt("CHARID");
                                weaponItem._ATT = objectInfo.getDataToInt("A") / 100f;
                                weaponItem._AMMO = objectInfo.getDataToInt("AM") / 100f;
                                weaponItem._CRI = objectInfo.getDataToInt("C") / 100f;
                                weaponItem._ROF = objectInfo.getDataToInt("R") / 100f;
                                weaponItem._RANGE = objectInfo.getDataToInt("D") / 100f;
                                if (objectInfo.containsData("GRADE")) {
                                    weaponItem.grade = objectInfo.getDataToInt("GRADE");
                                }
                                if (objectInfo.containsData("RANK")) {
                                   weaponItem.rank = objectInfo.getDataToInt("RANK");
                                }
                                weaponItem.uID = (int)objectInfo.getmIdx();
                                if (!UserDataMgr.instance.userGameInfo.itemInfo.ContainsKey(weaponItem.uID))
                                {
                                    UserDataMgr.instance.userGameInfo.itemInfo.Add(weaponItem.uID, weaponItem);
                                }
                                else
                                {
                                    UserDataMgr.instance.userGameInfo.itemInfo[weaponItem.uID] = weaponItem;
                                }
                                break;
                            case 8:
                                MIssionTileInfo info = new MIssionTileInfo();
                                info._AreaNum = objectInfo.getDataToInt("AREANUM");
                                info._MapID = objectInfo.getDataToInt("MAPID");
                                info._TypeID = objectInfo.getDataToInt("TYPEID");
                                info._Level = objectInfo.getDataToInt("LEVEL");
                                info._UID = (int)objectInfo.getmIdx();
                                if (!UserDataMgr.instance.missionInfo.ContainsKey(info._UID))
                                {
                                    Zombie.instance._MissionInfoSet = true;
                                    UserDataMgr.instance.missionInfo.Add(info._UID, info);
                                }
                                break;
                            case 6:
                                UserDataMgr.instance.userGameInfo.HeratTimeUID = objectInfo.getmIdx();
                                break;
                            case 7:
                                UserDataMgr.instance.userGameInfo.missionTimeUID = objectInfo.getmIdx();
                                break;
                            case 9:
                                DispatchInfo Sinfo = new DispatchInfo();
                                Sinfo._CTime = objectInfo.getDataToLong("CTIME");
                                Sinfo._DTime = objectInfo.getDataToInt("DTIME");
                                Sinfo._SquadID = objectInfo.getDataToInt("SQUADID");
                                Sinfo._ResultID = objectInfo.getDataToInt("RESULTID");
                                Sinfo._Level = objectInfo.getDataToInt("LEVEL");
                                Sinfo._UID = (int)objectInfo.getmIdx();
                                if (!UserDataMgr.instance.dispatchInfo.ContainsKey(Sinfo._UID))
                                {
                                    UserDataMgr.instance.dispatchInfo.Add(Sinfo._UID, Sinfo);                                 
                                }
                                SendProtocalMSG("OnRecvDispatchInfoReset");
                                break;
                            case 3:
                                break;
                            case 4:
                                PartsItem partsItem = ScriptableObject.CreateInstance<PartsItem>();
                                partsItem.objectID = objectInfo.getmObjectName();
                                partsItem._partsID = objectInfo.getDataToInt("ID");
                                if (objectInfo.containsData("TYPE")) {
                                    partsItem._partsType = objectInfo.getDataToInt("TYPE");
                                } else {
                                    partsItem._partsType = CSVLoader<PartsTable>.instance.GetData()[partsItem._partsID].type;
                                }
                                partsItem._useUID = objectInfo.getDataToInt("WEAPONUID");
                                partsItem._value = objectInfo.getDataToInt("VALUE") / 100f;
                                partsItem.grade = objectInfo.getDataToInt("GRADE");
                                if (objectInfo.containsData("RANK"))
                                {
                                    partsItem.rank = objectInfo.getDataToInt("RANK");
                                }
                                partsItem.uID = (int)objectInfo.getmIdx();
                                if (!UserDataMgr.instance.userGameInfo.itemInfo.ContainsKey(partsItem.uID))
                                {
                                    UserDataMgr.instance.userGameInfo.itemInfo.Add(partsItem.uID, partsItem);
                                }
                                else
                                {
                                    UserDataMgr.instance.userGameInfo.itemInfo[partsItem.uID] = partsItem;
                                }
                                break;
                            case 5:
                                TalismanItem talismanItem = ScriptableObject.CreateInstance<TalismanItem>();
                                talismanItem.objectID = objectInfo.getmObjectName();
                                talismanItem._talismanID = objectInfo.getDataToInt("ID");
                                if (objectInfo.containsData("USEUID"))
                                {
                                    talismanItem._useUID = objectInfo.getDataToInt("USEUID");
                                }
                                else
                                {
                                    talismanItem._useUID = 0;
                                }
                                if (CSVLoader<TalismanStatTable>.instance.GetData().ContainsKey(talismanItem._talismanID)) {
                                    talismanItem._hp = CSVLoader<TalismanStatTable>.instance.GetData()[talismanItem._talismanID].hp;
                                    talismanItem._def = CSVLoader<TalismanStatTable>.instance.GetData()[talismanItem._talismanID].def;
                                    talismanItem._att = CSVLoader<TalismanStatTable>.instance.GetData()[talismanItem._talismanID].cbt;
                                    talismanItem._agi = CSVLoader<TalismanStatTable>.instance.GetData()[talismanItem._talismanID].agi;
                                    talismanItem._cri = CSVLoader<TalismanStatTable>.instance.GetData()[talismanItem._talismanID].mrk;
                                }
                                talismanItem.grade = objectInfo.getDataToInt("GRADE");
                                if (objectInfo.containsData("RANK"))
                                {
                                    talismanItem.rank = objectInfo.getDataToInt("RANK");
                                }
                                else
                                {
                                    talismanItem.rank = 1;
                                }
                                talismanItem.uID = (int)objectInfo.getmIdx();
                                if (!UserDataMgr.instance.userGameInfo.itemInfo.ContainsKey(talismanItem.uID))
                                {
                                    UserDataMgr.instance.userGameInfo.itemInfo.Add(talismanItem.uID, talismanItem);
                                }
                                else
                                {
                                    UserDataMgr.instance.userGameInfo.itemInfo[talismanItem.uID] = talismanItem;
                                }
                                break;
                        }
                    }
                }
                break;
            case "ranksdata":
                break;
            case "ranksinfo":
                {
                    RankInfoPacket rankInfoPacket = (RankInfoPacket)packet;
                    int rankType = (int)rankInfoPacket.getTagObject();
                    if(rankType == 1)
                    {
                        E_NORDEREN_RANK_FUNC eFunc = (E_NORDEREN_RANK_FUNC)Enum.Parse(typeof(E_NORDEREN_RANK_FUNC), packet.getTag());
                        switch (eFunc)
                        {
                            case E_NORDEREN_RANK_FUNC.OnRecvMyScoreInfo:
                                UserDataMgr.instance.userGameInfo.pveTotalRank = rankInfoPacket.getRankMaxCount();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pveScore = (int)result.getPoint();
                                }
                                break;
                            case E_NORDEREN_RANK_FUNC.OnRecvMyRankInfo:
                                UserDataMgr.instance.userGameInfo.pveTotalRank = rankInfoPacket.getRankMaxCount();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pveRank = result.getRank();
                                }
                                break;
                            case E_NORDEREN_RANK_FUNC.OnRecvBackMyScoreInfo:
                                UserDataMgr.instance.userGameInfo.pveTotalRankBack = rankInfoPacket.getRankMaxCount();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pveScoreBack = (int)result.getPoint();
                                }
                                break;
                            case E_NORDEREN_RANK_FUNC.OnRecvBackMyRankInfo:
                                UserDataMgr.instance.userGameInfo.pveTotalRankBack = rankInfoPacket.getRankMaxCount();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pveScoreBack = (int)result.getPoint();
                                    UserDataMgr.instance.userGameInfo.pveRankBack = result.getRank();
                                }
                                break;
                            case E_NORDEREN_RANK_FUNC.OnRecvRankInfo:
                                UserDataMgr.instance.userGameInfo.pveTotalRank = rankInfoPacket.getRankMaxCount();
                                UserDataMgr.instance.userGameInfo.pveWorldRank.Clear();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pveWorldRank.Add(result);
                                }
                                break;
                            case E_NORDEREN_RANK_FUNC.OnRecvFriendRankInfo:
                                UserDataMgr.instance.userGameInfo.pveTotalRank = rankInfoPacket.getRankMaxCount();
                                UserDataMgr.instance.userGameInfo.pveFriendRank.Clear();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pveFriendRank.Add(result);
                                }
                                break;
                        }
                    }
                    else
                    {
                        E_NORDEREN_RANK_FUNC eFunc = (E_NORDEREN_RANK_FUNC)Enum.Parse(typeof(E_NORDEREN_RANK_FUNC), packet.getTag());
                        switch (eFunc)
                        {
                            case E_NORDEREN_RANK_FUNC.OnRecvMyScoreInfo:
                                UserDataMgr.instance.userGameInfo.pvpTotalRank = rankInfoPacket.getRankMaxCount();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pvpScore = (int)result.getPoint();
                                }
                                break;
                            case E_NORDEREN_RANK_FUNC.OnRecvMyRankInfo:
                                UserDataMgr.instance.userGameInfo.pvpTotalRank = rankInfoPacket.getRankMaxCount();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pvpRank = result.getRank();
                                }
                                break;
                            case E_NORDEREN_RANK_FUNC.OnRecvBackMyScoreInfo:
                                UserDataMgr.instance.userGameInfo.pvpTotalRankBack = rankInfoPacket.getRankMaxCount();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pvpScoreBack = (int)result.getPoint();
                                }
                                break;
                            case E_NORDEREN_RANK_FUNC.OnRecvBackMyRankInfo:
                                UserDataMgr.instance.userGameInfo.pvpTotalRankBack = rankInfoPacket.getRankMaxCount();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pvpScoreBack = (int)result.getPoint();
                                    UserDataMgr.instance.userGameInfo.pvpRankBack = result.getRank();
                                }
                                break;
                            case E_NORDEREN_RANK_FUNC.OnRecvRankInfo:
                                UserDataMgr.instance.userGameInfo.pvpTotalRank = rankInfoPacket.getRankMaxCount();
                                UserDataMgr.instance.userGameInfo.pvpWorldRank.Clear();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pvpWorldRank.Add(result);
                                }
                                break;
                            case E_NORDEREN_RANK_FUNC.OnRecvFriendRankInfo:
                                UserDataMgr.instance.userGameInfo.pvpTotalRank = rankInfoPacket.getRankMaxCount();
                                UserDataMgr.instance.userGameInfo.pvpFriendRank.Clear();
                                for (int i = 0; i < rankInfoPacket.getItemCount(); i++)
                                {
                                    RankInfoPacket.Rank result = rankInfoPacket.getRank(i);
                                    UserDataMgr.instance.userGameInfo.pvpFriendRank.Add(result);
                                }
                                break;
                        }
                    }
                }
                break;
        }
        if (packet.getTag() != string.Empty)
        {
            SendProtocalMSG(packet.getTag());
        }
    }
    #endregion
}
