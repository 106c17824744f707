/*
 * Four parameterless methods each pass one fixed number, 5 through 8 in order, to SendPointShop on
 * the shared NordeRenProtocol instance; nothing is read back.
 */
using UnityEngine;
using Jalvalio;
public class UI_Store_CannedFood : MonoBehaviour
{
    void BuyItem1()
    { 
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(5);
    }

    void BuyItem2()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(6);
    }
    void BuyItem3()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(7);
    }
    void BuyItem4()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(8);
    }
}
