/*
 * Four parameterless methods each pass one fixed number, 1 through 4 in order, to SendPointShop on
 * the shared NordeRenProtocol instance; nothing is read back.
 */
using UnityEngine;
using Jalvalio;
public class UI_Store_Bucks : MonoBehaviour
{
    void BuyItem1()
    { 
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(1);
    }

    void BuyItem2()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(2);
    }
    void BuyItem3()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(3);
    }
    void BuyItem4()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(4);
    }
}
