/*
 * Holds the squad screen's four description panels (item, pendant, leader skill and active skill)
 * and can report the kind of one of the player's items.
 */
using UnityEngine;

public class UI_SQUAD_DESCOBJECT : MonoBehaviour
{
    public GameObject _ItemDesc;
    public GameObject _PendantDesc;
    public GameObject _LeaderSkillDesc;
    public GameObject _ActiveSkillDesc;
    // Use this for initialization
    void Start()
    {
        
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Looks the item up by UID in GetItems and returns weapon, parts or talisman unchanged; any
    /// other type comes back as E_ITEM_NONE.
    /// </summary>
    public ItemObject.E_ITEM_TYPE GetItemType(int SelUID)
    {
        ItemObject.E_ITEM_TYPE itemType = ItemObject.E_ITEM_TYPE.E_ITEM_NONE;
        ItemObject itmp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[SelUID];
        switch (itmp.GetItemType())
        {
            case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
                itemType = ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON;
                break;
            case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
                itemType = ItemObject.E_ITEM_TYPE.E_ITEM_PATRS;
                break;
            case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
                itemType = ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN;
                break;
        }
        return itemType;
    }
}
