/*
 * Wraps Photon matchmaking. It connects to the master server, joins one of six SQL lobbies gated
 * by coin stakes, joins a random room or creates a two-player one when none is available, and
 * loads the Game scene once the loading bar is full. Photon calls the private On... methods by
 * name. They switch between the Login and Main scenes except while the Game scene is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NetworkManager : MonoBehaviour
{
    /// <summary>
    /// One lobby per stake, told apart by name. Rooms created while in a lobby are listed only in
    /// that lobby, so players are matched only with others at the same stake.
    /// </summary>
    public static TypedLobby lobby1 = new TypedLobby("Lobby1", LobbyType.SqlLobby);
    public static TypedLobby lobby2 = new TypedLobby("Lobby2", LobbyType.SqlLobby);
    public static TypedLobby lobby3 = new TypedLobby("Lobby3", LobbyType.SqlLobby);
    public static TypedLobby lobby4 = new TypedLobby("Lobby4", LobbyType.SqlLobby);
    public static TypedLobby lobby5 = new TypedLobby("Lobby5", LobbyType.SqlLobby);
    public static TypedLobby lobby6 = new TypedLobby("Lobby6", LobbyType.SqlLobby);

    public void ConnectToMasterServer()
    {
        // The "1.0" version string keeps this client apart from clients that connect with a
        // different version string.
        PhotonNetwork.ConnectUsingSettings("1.0");
        PhotonNetwork.playerName = SavedData.GetUsername();
    }

    public void DisconnectFromMasterServer()
    {
        PhotonNetwork.Disconnect();
    }

    public void JoinLobby1()
    {
        // The same coin check as in LobbyManager is repeated here, so calling these methods
        // directly is still gated.
        if (SavedData.GetCoins() >= 100)
        {
            PhotonNetwork.JoinLobby(lobby1);
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void JoinLobby2()
    {
        if (SavedData.GetCoins() >= 500)
        {
            PhotonNetwork.JoinLobby(lobby2);
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void JoinLobby3()
    {
        if (SavedData.GetCoins() >= 1000)
        {
            PhotonNetwork.JoinLobby(lobby3);
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void JoinLobby4()
    {
        if (SavedData.GetCoins() >= 5000)
        {
            PhotonNetwork.JoinLobby(lobby4);
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void JoinLobby5()
    {
        if (SavedData.GetCoins() >= 20000)
        {
            PhotonNetwork.JoinLobby(lobby5);
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void JoinLobby6()
    {
        if (SavedData.GetCoins() >= 50000)
        {
            PhotonNetwork.JoinLobby(lobby6);
        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<Text>().text = "Not enough money to play";
        }
    }

    public void JoinRandomRoom()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// Photon sends this when no open room exists in the current lobby, so the first player at a
    /// stake creates the room.
    /// </summary>
    private void OnPhotonRandomJoinFailed()
    {
        CreateRoom();
    }

    public void CreateRoom()
    {
        // The room name comes from the saved username. Two players with the same name would
        // collide, and creation would fail.
        string roomName = SavedData.GetUsername() + "' Game";
        RoomOptions ro = new RoomOptions();
        ro.MaxPlayers = 2;
        ro.PublishUserId = true;
        // PhotonNetwork.lobby is the stake lobby joined earlier, so the new room is listed there.
        PhotonNetwork.CreateRoom(roomName, ro, PhotonNetwork.lobby);
    }

    private void OnConnectedToMaster()
    {
        // While a match is running, connection callbacks do not change scenes.
        if (Application.loadedLevelName == "Game")
            return;
        SceneManager.LoadScene("Main");
    }

    private void OnDisconnectedFromPhoton()
    {
        if (Application.loadedLevelName == "Game")
            return;
        SceneManager.LoadScene("Login");
    }

    private void OnJoinedLobby()
    {
        if (Application.loadedLevelName == "Game")
            return;
    }

    public void OnJoinedRoom()
    {
        // Loading asks for a room only after the bar is full, so this normally passes. It needs a
        // Loading object with an Image in the scene.
        if (FindObjectOfType<Loading>().GetComponent<Image>().fillAmount == 1)
            PhotonNetwork.LoadLevel("Game");
    }
}
