/*
 * Handles the stake buttons. Each PlayN method checks that the saved coins are at least N, then
 * asks NetworkManager to join the matching lobby and starts the loading screen. If the coins fall
 * short, it writes an error text to the object tagged ErrorUI. No coins are deducted here.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyManager : MonoBehaviour
{
    public void Play100()
    {
        // With 99 coins this fails, and with exactly 100 it passes.
        if (SavedData.GetCoins() >= 100)
        {
            FindObjectOfType<NetworkManager>().JoinLobby1();
            // Loading is started right after the join request. Loading itself waits for Photon's
            // JoinedLobby state before it asks for a room.
            FindObjectOfType<Loading>().StartLoading();
        }
        else
        {
            // FindGameObjectWithTag returns null when no object has the tag, so the scene must
            // contain one tagged ErrorUI.
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void Play500()
    {
        if (SavedData.GetCoins() >= 500)
        {
            // Each stake maps to its own lobby: 500 to JoinLobby2, 1000 to JoinLobby3, and so on
            // up to 50000 to JoinLobby6.
            FindObjectOfType<NetworkManager>().JoinLobby2();
            FindObjectOfType<Loading>().StartLoading();
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void Play1000()
    {
        if (SavedData.GetCoins() >= 1000)
        {
            FindObjectOfType<NetworkManager>().JoinLobby3();
            FindObjectOfType<Loading>().StartLoading();
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void Play5000()
    {
        if (SavedData.GetCoins() >= 5000)
        {
            FindObjectOfType<NetworkManager>().JoinLobby4();
            FindObjectOfType<Loading>().StartLoading();
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void Play20000()
    {
        if (SavedData.GetCoins() >= 20000)
        {
            FindObjectOfType<NetworkManager>().JoinLobby5();
            FindObjectOfType<Loading>().StartLoading();
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void Play50000()
    {
        if (SavedData.GetCoins() >= 50000)
        {
            FindObjectOfType<NetworkManager>().JoinLobby6();
            FindObjectOfType<Loading>().StartLoading();
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }
}
