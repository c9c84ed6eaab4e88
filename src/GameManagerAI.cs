/*
 * Runs a match against the computer in the "AI" scene. The stake chosen in the menu arrives through
 * the static wageAI; Start pays it from the saved coins and gives the first turn to the local player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagerAI : MonoBehaviour
{
    public static int wageAI;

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

    private float endDelay = 5f;

    void Start()
    {
        wage = wageAI;
        SavedData.SaveCoins(SavedData.GetCoins() - wage);

        foreach (PlayerAI player in FindObjectsOfType<PlayerAI>())
        {
            if (player.isLocal)
            {
                player.TakeTurn();
                playerHasTurn = player.id;
            }
        }

        gameStarted = true;
    }

    /// <summary>
    /// The player who has the turn loses it and the other takes it, with the ball in hand after a
    /// foul.
    /// </summary>
    public void GiveNextTurn(bool freeBall)
    {
        PlayerAI tookTurn = null;
        PlayerAI nextTurn = null;

        foreach (PlayerAI player in FindObjectsOfType<PlayerAI>())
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
        playerHasTurn = nextTurn.id;
    }

    public void RemoveAllLinesFromBalls()
    {
        foreach (BallAI ball in FindObjectsOfType<BallAI>())
        {
            ball.RemoveLine();
        }
    }

    /// <summary>
    /// Called every frame once a player has won; only the first call ends the match.
    /// </summary>
    public void EndGame()
    {
        if (!gameStarted)
            return;

        gameStarted = false;
        StartCoroutine(LoadLobbyLevelInSeconds());
    }

    IEnumerator LoadLobbyLevelInSeconds()
    {
        yield return new WaitForSeconds(endDelay);
        SceneManager.LoadScene("Main");
    }
}
