/*
 * Drives one networked pool player. While the local owner has the turn and every ball is still,
 * the cue follows the launcher's aim and the slider's pull-back, and LaunchBall shoots the white
 * ball with a speed scaled from the slider. Before each shot HandleNextTurn snapshots both sides'
 * potted counts. Once the owner receives BallLaunched and a two-second delay has passed, NextTurn
 * compares those snapshots with the new counts to settle ball kind and to pass or keep the turn
 * through GameManager. Each frame also checks the win conditions, and shared state (id, turn, free
 * ball, winner, info text) changes through Photon RPCs, mostly buffered so that late joiners
 * replay them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Stays 1 until SetId's buffered RPC assigns it. It is matched against BallsUI.player and
    /// PlayerProperties.id to find this player's score panel and name panel.
    /// </summary>
    public int id = 1;
    public bool hasTurn;
    public bool freeBall;
    public bool isWinner;
    public bool launched;
    public int scoredBalls;
    public bool choseHole;
    [HideInInspector]
    public GameObject cue;

    #region Private Fields //

    private Slider launchSlider;
    private Vector3 initialPos;
    private float cueAngle;
    private bool cueSet = false;
    /// <summary>
    /// Own and opponent potted counts, captured by HandleNextTurn just before a shot. NextTurn
    /// compares them with the counts after the shot to tell what the shot potted.
    /// </summary>
    private int lastScoredBallCount, lastScoredBallCount2;
    /// <summary>
    /// Shot speed is this value times the slider value, so a slider at 0.5 gives 15.
    /// </summary>
    private float maxVelocity = 30f;
    /// <summary>
    /// Set two seconds after a shot by Delay and required by NextTurn, so the turn is not judged on
    /// the frame of the launch. NextTurn clears it again whenever it settles the shot.
    /// </summary>
    private bool handledLaunch;

    #endregion

    #region References //

    private Table table;
    private GameManager GM;
    private WhiteBallLauncher whiteBallLauncher;
    private BallsUI[] ballsUIs;
    private Player[] Players;
    private KindMenu kindMenu;
    private PlayerProperties[] playerProperties;
    private Hole[] holes;
    private Shredder shredder;

    #endregion

    private void Start()
    {
        shredder = FindObjectOfType<Shredder>();
        holes = FindObjectsOfType<Hole>();
        playerProperties = FindObjectsOfType<PlayerProperties>();
        kindMenu = FindObjectOfType<KindMenu>();
        ballsUIs = FindObjectsOfType<BallsUI>();
        whiteBallLauncher = FindObjectOfType<WhiteBallLauncher>();
        table = FindObjectOfType<Table>();
        GM = FindObjectOfType<GameManager>();
        cue = GameObject.FindGameObjectWithTag("Cue");
        launchSlider = GameObject.FindGameObjectWithTag("Launch Slider").GetComponent<Slider>();
        // SetCue overwrites this with the sprite's local position before the cue is first drawn,
        // because cueSet starts false.
        initialPos = cue.GetComponentInChildren<SpriteRenderer>().gameObject.transform.position;
        Players = FindObjectsOfType<Player>();

        if (GetComponent<PhotonView>().isMine)
        {
            // Parking the cue 100 units above the table hides it until SetCue moves it onto the
            // white ball.
            cue.transform.position = new Vector3(0, 100, 0);
        }
    }

    private void Update()
    {
        // Cue rotation and position:
        if (table.allBallsAreStill && hasTurn && GetComponent<PhotonView>().isMine)
        {
            // SetCue runs once per turn-ready period. LaunchBall clears cueSet so that the next
            // still table places the cue again.
            if (!cueSet)
            {
                SetCue();
                cueSet = true;
            }

            cueAngle = whiteBallLauncher.angle;
            cue.transform.eulerAngles = new Vector3(0, -cueAngle, 0);

            // The slider value pulls the sprite back along the cue's local x axis, so a value of
            // 0.4 puts it 0.4 units behind its rest position.
            Vector3 offset = new Vector3(launchSlider.value, 0, 0);
            cue.GetComponentInChildren<SpriteRenderer>().gameObject.transform.localPosition = (initialPos - offset);
        }

        //hole selection:
        if (GM.holeDeclaration && hasTurn && scoredBalls == 7 && GetComponent<PhotonView>().isMine && !choseHole)
        {
            ChooseHole();
        }

        // Checking for wining: ///
        if (HasPlayerWon())
        {
            // Runs on every client's copy. The win text goes out from each copy whose name panel
            // id matches, while Win only pays out on the owner's copy.
            foreach (PlayerProperties properties in playerProperties)
            {
                if (properties.id == id)
                {
                    SetInfoUIText_Global(properties.usernameUI.text + " won!");
                }
            }
            Win();
            GM.EndGame();
        }

        // If the opponent has left the room, the owner of a started game wins unless
        // WinAsLastPlayer finds the game already decided.
        if (PhotonNetwork.room.PlayerCount == 1 && GetComponent<PhotonView>().isMine && GM.gameStarted)
        {
            WinAsLastPlayer();
        }

    }

    // Hole selection methods: ///
    #region Hole Selection

    public void ChooseHole()
    {
        whiteBallLauncher.DisableAim();

        foreach (Hole hole in holes)
        {
            hole.ActivateSelection();
        }

        // Set so that Update opens hole selection only once.
        choseHole = true;
    }

    #endregion

    //methods to handle launching the Balls
    #region Launching the ball methods

    public void HandleNextTurn()
    {
        foreach (BallsUI ballsui in ballsUIs)
        {
            if (ballsui.player == id)
            {
                // Every BallsUI whose player is not this id counts as the opponent's, so with more
                // than two panels the last one read is kept.
                lastScoredBallCount = ballsui.scoredBalls;
            }
            else
            {
                lastScoredBallCount2 = ballsui.scoredBalls;
            }
        }

        if (GetComponent<PhotonView>().isMine)
        {
            // Only the owner arms handledLaunch, since only the owner's copy gets past NextTurn's
            // checks.
            StartCoroutine(Delay());
        }

    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(2f);
        handledLaunch = true;
    }

    public void NextTurn()
    {
        if (launched && handledLaunch && GetComponent<PhotonView>().isMine && hasTurn && table.allBallsAreStill)
        {
            // Both start as whichever BallsUI is found first, and the loop below reassigns them.
            BallsUI localBallsUI = FindObjectOfType<BallsUI>();
            BallsUI ghostBallsUI = FindObjectOfType<BallsUI>();

            if (!table.allBallsAreStill)
            {
                return;
            }

            foreach (BallsUI ballsui in ballsUIs)
            {
                if (ballsui.player == id)
                {
                    localBallsUI = ballsui;
                }
                else
                {
                    ghostBallsUI = ballsui;
                }
            }

            // The kind is still open and this player has potted at least once, so this block
            // decides whether the kinds are now fixed.
            if (!kindMenu.choseKind && localBallsUI.scoredBalls != 0)
            {
                // If this player potted nothing new this shot, or the white ball went down, the
                // kinds are fixed as they stand.
                if (lastScoredBallCount == localBallsUI.scoredBalls || FindObjectOfType<Shredder>().whiteBallScored)
                {
                    kindMenu.GetComponent<PhotonView>().RPC("SetChoseKind_RPC", PhotonTargets.AllBuffered, true);
                    kindMenu.GetComponent<PhotonView>().RPC("SetChoosing_RPC", PhotonTargets.AllBuffered, false);
                    kindMenu.DisplayMessage();
                }
                else if (localBallsUI.scoredBalls == ghostBallsUI.scoredBalls)
                {
                    // Both sides are level (for example, one ball each), so the kind menu opens
                    // for choosing, the timer restarts and the launch flags clear. Because
                    // choseKind stays false, the turn block below is skipped and the turn stays
                    // here.
                    kindMenu.GetComponent<PhotonView>().RPC("SetChoosing_RPC", PhotonTargets.AllBuffered, true);
                    foreach (PlayerProperties properties in playerProperties)
                    {
                        if (properties.id == id)
                        {
                            properties.ResetTimer();
                        }
                    }
                    launched = false;
                    handledLaunch = false;
                }
                else
                {
                    kindMenu.GetComponent<PhotonView>().RPC("SetChoseKind_RPC", PhotonTargets.AllBuffered, true);
                    kindMenu.GetComponent<PhotonView>().RPC("SetChoosing_RPC",PhotonTargets.AllBuffered, false);
                    kindMenu.DisplayMessage();
                }
            }

            // Turn outcome: a potted white or any new opponent ball passes true, and no new ball
            // of one's own passes false. A shot that potted only one's own balls calls nothing;
            // for example, a snapshot of 2 and 3 followed by 3 and 3 after the shot leaves
            // GiveNextTurn uncalled.
            if (kindMenu.choseKind || localBallsUI.scoredBalls == 0)
            {
                if (shredder.whiteBallScored)
                {
                    // The scratch flag is cleared on all clients, buffered, before the turn is
                    // handed on.
                    shredder.GetComponent<PhotonView>().RPC("SetWhiteBallScored_RPC", PhotonTargets.AllBuffered, false);
                    GM.GiveNextTurn(true);
                }
                else if (lastScoredBallCount2 != ghostBallsUI.scoredBalls)
                {
                    GM.GiveNextTurn(true);
                }
                else if (lastScoredBallCount == localBallsUI.scoredBalls)
                {
                    GM.GiveNextTurn(false);
                }
                launched = false;
                handledLaunch = false;
            }
        }        
    }


    //cue logic: // 
    private void SetCue()
    {
        cue.transform.position = whiteBallLauncher.transform.position;
        initialPos = cue.GetComponentInChildren<SpriteRenderer>().gameObject.transform.localPosition;
    }

    public void LaunchBall()
    {
        if (table.allBallsAreStill && hasTurn && GetComponent<PhotonView>().isMine)
        {
            // The sprite returns to its rest position and the cue is parked out of sight for the
            // shot.
            cue.GetComponentInChildren<SpriteRenderer>().gameObject.transform.localPosition = initialPos;
            cue.transform.position = new Vector3(0f, 100f, 0f);

            float velocity = maxVelocity * launchSlider.value;
            whiteBallLauncher.Launch(velocity);

            // Makes SetCue place the cue at the white ball again once the balls come to rest.
            cueSet = false;
            RemoveFreeBall();
            HandleNextTurn();
        }       
    }

    public void BallLaunched()
    {
        // Sent only to this view's owner, so launched becomes true only on the client that runs
        // NextTurn.
        GetComponent<PhotonView>().RPC("BallLaunched_RPC", PhotonPlayer.Find(GetComponent<PhotonView>().ownerId));
    }

	[PunRPC]
	public void BallLaunched_RPC()
	{
        launched = true;
	}
    #endregion

    //method to get balls kind
    public BallKind GetBallKind()
    {
        // Solid is returned when no BallsUI matches this id.
        BallKind kind = BallKind.solid;

        foreach (BallsUI ballsui in ballsUIs)
        {
            if (ballsui != null && ballsui.player == id)
            {
                kind = ballsui.GetComponentInChildren<BallUITexture>().ballKind;
            }
        }
        return kind;
    }

    //methods to show Texts
    #region Texts

    public void SetInfoUIText_Global(string text)
    {
        // Buffered to all clients, so later joiners replay it too.
        GetComponent<PhotonView>().RPC("SetInfoUIText_RPC", PhotonTargets.AllBuffered, text);
    }

    public void SetInfoUIText_Local(string text)
    {
        // Reaches only the owner of this view.
        GetComponent<PhotonView>().RPC("SetInfoUIText_RPC", PhotonPlayer.Find(GetComponent<PhotonView>().ownerId), text);
    }

    [PunRPC]
    public void SetInfoUIText_RPC(string text)
    {
        GameObject.FindGameObjectWithTag("Info UI").GetComponent<Text>().text = text;
        // Each call starts its own four-second erase, so an earlier call's coroutine clears
        // whatever text is showing when it ends.
        StartCoroutine(EraseInfoUITextAfterSeconds());
    }

    public IEnumerator EraseInfoUITextAfterSeconds()
    {
        yield return new WaitForSeconds(4f);
        GameObject.FindGameObjectWithTag("Info UI").GetComponent<Text>().text = string.Empty;
    }

    #endregion

    //methods to handle winning
    #region Winning // 
    public bool HasPlayerWon()
    {
        foreach (BallsUI ballsui in FindObjectsOfType<BallsUI>())
        {
            // Only the copy whose id holds the turn is judged. It also copies its potted count
            // into scoredBalls, which Update uses for hole selection.
            if (ballsui.player == id && id == GM.playerHasTurn)
            {
                scoredBalls = ballsui.scoredBalls;

                // The black is down without hole declaration. If this player already has seven of
                // its own balls it wins; otherwise every other player is told it won through
                // WinByBlackBallScore.
                if (FindObjectOfType<Shredder>().blackBallScored && !GM.holeDeclaration)
                {
                    if (ballsui.scoredBalls == 7)
                    {
                        return true;
                    }

                    // The Players array found in Start can miss a player spawned later, so it is
                    // looked up again.
                    if (Players.Length <= 1)
                    {
                        findPlayerFix();
                    }

                    foreach (Player player in Players)
                    {
                        if (player != null && player.id != id)
                        {
                            player.WinByBlackBallScore();
                        }
                    }
                }
            }
        }
        return false;
    }

    public void WinAsLastPlayer()
    {
        if (GM.gameStarted && !FindObjectOfType<Shredder>().blackBallScored)
        {
            foreach (BallsUI ballsui in ballsUIs)
            {
                // If any side is already at seven potted, the check ends without a win.
                if (ballsui.scoredBalls == 7)
                {
                    return;
                }
            }

            // Called directly rather than as an RPC, so the message shows only on this client.
            SetInfoUIText_RPC("Player left. You won!");
            Win();
            GM.EndGame();
        }
    }

    public void WinByBlackBallScore()
    {
        // Reaches only the owner, whose copy then announces the win using its own network name.
        GetComponent<PhotonView>().RPC("WinByBlackBallScore_RPC", PhotonPlayer.Find(GetComponent<PhotonView>().ownerId));
    }

    [PunRPC]
    public void WinByBlackBallScore_RPC()
    {
        if (GM.gameStarted)
        {
            Win();
            string text = "Black ball scored. " + PhotonNetwork.playerName + " won!";
            GetComponent<PhotonView>().RPC("SetInfoUIText_RPC", PhotonTargets.AllBuffered, text);
            GM.EndGame();
        }
    }

    public void Win()
    {
        if (!isWinner && GetComponent<PhotonView>().isMine)
        {
            // The payout is twice the wage. The isWinner guard means it is added once, and only
            // the owner's copy pays.
            FindObjectOfType<Bank>().AddCoins(GM.wage * 2);
            isWinner = true;
            // Buffered so that every copy of this player, including those on later joiners, marks
            // the winner.
            GetComponent<PhotonView>().RPC("Win_RPC", PhotonTargets.AllBuffered);
        }
    }

    [PunRPC]
    public void Win_RPC()
    {
        isWinner = true;
    }

    public void WinDeclaration()
    {
        string text = PhotonNetwork.playerName + " won!";
        GetComponent<PhotonView>().RPC("SetInfoUIText_RPC", PhotonTargets.AllBuffered, text);
        Win();
        GM.EndGame();
    }

    public void WinByWrongHole()
    {
        GetComponent<PhotonView>().RPC("WinByWrongHole_RPC", PhotonPlayer.Find(GetComponent<PhotonView>().ownerId));
    }

    [PunRPC]
    public void WinByWrongHole_RPC()
    {
        string text = "Player put black ball to wrong hole. " + PhotonNetwork.playerName + " won!";
        GetComponent<PhotonView>().RPC("SetInfoUIText_RPC", PhotonTargets.AllBuffered, text);
        Win();
        GM.EndGame();
    }
    #endregion

    //method to set turns
    #region Turn
    public void SetId(int Id)
    {
        // Buffered so the id reaches copies created later.
        GetComponent<PhotonView>().RPC("SetId_RPC", PhotonTargets.AllBuffered, Id);
    }

	[PunRPC]
	public void SetId_RPC(int Id)
	{
        id = Id;
	}

    public void TakeTurn()
    {
        GetComponent<PhotonView>().RPC("TakeTurn_RPC", PhotonTargets.AllBuffered);
    }

    [PunRPC]
    public void TakeTurn_RPC()
    {
        hasTurn = true;
    }

    public void TakeFreeBall()
    {
        GetComponent<PhotonView>().RPC("TakeFreeBall_RPC", PhotonTargets.AllBuffered);
    }

    [PunRPC]
    public void TakeFreeBall_RPC()
    {
        freeBall = true;
    }

    public void RemoveFreeBall()
    {
        GetComponent<PhotonView>().RPC("RemoveFreeBall_RPC", PhotonTargets.AllBuffered);
    }

    [PunRPC]
    public void RemoveFreeBall_RPC()
    {
        freeBall = false;
    }

    public void RemoveTurn()
    {
        GetComponent<PhotonView>().RPC("RemoveTurn_RPC", PhotonTargets.AllBuffered);
    }

    [PunRPC]
    public void RemoveTurn_RPC()
    {
        hasTurn = false;
        // Losing the turn also drops any free ball.
        freeBall = false;
    }
    #endregion


    //methods to find players in missing cases
    private void findPlayerFix()
    {
        Players = FindObjectsOfType<Player>();
    }
}
