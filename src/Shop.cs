/*
 * Button handlers that each credit a fixed coin amount, 100, 1000 or 2000, through the scene's
 * Bank object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public void OnPurchaseCoinPack1()
    {
        FindObjectOfType<Bank>().AddCoins(100);
    }

    public void OnPurchaseCoinPack2()
    {
        FindObjectOfType<Bank>().AddCoins(1000);
    }

    public void OnPurchaseCoinPack3()
    {
        FindObjectOfType<Bank>().AddCoins(2000);
    }
}
