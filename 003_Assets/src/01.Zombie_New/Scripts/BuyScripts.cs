/*
 * Four parameterless methods each pass one fixed number, 9 through 12 in order, to SendPointShop
 * on the shared NordeRenProtocol instance; nothing is read back.
 */
using UnityEngine;
using Jalvalio;
public class UI_Store_Heart : MonoBehaviour
{
    void BuyItem1()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(9);
    }

    void BuyItem2()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(10);
    }
    void BuyItem3()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(11);
    }
    void BuyItem4()
    {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(12);
    }
}
