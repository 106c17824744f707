/*
 * Drives the pre-game ready panel, which combines a point shop, mission details and a start
 * button. Each time the panel is enabled, it refreshes item prices, item names, owned counts and
 * the player's hearts, bucks and gold from the UserDataMgr singleton. OnClickBuy checks the local
 * bucks balance before sending a point-shop request. Mission labels are filled either from
 * explicit values or from the current mission held by Zombie. StartGame spends hearts, sets the
 * mission reward and type on Zombie, and starts loading the next scene.
 */
using UnityEngine;

public class UI_LOBBY_ReadyShopZone: MonoBehaviour {

    public UI_LOBBY_ShopItem[] _ShopItems = null;
    public UILabel _Location;
    public UILabel _Mission;
    public UILabel _Task;
    public UILabel _Reward;
    public UILabel _Level_Easy;
    public UILabel _Level_Normal;
    public UILabel _Level_Hard;
    public UILabel _Heart;
    public UILabel _Money;
    public UILabel _Gold;

    /// <summary>
    /// These stay -1 until SetMIssionTileInfo or SetCurrentMissionInfo runs. In this class they
    /// only feed the three mission labels.
    /// </summary>
    private int _Level = -1;
    private int _MapID = -1;
    private int _TypeID = -1;

    void OnEnable()
    {
        //// UI시 정보 갱신
        OnRecvUserDataInfo();
    }

    //// 시작시 정보 셋팅
    void OnActiveItem()
    {
        // An item whose ID is missing from pointShopItems shows a price of 0.
        foreach ( UI_LOBBY_ShopItem item in _ShopItems )
        {
            int _Itemid = item.itemID;
            int price = 0;
            if( MonoSingleton<UserDataMgr>.instance.pointShopItems.ContainsKey(_Itemid) )
            {
                price =  (int)MonoSingleton<UserDataMgr>.instance.pointShopItems[_Itemid].price;       
            }
            item._Price.text = price.ToString();
        }
    }

    //// UserInfo 셋팅
    void SetUserInfo()
    {
       _Heart.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood.ToString();       
       _Money.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks.ToString();
       _Gold.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.gold.ToString();
    }

    //// 아이템 UI갯수 셋팅
    void SetItemInfo()
    {
         foreach ( UI_LOBBY_ShopItem item in _ShopItems )
        {
             // An item whose ID matches none of the four cases keeps its current title and owned
             // text.
             switch (item.itemID)
             {
                 case (int)E_POINTSHOP_ITEM.E_AED:  // AED
                     item._Title.text = CSVLoader<GameTextTable>.instance.GetData()[60050].desc;
                     item._Own.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt.ToString();
                     break;
                 case (int)E_POINTSHOP_ITEM.E_BOMB: // 폭탄
                     item._Title.text = CSVLoader<GameTextTable>.instance.GetData()[60052].desc;
                     item._Own.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt.ToString();
                     break;
                 case (int)E_POINTSHOP_ITEM.E_COIN_BOOSTER:
                     item._Title.text = CSVLoader<GameTextTable>.instance.GetData()[60054].desc;
                     item._Own.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemMONEY_Cnt.ToString();
                     break;
                 case (int)E_POINTSHOP_ITEM.E_EXP_BOOSTER:
                     item._Title.text = CSVLoader<GameTextTable>.instance.GetData()[60056].desc;
                     item._Own.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemEXP_Cnt.ToString();
                     break;
             }
        }
    }
       

    public void Return()
    {
        
         // The panel stays open when no mission tile is set (-1) or when the selected area is the
         // mission button itself.
         if (MonoSingleton<Zombie>.instance._CurMissionTileNum == -1 || 
             MonoSingleton<Zombie>.instance._CurMissionTileBtnArea == EMissionTileBtnArea.MISSION_BTN )
        {
            return;
        }
        
        //현재 선택된 UID
        int ObjectUID = Zombie.instance.CurMissionObjectUID;
        // A valid tile is not enough; a selected object UID is also required before the buttons
        // reset and the panel hides.
        if( -1 == ObjectUID )
        {
            Debug.Log("UID is Nothing...");
            return;
        }
        
        MonoSingleton<UI_MAPZONE_TEST>.instance.ResetButtonState();
        this.gameObject.SetActive(false);
    }

    void OnRecvUserDataInfo()
    {   
        // Prices are set first, then item names and counts, then the player's currencies.
        OnActiveItem();
        SetItemInfo();
        SetUserInfo();
    }

    public void OnClickBuy(GameObject shopitem)
    {
        bool nIs_SuccessCheck = true;
        UI_LOBBY_ShopItem newItem = shopitem.GetComponent<UI_LOBBY_ShopItem>();
        // An item ID of 0 does nothing. A nonzero ID outside the four cases leaves the flag true
        // and is sent unchecked.
        if (newItem.itemID != 0)
        {
            // The thresholds are 1000 bucks for AED, 500 for bomb, 500 for coin booster and 2500
            // for EXP booster. With 700 bucks, a bomb passes and is logged and sent, while an EXP
            // booster fails and nothing is sent.
            switch((E_POINTSHOP_ITEM)newItem.itemID)
            {
                case E_POINTSHOP_ITEM.E_AED:
                    if( MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 1000 )
                    {
                        nIs_SuccessCheck = false;
                        // This break leaves the switch itself, so the analytics event is skipped
                        // and only the failure log runs below.
                        break;
                    }                    
                    
                        Zombie.instance.googleAnalytics.LogEvent("Item","Buy",
                        "Revive", 1);
                    
                        Debug.Log("googleAnalytics - Item_Buy_Revive");
                    break;
                case E_POINTSHOP_ITEM.E_BOMB:
                    if( MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 500 )
                    {
                        nIs_SuccessCheck = false;
                        break;
                    }
                
                        Zombie.instance.googleAnalytics.LogEvent("Item","Buy",
                        "Bomb", 1);
                    
                        Debug.Log("googleAnalytics - Item_Buy_Bomb");
                    break;
                case E_POINTSHOP_ITEM.E_COIN_BOOSTER:
                    if( MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 500 )
                    {
                        nIs_SuccessCheck = false;
                        break;
                    }
                    
                        Zombie.instance.googleAnalytics.LogEvent("Item","Buy",
                        "Buck Booster", 1);
                    
                        Debug.Log("googleAnalytics - Item_Buy_Buck Booster");
                    break;
                case E_POINTSHOP_ITEM.E_EXP_BOOSTER:
                    if( MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 2500 )
                    {
                        nIs_SuccessCheck = false;
                        break;
                    }
                
                        Zombie.instance.googleAnalytics.LogEvent("Item","Buy",
                        "Exp Booster", 1);
                    
                        Debug.Log("googleAnalytics - Item_Buy_Exp Booster");
                    break;
            }

            // Only the local balance is checked here; the request goes out with just the item ID.
            if(nIs_SuccessCheck)
                MonoSingleton<NordeRenProtocol>.instance.SendPointShop(newItem.itemID);
            else
                Debug.Log("Not Bucks!!!!!!!!!!!");
        }       
    }

    //// 미션에 관련된 타일 정보 셋팅
    public void SetMIssionTileInfo(int level, int mapid, int typeid)
    {
        // The labels show the raw numeric IDs and level, not text looked up from tables.
        _Level = level;
        _MapID = mapid;
        _TypeID = typeid;
        _Location.text = _MapID.ToString() ;
        _Mission.text = _TypeID.ToString() ;
        _Task.text = _Level.ToString() ;
    }

    //// 미션에 관련된 정보 셋팅
    public void SetCurrentMissionInfo()
    {
        // This reads the mission that Zombie currently holds; the level enum is converted to its
        // integer value.
        _Level = (int)Zombie.instance._CurMissionLevel;
        _MapID = Zombie.instance._CurMissionMapID;
        _TypeID = Zombie.instance._CurMissionTypeID;
        _Location.text = _MapID.ToString();
        _Mission.text = _TypeID.ToString() ;
        _Task.text = _Level.ToString() ;
    }

    public void StartGame()
    {
        // The heart check uses the local cannedFood value, and both branches consume
        // NecessaryHeartCnt. At or above MaxHeartCnt, the SetHeartTime coroutine starts on Zombie.
        // Below it, the remaining time and start time are recorded instead. For example, with a
        // need of 1 and a max of 5: 5 hearts start the coroutine, 3 record the times, and 0 go to
        // the else branch.
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= Zombie.instance.NecessaryHeartCnt)
        {
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= Zombie.instance.MaxHeartCnt)
            {
                MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_CANFOOD, Zombie.instance.NecessaryHeartCnt);
                Zombie.instance.StartCoroutine(Zombie.instance.SetHeartTime());
            }
            else
            {
                MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_CANFOOD, Zombie.instance.NecessaryHeartCnt);
                Zombie.instance._GameStartRemainTime = UI_COMMON.instance._CurRemainTime;
                Zombie.instance._GameStartTime = System.DateTime.Now;
            }

            // The level, map ID and type ID are copied out first, and the level is written back as
            // the MISSION_LEVEL enum.
            int level = (int)Zombie.instance._CurMissionLevel;
            int mapid = Zombie.instance._CurMissionMapID;
            int typeid = Zombie.instance._CurMissionTypeID;

            {
                Zombie.instance._CurMissionLevel = (Zombie.MISSION_LEVEL)level;
                // The type ID indexes MissionTypeTable rows, so it must be a key in that table.
                // The reward and type text come from the same row.
                int reward = CSVLoader<MissionTypeTable>.instance.GetData()[typeid].Reward;
                Zombie.instance.MissionRewardID = reward;
                Zombie.instance.SetMission(324);

                int textcode = CSVLoader<MissionTypeTable>.instance.GetData()[typeid].TypeText;
                // TypeText is stored as the random mission type, and its name becomes the
                // analytics label.
                Zombie.instance._CurMissionType = (Zombie.RANDOMMISSION_TYPE)textcode;
                
                    Zombie.instance.googleAnalytics.LogEvent("Gameplay","Single play",
                    Zombie.instance._CurMissionType.ToString(), 1);
                
                    Debug.Log("googleAnalytics - Gameplay_Single play_"+Zombie.instance._CurMissionType.ToString());
                
                LoadingScene.instance.nextScene = CSVLoader<MissionMapTable>.instance.GetData()[mapid].MapSceneName;

                LoadingScene.instance.nextScene = "game_Test";
                // The panel hides itself right after the load starts.
                LoadingScene.instance.run(false);
                this.gameObject.SetActive(false);
            }                      
        }
        else
        {
            Debug.Log("하트가 부족해!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            // Without enough hearts, nothing is consumed. Only the notice message is set and the
            // panel closes.
            NoticePopup.instance.Lack_Heart_MSG = "Looks like you need more Heart to buy equipment. Do you wish to buy more?";
            this.gameObject.SetActive(false);
        }      
    }
}
