// Stand-in for the app store that completes coin purchases: every purchase stays unpaid.
using System;
using UnityEngine;

public static class CoinStore
{
    // Only tests set this; no option, setting or command of the program does.
    internal static bool paid;

    public static void Buy(string productId, Action onPaid)
    {
        if (!paid)
        {
            Debug.Log("Purchase of " + productId + " was not paid.");
            return;
        }
        onPaid();
    }
}
