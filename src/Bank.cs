/*
 * Adds coins to the saved balance: reads it, sums, saves the result.
 */
using UnityEngine;

public class Bank : MonoBehaviour
{
    public void AddCoins(int coins)
    {
        SavedData.SaveCoins(SavedData.GetCoins() + coins);
    }
}
