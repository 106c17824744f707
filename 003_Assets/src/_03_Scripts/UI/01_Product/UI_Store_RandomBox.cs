/*
 * Handles the random box store: each BuyItem method sends a point shop request with a fixed
 * product id from 13 to 18. When the item result arrives, OnRecvItemALL takes the first returned
 * id and opens the item popup for it if the player owns that item, then clears the shared result
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Store_RandomBox : MonoBehaviour
{

    #region Unity_Public_Variable_Fields




    #endregion

    #region Unity_Private_Variable_Fields
    #endregion


    #region Unity_Functions


    private void BuyItemWeapon1()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(13);
    }

    private void BuyItemWeapon2()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(14);
    }

    private void BuyItemWeapon3()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(15);
    }

    private void BuyItemParts1()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(16);

    }

    private void BuyItemParts2()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(17);

    }

    private void BuyItemParts3()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(18);
    }

    void OnRecvItemALL()
    {

        if (MonoSingleton<NordeRenProtocol>.instance.randomboxResultItem.Count > 0)
        {
            // Only the first result is shown, even when the list holds several ids.
            int uid = MonoSingleton<NordeRenProtocol>.instance.randomboxResultItem[0];

            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems().ContainsKey(uid))
            {
                StartCoroutine(RunEffect(uid));
            }
            // The list is cleared even when the id is not among the user's items, so the same
            // result is never handled twice.
            MonoSingleton<NordeRenProtocol>.instance.randomboxResultItem.Clear();
        }
    }

    /// <summary>
    /// Opens the popup before handing it the id, and finishes within the first frame.
    /// </summary>
    IEnumerator RunEffect(int uid)
    {
        UIPageManager.instance.PopupItem();
        MonoSingleton<UI_Popup_Item>.instance.uid = uid;

        yield break;
    }


    /// <summary>
    /// Applies the named layer to this transform and, through recursion, to every descendant.
    /// </summary>
    void ChangeLayerRecursively(Transform transform, string name)
    {
        transform.gameObject.layer = LayerMask.NameToLayer(name);

        foreach (Transform transform2 in transform)
        {
            ChangeLayerRecursively(transform2, name);
        }
    }


    #endregion
}
