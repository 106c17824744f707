/*
 * Runs a point-shop panel for four items with ids 27 to 30. Awake points every listed item's
 * activation message at OnActiveItem. Each time the panel is enabled it refreshes item names,
 * owned counts and static text from the text table and user data. Clicking an item shows its name,
 * description and price and remembers its id, and OnClickBuy sends a purchase request for that id.
 */
using UnityEngine;

public class UIBattleStore : MonoBehaviour
{
    public UIExpandItem[] itemList;
    public UILabel itemDesc;
    public UILabel itemName;
    public UILabel itemPrice;
    public UILabel txt_explainText;
    public UILabel txt_buyBtn;
    /// <summary>
    /// Starts at 27 so Buy works before any item is clicked; OnClickBuy treats 0 as no selection.
    /// </summary>
    int _selectID = 27;

    /// <summary>
    /// Starts true so the first OnEnable fills the labels; OnDisable sets it again, so the labels
    /// are rebuilt on every re-enable.
    /// </summary>
    bool reset = true;
    private void Awake()
    {
        foreach( UIExpandItem item in itemList )
        {
            // UIExpandItem forwards its own GameObject through SendMessage, so the handler
            // receives the item object, not a bool.
            item.eventReceiver = this.gameObject;
            item.functionName = "OnActiveItem";
        }    
    }

    void OnEnable()
    {
        if( reset )
        {
            reset = false;
            OnRecvUserDataInfo();
            TextSet();
        }
    }

    void OnDisable()
    {
        reset = true;    
    }

    void OnActiveItem( GameObject item )
    {
        int itemID = item.GetComponent<UIExpandItem>().itemID;
        // Stays 0 when pointShopItems has no entry for the id, so the price label reads "0".
        int price = 0;
        if (MonoSingleton<UserDataMgr>.instance.pointShopItems.ContainsKey(itemID))
        {
            price = (int)MonoSingleton<UserDataMgr>.instance.pointShopItems[itemID].price;
        }

        itemPrice.text = price.ToString();

        switch (itemID )
        {
            case 27:
                itemName.text = CSVLoader<GameTextTable>.instance.GetData()[60050].desc;
                itemDesc.text = CSVLoader<GameTextTable>.instance.GetData()[60051].desc;
                break;
            case 28:
           
                itemName.text = CSVLoader<GameTextTable>.instance.GetData()[60052].desc;
                itemDesc.text = CSVLoader<GameTextTable>.instance.GetData()[60053].desc;
                break;
            case 29:

                itemName.text = CSVLoader<GameTextTable>.instance.GetData()[60054].desc;
                itemDesc.text = CSVLoader<GameTextTable>.instance.GetData()[60055].desc;
                break;
            case 30:

                itemName.text = CSVLoader<GameTextTable>.instance.GetData()[60056].desc;
                itemDesc.text = CSVLoader<GameTextTable>.instance.GetData()[60057].desc;
                break;
            // Unknown ids blank the text and return before _selectID is set, so Buy still targets
            // the last valid item.
            default:
               itemName.text = string.Empty;
               itemDesc.text = string.Empty;
               return;
            
        }

        _selectID = itemID;
    }

    void OnClickBuy()
    {
        if( _selectID != 0 )
        {
            MonoSingleton<NordeRenProtocol>.instance.SendPointShop(_selectID);
        }
    }

    void OnRecvUserDataInfo()
    {
        // Items whose itemID is not 27 to 30 match no case and keep their current labels.
        foreach( UIExpandItem item in itemList )
        {
            switch( item.itemID )
            {
                case 27:
                    item.itemName.text = CSVLoader<GameTextTable>.instance.GetData()[60050].desc;
                    item.itemCount.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt.ToString();
                    break;
                case 28:
                    item.itemName.text = CSVLoader<GameTextTable>.instance.GetData()[60052].desc;
                    item.itemCount.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt.ToString();
                    break;
                case 29:
                    item.itemName.text = CSVLoader<GameTextTable>.instance.GetData()[60054].desc;
                    item.itemCount.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemMONEY_Cnt.ToString();
                    break;
                case 30:
                    item.itemName.text = CSVLoader<GameTextTable>.instance.GetData()[60056].desc;
                    item.itemCount.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemEXP_Cnt.ToString();
                    break;
            }
        }        
    }

    void TextSet()
    {
        txt_explainText.text = CSVLoader<GameTextTable>.instance.GetData()[60098].desc;
        txt_buyBtn.text = CSVLoader<GameTextTable>.instance.GetData()[60087].desc;
    }


}
