/*
 * Drives the shop screen as a singleton, covering four tabs whose buttons and toggles switch
 * together, a purchase handler for each shop entry, store billing calls and the item reveal popup.
 * Each tab change first hides every button and clears every toggle, then turns on one category.
 * Point shop buttons check the user's gold or bucks against a fixed threshold. They hand
 * NoticePopup either a shortage message or a shop id plus confirm text. Real money buttons map a
 * BILLINGITEM_TYPE through BillingItemID to a store product id for GoogleIAB, and
 * ShowItemInfoPopup fills UI_ITEM_POPUP before activating it.
 */
using UnityEngine;


public class UI_SHOP : MonoSingleton<UI_SHOP>
{

    public GameObject[] ItemShopBtns;
    public GameObject[] GoldShopBtns;
    public GameObject[] BucksShopBtns;
    public GameObject[] HeartShopBtns;
    public UIToggle _Btn_Item;
    public UIToggle _Btn_Gold;
    public UIToggle _Btn_Bucks;
    public UIToggle _Btn_Heart;

    /// <summary>
    /// When this is true at OnEnable, it is cleared and the tab already open is kept instead of
    /// resetting to ITEM.
    /// </summary>
    public bool _IsAtOneGo;
    /// <summary>
    /// Indexed by (int)BILLINGITEM_TYPE, so its order must match that enum. Slot 0 is empty for
    /// NONE, and GOLD_30 (value 2) maps to "gold_30".
    /// </summary>
    string[] BillingItemID = new string[] { string.Empty, "gold_10", "gold_30", "gold_60", "gold_90" };
    string _PurchasItemID = string.Empty;

    /// <summary>
    /// Holds the product id of the last purchase started by PurchaseItem; ConsumeItem does not
    /// change it.
    /// </summary>
    public string PurchasItemID
    {
        get
        {
            return _PurchasItemID;
        }
        set
        {
            _PurchasItemID = value;
        }
    }


    /// <summary>
    /// Must carry a UI_ITEM_POPUP component, which ShowItemInfoPopup fetches.
    /// </summary>
    public GameObject _UIITEMPOPUP;


    void Start()
    {
        OpenShopItemBtn(SHOPTYPE.ITEM);
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so a fresh shop opens the ITEM
    /// tab here and again in Start.
    /// </summary>
    void OnEnable()
    {
        if (_IsAtOneGo)
        {
            _IsAtOneGo = false;
        }
        else
        {
            OpenShopItemBtn(SHOPTYPE.ITEM);
        }
    }

    public void AtOneGo(SHOPTYPE type)
    {
        // Opens the requested tab at once; the flag is left false, so the next OnEnable resets the
        // shop to ITEM.
        _IsAtOneGo = false;
        OpenShopItemBtn(type);
    }

    /// <summary>
    /// Every tab change passes through here first, so afterwards only one category's buttons and
    /// one toggle are on.
    /// </summary>
    void CloseAllBtn()
    {
        for (int i = 0; i < ItemShopBtns.Length; i++)
        {
            ItemShopBtns[i].SetActive(false);
        }
        for (int i = 0; i < GoldShopBtns.Length; i++)
        {
            GoldShopBtns[i].SetActive(false);
        }
        for (int i = 0; i < BucksShopBtns.Length; i++)
        {
            BucksShopBtns[i].SetActive(false);
        }
        for (int i = 0; i < HeartShopBtns.Length; i++)
        {
            HeartShopBtns[i].SetActive(false);
        }
        _Btn_Item.value = false;
        _Btn_Gold.value = false;
        _Btn_Bucks.value = false;
        _Btn_Heart.value = false;
    }

    public void OpenShopBucks()
    {
        OpenShopItemBtn(SHOPTYPE.BUCKS);
    }
    public void OpenShopGold()
    {
        OpenShopItemBtn(SHOPTYPE.GOLD);
    }
    public void OpenShopHeart()
    {
        OpenShopItemBtn(SHOPTYPE.HEART);
    }
    public void OpenShopItem()
    {
        OpenShopItemBtn(SHOPTYPE.ITEM);
    }
    void OpenShopItemBtn(SHOPTYPE type)
    {
        CloseAllBtn();
        switch (type)
        {
            case SHOPTYPE.ITEM:
                _Btn_Item.value = true;
                // The item tab turns on exactly the first three ItemShopBtns, so that array needs
                // at least three entries, and any further ones stay hidden. The other tabs turn on
                // their whole array.
                for (int i = 0; i < 3; i++)
                {
                    ItemShopBtns[i].SetActive(true);
                }
                break;
            case SHOPTYPE.GOLD:
                _Btn_Gold.value = true;
                for (int i = 0; i < GoldShopBtns.Length; i++)
                {
                    GoldShopBtns[i].SetActive(true);
                }
                break;
            case SHOPTYPE.BUCKS:
                _Btn_Bucks.value = true;

                for (int i = 0; i < BucksShopBtns.Length; i++)
                {
                    BucksShopBtns[i].SetActive(true);
                }
                break;
            case SHOPTYPE.HEART:
                _Btn_Heart.value = true;

                for (int i = 0; i < HeartShopBtns.Length; i++)
                {
                    HeartShopBtns[i].SetActive(true);
                }
                break;
        }

    }

    #region 실제 금액으로 구매하는건 정해진 금액으로만 살 수 있기에 함수 나눔
    /// <summary>
    /// Each gold button sends its own fixed cash item code with an empty second argument.
    /// </summary>
    public void BuyGold1()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendBuyCashItem("4", string.Empty);
    }
    public void BuyGold2()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendBuyCashItem("5", string.Empty);
    }
    public void BuyGold3()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendBuyCashItem("6", string.Empty);
    }
    public void BuyGold4()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendBuyCashItem("7", string.Empty);
    }

    #endregion
    #region 화폐 구매는 개별적으로 구매해야 하기에 함수 나눔
    /// <summary>
    /// The check is strict, so a user holding exactly the threshold passes: 10 gold is enough here.
    /// The gold thresholds for the four bucks packs are 10, 25, 75 and 150.
    /// </summary>
    public void BuyBucksItem1()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.gold < 10)
        {
            // On a shortage only the message is set, and PointShopID keeps its previous value.
            NoticePopup.instance.Lack_Gold_MSG = "Looks like you need more Gold to buy equipment. Do you wish to buy more?";
        }
        else
        {
            // The shop id is stored before the confirm text, the same order every point purchase
            // below uses.
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_BUCKS_5000;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ 5000 BUCKS ]";
        }
    }
    public void BuyBucksItem2()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.gold < 25)
        {
            NoticePopup.instance.Lack_Gold_MSG = "Looks like you need more Gold to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_BUCKS_12500;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ 12500 BUCKS ]";
        }
    }
    public void BuyBucksItem3()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.gold < 75)
        {
            NoticePopup.instance.Lack_Gold_MSG = "Looks like you need more Gold to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_BUCKS_37500;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ 37500 BUCKS ]";
        }
    }
    public void BuyBucksItem4()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.gold < 150)
        {
            NoticePopup.instance.Lack_Gold_MSG = "Looks like you need more Gold to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_BUCKS_75000;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ 75000 BUCKS ]";
        }
    }
    #endregion
    #region 하트 구매는 개별적으로 구매해야 하기에 함수 나눔
    /// <summary>
    /// Heart packs check bucks instead of gold, with thresholds of 100, 500, 1000 and 1500.
    /// </summary>
    public void BuyHeartItem1()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 100)
        {
            NoticePopup.instance.Lack_Bucks_MSG = "Looks like you need more Z-Bucks to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_CANFOOD_10;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ 10 HEART ]";
        }
    }
    public void BuyHeartItem2()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 500)
        {
            NoticePopup.instance.Lack_Bucks_MSG = "Looks like you need more Z-Bucks to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_CANFOOD_50;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ 50 HEART ]";
        }
    }
    public void BuyHeartItem3()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 1000)
        {
            NoticePopup.instance.Lack_Bucks_MSG = "Looks like you need more Z-Bucks to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_CANFOOD_100;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ 100 HEART ]";
        }
    }
    public void BuyHeartItem4()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 1500)
        {
            NoticePopup.instance.Lack_Bucks_MSG = "Looks like you need more Z-Bucks to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_CANFOOD_150;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ 150 HEART ]";
        }
    }
    #endregion
    #region Point로 구매하는 랜덤 무기 상자
    /// <summary>
    /// The weapon, parts and talisman boxes each check for 1000 bucks and differ only in shop id
    /// and label.
    /// </summary>
    public void BuyItemWeapon1()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 1000)
        {
            NoticePopup.instance.Lack_Bucks_MSG = "Looks like you need more Z-Bucks to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_RANDOM_WEAPON1;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ WEAPON BOX ]";
        }
    }
    #endregion
    #region Point로 구매하는 랜덤 파츠 상자
    public void BuyItemParts1()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 1000)
        {
            NoticePopup.instance.Lack_Bucks_MSG = "Looks like you need more Z-Bucks to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_RANDOM_PARTS1;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ PARTS BOX ]";
        }
    }
    #endregion
    #region Point로 구매하는 랜덤 탈리스만 상자
    public void BuyItemTalisman1()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks < 1000)
        {
            NoticePopup.instance.Lack_Bucks_MSG = "Looks like you need more Z-Bucks to buy equipment. Do you wish to buy more?";
        }
        else
        {
            NoticePopup.instance.PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_RANDOM_TALISMAN1;
            NoticePopup.instance.Buy_Confirm_MSG = "Confirmation Required.\n Do you want to buy this item?\n\n [ TALISMAN BOX ]";
        }
    }
    #endregion

    /// <summary>
    /// Activates the popup without filling it, so it shows whatever text and sprites it last held.
    /// </summary>
    public void TestBtn()
    {
        _UIITEMPOPUP.SetActive(true);
    }

    public void ShowItemInfoPopup(int id, int atk, int amm, int cri, int rng, E_NORDEREN_OBJECT_TYPE e_norderen_object_type)
    {
        // The data is set before SetActive(true), so if the popup was inactive, its open effect
        // starts with the new stats already in place.
        _UIITEMPOPUP.GetComponent<UI_ITEM_POPUP>().SetItemPopupInfo(id, atk, amm, cri, rng, e_norderen_object_type);
        _UIITEMPOPUP.GetComponent<UI_ITEM_POPUP>().SetOpenPopupItemSprite(e_norderen_object_type);
        _UIITEMPOPUP.GetComponent<UI_ITEM_POPUP>().SetItemPopupTitle(e_norderen_object_type);
        _UIITEMPOPUP.SetActive(true);
    }

    /// <summary>
    /// obj must carry a BillingButtonCommend, whose type picks the product id: GOLD_60 gives
    /// "gold_60". NONE or an empty slot logs "Item_type Error" and sends nothing.
    /// </summary>
    public void PurchaseItem(GameObject obj)
    {
        BILLINGITEM_TYPE type = obj.GetComponent<BillingButtonCommend>()._ItemType;
        string id = string.Empty;
        if (type != BILLINGITEM_TYPE.NONE)
        {
            id = BillingItemID[(int)type];
        }

        if (id == string.Empty)
        {
            Debug.Log("Item_type Error");
            return;
        }

        GoogleIAB.purchaseProduct(id);
        // The id is recorded only after the purchase call has been made.
        PurchasItemID = id;
        Debug.Log(type.ToString() + " Purchase!!!!");

    }

    /// <summary>
    /// Uses the same type-to-id mapping as PurchaseItem, but asks the store to consume the product
    /// and leaves PurchasItemID untouched.
    /// </summary>
    public void ConsumeItem(GameObject obj)
    {
        BILLINGITEM_TYPE type = obj.GetComponent<BillingButtonCommend>()._ItemType;
        string id = string.Empty;
        if (type != BILLINGITEM_TYPE.NONE)
        {
            id = BillingItemID[(int)type];
        }

        if (id == string.Empty)
        {
            Debug.Log("Item_type Error");
            return;
        }

        GoogleIAB.consumeProduct(id);
        Debug.Log(type.ToString() + " Consume!!!!");

    }

    /// <summary>
    /// The values are indices into BillingItemID, so a new value here needs a matching string there
    /// at the same position.
    /// </summary>
    public enum BILLINGITEM_TYPE
    {
        NONE,
        GOLD_10,
        GOLD_30,
        GOLD_60,
        GOLD_90,

    }

    /// <summary>
    /// Selects the button array and toggle that OpenShopItemBtn turns on.
    /// </summary>
    public enum SHOPTYPE
    {
        ITEM,
        GOLD,
        BUCKS,
        HEART,
    }
}
