/*
 * Runs the survival room lobby. The player picks one of four consumables (two items and two
 * boosters) to see its price, name and description, or to buy it. The player also chooses which of
 * them to bring; those choices live in the shared UserDataMgr.currentUseItem list. Every change to
 * that list goes through refreshUseItem, which rebuilds the chosen-slot display from scratch. The
 * panel also shows the squad slot icons, cycles through the mission list with wraparound, and
 * starts the game. A re-enable after a disable refreshes slots, counts and item names, and clears
 * the mission list.
 */
using Jalvalio.Packet;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Survival_Room : MonoBehaviour
{



    #region Unity_Public_Variable_Fields




    public GameObject[] playerList;
    public UILabel[] playerName;
    public UILabel[] playerLevel;
    public UILabel[] playerAward;
    public UILabel itemName;
    public UILabel itemDesc;
    public UILabel itemPrice;
    public UISprite[] playerChar;
    public UISprite[] playerClass;
    public UISprite[] squadSlot;
    public GameObject[] itemList;
    public UISprite[] useItemList;
    public UILabel[] useItemCounts;

    public UILabel[] useItemNameList;
    public UILabel[] useItemCountList;
    public UISprite[] useBoosterList;
    public UILabel[] useBoosterCounts;

    public UILabel[] useBoosterNameList;
    public UILabel[] useBoosterCountList;

    /// <summary>
    /// An index into _missionList that the previous and next buttons move with wraparound.
    /// </summary>
    private int _currentMission;

    public UISprite selectMap;

    #endregion

    #region Unity_Private_Variable_Fields

    private bool isReset = false;
    /// <summary>
    /// Cleared on each re-enable. The mission buttons index into it, so it must hold at least one
    /// entry when they are clicked.
    /// </summary>
    private List<int> _missionList = new List<int>();
    /// <summary>
    /// Until a selection is made, the selected type is revival while the product id is 0, so a
    /// purchase before any selection sends id 0.
    /// </summary>
    private ItemController.E_ITEM_TYPE _currentSelectItem = ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL;

    int _currentItemID = 0;

    #endregion

    #region Unity_Functions

    void OnEnable()
    {
        // isReset starts false, so the first enable skips this refresh.
        if(isReset)
        {
            OnRecvSlotInfo();
            OnRecvUserDataInfo();
            refreshUseItem();

            isReset = false;

            // Point shop ids 27 and 28 name the two items. The boosters use 30 for the first slot
            // and 29 for the second, matching the OnSelectBooster handlers.
            useItemNameList[0].text = MonoSingleton<UserDataMgr>.instance.pointShopItems[27].name;
            useItemNameList[1].text = MonoSingleton<UserDataMgr>.instance.pointShopItems[28].name;
            useBoosterNameList[0].text = MonoSingleton<UserDataMgr>.instance.pointShopItems[30].name;
            useBoosterNameList[1].text = MonoSingleton<UserDataMgr>.instance.pointShopItems[29].name;

            _missionList.Clear();
        }
    }

    void OnDisable()
    {
        isReset = true;
    }

    void Start()
    {
        // Empties the shared selection once, when the component first starts.
        MonoSingleton<UserDataMgr>.instance.currentUseItem.Clear();
    }

    /// <summary>
    /// Besides sending the purchase, marks the selected consumable for use if it is not already in
    /// the list.
    /// </summary>
    void OnClickBuyItem()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(_currentItemID);

        if(!MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(_currentSelectItem))
        {
            MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(_currentSelectItem);
            refreshUseItem();
        }
    }

    void OnSelectItem1(bool active)
    {
        if(active)
        {
            _currentSelectItem = ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL;
            _currentItemID = 27;
            itemPrice.text = MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].price.ToString();
            itemName.text = MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].name;
            // The description text id is the product id plus 5000, so 27 reads entry 5027.
            itemDesc.text = CSVLoader<GameTextTable>.instance.GetData()[_currentItemID+5000].desc;
        }
    }

    void OnSelectItem2(bool active)
    {
        if(active)
        {
            _currentSelectItem = ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB;
            _currentItemID = 28;
            itemPrice.text = MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].price.ToString();
            itemName.text = MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].name;
            itemDesc.text = CSVLoader<GameTextTable>.instance.GetData()[_currentItemID+5000].desc;
        }
    }

    void OnSelectBooster1(bool active)
    {
        if (active)
        {
            // The first booster maps to product 30 and the second to 29, the reverse of their slot
            // order.
            _currentSelectItem = ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP;
			_currentItemID = 30;
            itemPrice.text = MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].price.ToString();
            itemName.text = MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].name;
            itemDesc.text = CSVLoader<GameTextTable>.instance.GetData()[_currentItemID + 5000].desc;
        }
    }

    void OnSelectBooster2(bool active)
    {
        if (active)
        {
            _currentSelectItem = ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP;
            _currentItemID = 29;
            itemPrice.text = MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].price.ToString();
            itemName.text = MonoSingleton<UserDataMgr>.instance.pointShopItems[_currentItemID].name;
            itemDesc.text = CSVLoader<GameTextTable>.instance.GetData()[_currentItemID + 5000].desc;
        }
    }

    /// <summary>
    /// All four OnUse handlers follow one pattern. A checked toggle adds the type and an unchecked
    /// one removes it, each only when membership actually changes. This keeps the list free of
    /// duplicates, and the display is refreshed only on a real change.
    /// </summary>
    void OnUseItem1(bool active)
    {
        if (active)
        {
            if (!MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL))
            {
                MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL);
                refreshUseItem();
            }
        }
        else
        {
            if(MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL))
            {
                MonoSingleton<UserDataMgr>.instance.currentUseItem.Remove(ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL);
                refreshUseItem();
            }
        }
    }

    void OnUseItem2(bool active)
    {
        if (active)
        {
            if (!MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB))
            {
                MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB);
                refreshUseItem();
            }
        }
        else
        {
            if (MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB))
            {
                MonoSingleton<UserDataMgr>.instance.currentUseItem.Remove(ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB);
                refreshUseItem();
            }
        }
    }

    void OnUseBooster1(bool active)
    {
        if (active)
        {
            if (!MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP))
            {
                MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP);
                refreshUseItem();
            }
        }
        else
        {
            if (MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP))
            {
                MonoSingleton<UserDataMgr>.instance.currentUseItem.Remove(ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP);
                refreshUseItem();
            }
        }
    }

    void OnUseBooster2(bool active)
    {
        if (active)
        {
            if (!MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP))
            {
                MonoSingleton<UserDataMgr>.instance.currentUseItem.Add(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP);
                refreshUseItem();
            }
        }
        else
        {
            if (MonoSingleton<UserDataMgr>.instance.currentUseItem.Contains(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP))
            {
                MonoSingleton<UserDataMgr>.instance.currentUseItem.Remove(ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP);
                refreshUseItem();
            }
        }
    }
    /// <summary>
    /// Hides all four chosen slots, then reshows them in list order. Items fill the item slots
    /// through a_Idx and boosters fill the booster slots through b_Idx. Each index reaches at most
    /// 2 because each group has two types and the list holds no duplicates. For example, the list
    /// [EXPUP, REVIVAL] puts "booster1" in booster slot 0 and "item1" in item slot 0.
    /// </summary>
    void refreshUseItem()
    {
        int a_Idx = 0;
        int b_Idx = 0;

        useBoosterList[0].gameObject.SetActive(false);
        useBoosterList[1].gameObject.SetActive(false);
        useItemList[0].gameObject.SetActive(false);
        useItemList[1].gameObject.SetActive(false);

        useItemCounts[0].gameObject.SetActive(false);
        useItemCounts[1].gameObject.SetActive(false);
        useBoosterCounts[0].gameObject.SetActive(false);
        useBoosterCounts[1].gameObject.SetActive(false);

        // The owned counts are written here too, so every refresh also updates them.
        useItemCountList[0].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt.ToString();
        useItemCountList[1].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt.ToString();
        useBoosterCountList[0].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemEXP_Cnt.ToString();
        useBoosterCountList[1].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemMONEY_Cnt.ToString();

        for (int i = 0; i < MonoSingleton<UserDataMgr>.instance.currentUseItem.Count; ++i)
        {
            switch(MonoSingleton<UserDataMgr>.instance.currentUseItem[i])
            { 
                case ItemController.E_ITEM_TYPE.E_ITEM_Z_REVIVAL:
                    useItemCounts[a_Idx].gameObject.SetActive(true);
                    useItemCounts[a_Idx].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt.ToString();
                    useItemList[a_Idx].gameObject.SetActive(true);
                    useItemList[a_Idx++].spriteName = "item1";
                    break;
                case ItemController.E_ITEM_TYPE.E_ITEM_Z_BOMB:
                    useItemCounts[a_Idx].gameObject.SetActive(true);
                    useItemCounts[a_Idx].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt.ToString();
                    useItemList[a_Idx].gameObject.SetActive(true);
                    useItemList[a_Idx++].spriteName = "item2";
                    break;
                case ItemController.E_ITEM_TYPE.E_ITEM_Z_EXPUP:
                    useBoosterCounts[b_Idx].gameObject.SetActive(true);
                    useBoosterCounts[b_Idx].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemEXP_Cnt.ToString();
                    useBoosterList[b_Idx].gameObject.SetActive(true);
                    useBoosterList[b_Idx++].spriteName = "booster1";
                    break;
                case ItemController.E_ITEM_TYPE.E_ITEM_Z_MONEYUP:
                    useBoosterCounts[b_Idx].gameObject.SetActive(true);
                    useBoosterCounts[b_Idx].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemMONEY_Cnt.ToString();
                    useBoosterList[b_Idx].gameObject.SetActive(true);
                    useBoosterList[b_Idx++].spriteName = "booster2";
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the active mission, then picks the map picture from the mission's map id in bands: up
    /// to 11, 12 to 22, 23 to 33, and above 33. For example, map id 15 shows "multistage_2".
    /// </summary>
    void RefreshMission(int mission)
    {
        MonoSingleton<Zombie>.instance.SetMission(mission);

        if (CSVLoader<MissionTable>.instance.GetData()[mission].mapID <= 11)
        {
            selectMap.spriteName = "multistage_1";
        }

        else if (CSVLoader<MissionTable>.instance.GetData()[mission].mapID <= 22)
        {
            selectMap.spriteName = "multistage_2";
        }

        else if (CSVLoader<MissionTable>.instance.GetData()[mission].mapID <= 33)
        {
            selectMap.spriteName = "multistage_3";
        }

        else
        {
            selectMap.spriteName = "multistage_4";
        }
    }

    void OnClickMissionPre()
    {
        // Stepping back from index 0 wraps to the last mission.
        _currentMission--;
        if (_currentMission < 0)
        {
            _currentMission = _missionList.Count - 1;
        }

        RefreshMission(_missionList[_currentMission]);
    }

    void OnClickMissionNext()
    {
        // Stepping past the last mission wraps to index 0.
        _currentMission++;
        if (_currentMission >= _missionList.Count)
        {
            _currentMission = 0;
        }

        RefreshMission(_missionList[_currentMission]);
    }

    void OnRecvSlotInfo()
    {
        // Each of the four squad slots shows the sprite named "skill_" plus that slot's character
        // id.
        squadSlot[0].spriteName = "skill_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID.ToString();
        squadSlot[1].spriteName = "skill_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._charID.ToString();
        squadSlot[2].spriteName = "skill_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._charID.ToString();
        squadSlot[3].spriteName = "skill_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._charID.ToString();
    }

    void OnRecvUserDataInfo()
    {
        // Updates the owned counts, then rebuilds the chosen slots so their counts match too.
        useItemCountList[0].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt.ToString();
        useItemCountList[1].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt.ToString();
        useBoosterCountList[0].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemEXP_Cnt.ToString();
        useBoosterCountList[1].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemMONEY_Cnt.ToString();

        refreshUseItem();
    }

    void OnClickGameStart()
    {
        // Looks up the current mission's map id, then that map's prefab path. The next assignment
        // replaces this value, so the scene loaded is "game_Test".
        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        LoadingScene.instance.nextScene = "game_Test";
        // Starts loading whatever scene nextScene holds at this point.
        LoadingScene.instance.run(false);
    }
    #endregion
}
