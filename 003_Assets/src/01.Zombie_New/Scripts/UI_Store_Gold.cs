/*
 * Unlike the other store scripts, these four methods call SendBuyCashItem instead of
 * SendPointShop, passing the numbers "4" to "7" as strings plus a fixed second argument.
 */
using UnityEngine;
using Jalvalio;
public class UI_Store_Gold : MonoBehaviour
{
    void BuyItem1()
    { 
        MonoSingleton<NordeRenProtocol>.instance.SendBuyCashItem("4", "");
    }

    void BuyItem2()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendBuyCashItem("5", "");
    }
    void BuyItem3()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendBuyCashItem("6", "");
    }
    void BuyItem4()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendBuyCashItem("7", "");
    }
}
