/*
 * Runs the online match in the "Game" scene. Each client instantiates its own Player; the master
 * client (the room's maker) is the leader that moves and pots the balls, and starts the match on
 * every client once both players are in the room.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public int wage;
    public int wage1 = 100;
    public int wage2 = 500;
    public int wage3 = 1000;
    public int wage4 = 5000;
    public int wage5 = 20000;
    public int wage6 = 50000;

    public bool gameStarted;
    public int playerHasTurn;
    [Tooltip("Call-pocket rule: the black ball must go into the declared hole")]
    public bool holeDeclaration;

    public bool isLeader
    {
        get { return PhotonNetwork.isMasterClient; }
    }

    private bool gameEnded;
    private float endDelay = 5f;

    void Awake()
    {
        // The lobby the room was found in sets the stake.
        wage = wage1;
        if (PhotonNetwork.lobby.Name == NetworkManager.lobby2.Name)
            wage = wage2;
        else if (PhotonNetwork.lobby.Name == NetworkManager.lobby3.Name)
            wage = wage3;
        else if (PhotonNetwork.lobby.Name == NetworkManager.lobby4.Name)
            wage = wage4;
        else if (PhotonNetwork.lobby.Name == NetworkManager.lobby5.Name)
            wage = wage5;
        else if (PhotonNetwork.lobby.Name == NetworkManager.lobby6.Name)
            wage = wage6;

        // Each client brings its own Player into the room; the room's maker plays first.
        GameObject player = PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0);
        player.GetComponent<Player>().SetId(PhotonNetwork.isMasterClient ? 1 : 2);
    }

    void Update()
    {
        if (isLeader && !gameStarted && !gameEnded && PhotonNetwork.room.PlayerCount == 2 && FindPlayer(1) && FindPlayer(2))
        {
            GetComponent<PhotonView>().RPC("StartGame_RPC", PhotonTargets.All);
        }
    }

    [PunRPC]
    public void StartGame_RPC()
    {
        gameStarted = true;
        playerHasTurn = 1;
        SavedData.SaveCoins(SavedData.GetCoins() - wage);

        if (isLeader)
        {
            FindPlayer(1).TakeTurn();
        }
    }

    /// <summary>
    /// The player who has the turn loses it and the other takes it, with the ball in hand after a
    /// foul.
    /// </summary>
    public void GiveNextTurn(bool freeBall)
    {
        Player tookTurn = null;
        Player nextTurn = null;

        foreach (Player player in FindObjectsOfType<Player>())
        {
            if (player.hasTurn)
                tookTurn = player;
            else
                nextTurn = player;
        }

        tookTurn.RemoveTurn();
        nextTurn.TakeTurn();
        if (freeBall)
        {
            nextTurn.TakeFreeBall();
        }
        GetComponent<PhotonView>().RPC("SetPlayerHasTurn_RPC", PhotonTargets.AllBuffered, nextTurn.id);
    }

    [PunRPC]
    public void SetPlayerHasTurn_RPC(int id)
    {
        playerHasTurn = id;
    }

    public void RemoveAllLinesFromBalls()
    {
        foreach (Ball ball in FindObjectsOfType<Ball>())
        {
            ball.RemoveLine();
        }
    }

    /// <summary>
    /// Ends the match on every client of the room once; a few seconds later each leaves for "Main".
    /// </summary>
    public void EndGame()
    {
        if (!gameEnded)
            GetComponent<PhotonView>().RPC("EndGame_RPC", PhotonTargets.All);
    }

    [PunRPC]
    public void EndGame_RPC()
    {
        if (gameEnded)
            return;

        gameEnded = true;
        gameStarted = false;
        StartCoroutine(LeaveRoomInSeconds());
    }

    IEnumerator LeaveRoomInSeconds()
    {
        yield return new WaitForSeconds(endDelay);
        PhotonNetwork.LeaveRoom();
        SceneManager.LoadScene("Main");
    }

    Player FindPlayer(int id)
    {
        foreach (Player player in FindObjectsOfType<Player>())
        {
            if (player.id == id)
                return player;
        }
        return null;
    }
}
