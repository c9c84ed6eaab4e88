/*
 * Runs a player in the offline game against the computer, without network calls. The copy with
 * isLocal set takes the cue from slider input and the saved profile, while the other copy aims on
 * its own. Each turn, once the table is still, the non-local side runs CalculateLaunchAI once and
 * shoots the white ball straight at one of its remaining balls, or at the black after seven. Both
 * paths snapshot potted counts through HandleNextTurn, and NextTurn then compares them after
 * BallLaunched to settle ball kind and the next turn through GameManagerAI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerAI : MonoBehaviour
{
    public PlayerPropertiesAI properties;
    /// <summary>
    /// Marks the human-controlled side, while CalculateLaunchAI drives the other PlayerAI. It also
    /// decides who gets paid in Win.
    /// </summary>
    public bool isLocal;

    public string username;
    public int avatar;

    public int id = 1;
    public bool hasTurn;
    public bool freeBall;
    public bool isWinner;
    public int scoredBalls;
    public bool choseHole;
    [HideInInspector]
    public GameObject cue;

    private Slider launchSlider;
    private Vector3 initialPos;
    private float cueAngle;
    private bool cueSet = false;
    private int lastScoredBallCount, lastScoredBallCount2;
    private float maxVelocity = 30f;
    private bool launched;
    /// <summary>
    /// Gate so that one CalculateLaunchAI coroutine runs per turn. NextTurn clears it when it
    /// settles the shot.
    /// </summary>
    private bool calculatingLaunch;

    private TableAI table;
    private WhiteBallLauncherAI whiteBallLauncher;
    private GameManagerAI GMAI;
    private BallAI whiteBall;
    private BallsUIAI[] ballsUIs;
    private PlayerAI[] players;

    private void Start()
    {
        players = FindObjectsOfType<PlayerAI>();
        ballsUIs = FindObjectsOfType<BallsUIAI>();
        whiteBall = FindObjectOfType<BallAI>();
        GMAI = FindObjectOfType<GameManagerAI>();
        whiteBallLauncher = FindObjectOfType<WhiteBallLauncherAI>();
        table = FindObjectOfType<TableAI>();
        cue = GameObject.FindGameObjectWithTag("Cue");
        launchSlider = GameObject.FindGameObjectWithTag("Launch Slider").GetComponent<Slider>();
        initialPos = cue.GetComponentInChildren<SpriteRenderer>().gameObject.transform.position;

        if (isLocal)
        {
            // The human's name and avatar come from saved data, while the computer side keeps the
            // values set on the component.
            username = SavedData.GetUsername();
            avatar = SavedData.GetAvatar();
        }

        properties.SetName(username);
        properties.SetAvatar(avatar);
        // The cue is parked out of sight for both sides, and only the local human's turn brings it
        // back through SetCue.
        cue.transform.position = new Vector3(0, 100, 0);
    }

    private void Update()
    {
        // Cue rotation and position:
        if (table.allBallsAreStill && hasTurn)
        {
            if (isLocal)
            {
                if (!cueSet)
                {
                    SetCue();
                    cueSet = true;
                }

                cueAngle = whiteBallLauncher.angle;
                cue.transform.eulerAngles = new Vector3(0, -cueAngle, 0);

                Vector3 offset = new Vector3(launchSlider.value, 0, 0);
                cue.GetComponentInChildren<SpriteRenderer>().gameObject.transform.localPosition = (initialPos - offset);
            }
            else if (!calculatingLaunch)
            {
                StartCoroutine(CalculateLaunchAI());
                calculatingLaunch = true;
            }
        }

        //hole selection:
        if (GMAI.holeDeclaration && hasTurn && scoredBalls == 7 && isLocal && !choseHole)
        {
            ChooseHole();
        }

        // Checking for wining: ///
        if (HasPlayerWon())
        {
            SetInfoUIText_Local(properties.usernameUI.text + " won!");
            Win();
            GMAI.EndGame();
        }
    }

    // Hole selection methods: ///
    #region Hole Selection

    public void ChooseHole()
    {
        whiteBallLauncher.DisableAim();

        var holes = FindObjectsOfType<HoleAI>();

        foreach (HoleAI hole in holes)
        {
            hole.ActivateSelection();
        }

        choseHole = true;
    }

    #endregion

    //methods to handle launching the Balls
    #region Launching the ball methods

    private IEnumerator CalculateLaunchAI()
    {
        // Short pause before the computer shoots once the balls stop.
        yield return new WaitForSeconds(0.2f);

        // This local variable shadows the field scoredBalls and is read from this id's BallsUIAI.
        int scoredBalls = 0;

        foreach (BallsUIAI ballsui in FindObjectsOfType<BallsUIAI>())
        {
            if (ballsui.player == id)
            {
                scoredBalls = ballsui.scoredBalls;
            }
        }

        // Sized to this side's balls still on the table, so 3 potted leaves room for 4.
        BallAI[] myBalls = new BallAI[7 - scoredBalls];
        BallAI targetBall = null;
        int i = 0;

        foreach (BallAI ball in FindObjectsOfType<BallAI>())
        {
            if (ball.ballColor == BallColor.white)
            {
                whiteBall = ball;
            }

            // With all seven potted, the black becomes the target and no own balls are gathered.
            if (scoredBalls == 7)
            {
                if (ball.ballColor == BallColor.black)
                {
                    targetBall = ball;
                }
            }
            else if (ball.ballKind == GetBallKind() && ball.ballColor != BallColor.white && ball.ballColor != BallColor.black)
            {
                myBalls[i] = ball;
                i++;
            }
        }

        // Picks a random ball among this side's remaining balls. Random.Range with ints excludes
        // the upper bound, so the index stays below myBalls.Length.
        if (targetBall == null)
        {
            int ranIndex = UnityEngine.Random.Range(0, myBalls.Length);
            targetBall = myBalls[ranIndex];
        }

        // A fixed 87.5% of the maximum, which is 26.25.
        float velocity = maxVelocity * 0.875f;

        Vector3 ballsDistance = targetBall.transform.position - whiteBall.transform.position;
        Vector3 dir = ballsDistance.normalized;
        // The direction is flattened to x and z at that speed. For example, white at (0,0,0) and a
        // target at (3,0,4) give dir (0.6,0,0.8) and a velocity of (15.75,0,21).
        Vector3 velocityVector = new Vector3(dir.x * velocity, 0, dir.z * velocity);

        FindObjectOfType<WhiteBallLauncherAI>().LaunchAI(velocityVector);

        // Uses the same bookkeeping as a human shot, so NextTurn judges the computer's shot the
        // same way.
        cueSet = false;
        RemoveFreeBall();
        HandleNextTurn();
    }

    public void LaunchBall()
    {
        if (FindObjectOfType<TableAI>().allBallsAreStill && hasTurn && isLocal)
        {
            cue.GetComponentInChildren<SpriteRenderer>().gameObject.transform.localPosition = initialPos;
            cue.transform.position = new Vector3(0f, 100f, 0f);

            float velocity = maxVelocity * launchSlider.value;
            FindObjectOfType<WhiteBallLauncherAI>().Launch(velocity);

            cueSet = false;
            RemoveFreeBall();
            HandleNextTurn();

        }  
    }

    public void BallLaunched()
    {
        // There is no network round trip or delay here, so NextTurn acts as soon as this is set.
        launched = true;
    }

    public void HandleNextTurn()
    {
        foreach (BallsUIAI ballsui in FindObjectsOfType<BallsUIAI>())
        {
            if (ballsui.player == id)
            {
                lastScoredBallCount = ballsui.scoredBalls;
            }
            else
            {
                lastScoredBallCount2 = ballsui.scoredBalls;
            }
        }
    }

    public void NextTurn()
    {
        // Both start as the first BallsUIAI found, and the loop reassigns them.
        BallsUIAI localBallsUI = FindObjectOfType<BallsUIAI>();
        BallsUIAI ghostBallsUI = FindObjectOfType<BallsUIAI>();

        if (launched)
        {
            foreach (BallsUIAI ballsui in FindObjectsOfType<BallsUIAI>())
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

            // Same kind decision as the networked player, except that the KindMenuAI flags are
            // written directly.
            if (!FindObjectOfType<KindMenuAI>().choseKind && localBallsUI.scoredBalls != 0)
            {
                if (lastScoredBallCount == localBallsUI.scoredBalls || FindObjectOfType<ShredderAI>().whiteBallScored)
                {
                    FindObjectOfType<KindMenuAI>().choseKind = true;
                    FindObjectOfType<KindMenuAI>().choosing = false;
                    FindObjectOfType<KindMenuAI>().DisplayMessage();
                }
                else if (localBallsUI.scoredBalls == ghostBallsUI.scoredBalls)
                {
                    // Tied counts open kind choosing and clear the launch state. Because choseKind
                    // stays false, the turn block below is skipped.
                    FindObjectOfType<KindMenuAI>().choosing = true;
                    launched = false;
                    calculatingLaunch = false;
                }
                else
                {
                    FindObjectOfType<KindMenuAI>().choseKind = true;
                    FindObjectOfType<KindMenuAI>().choosing = false;
                    FindObjectOfType<KindMenuAI>().DisplayMessage();
                }
            }

            // A potted white or a new opponent ball passes true, and no new own ball passes false.
            // A shot that potted only one's own balls calls nothing and keeps the turn.
            if (FindObjectOfType<KindMenuAI>().choseKind || localBallsUI.scoredBalls == 0)
            {
                if (FindObjectOfType<ShredderAI>().whiteBallScored)
                {
                    FindObjectOfType<ShredderAI>().whiteBallScored = false;
                    FindObjectOfType<GameManagerAI>().GiveNextTurn(true);
                }
                else if (lastScoredBallCount2 != ghostBallsUI.scoredBalls)
                {
                    FindObjectOfType<GameManagerAI>().GiveNextTurn(true);
                }
                else if (lastScoredBallCount == localBallsUI.scoredBalls)
                {
                    FindObjectOfType<GameManagerAI>().GiveNextTurn(false);
                }
                launched = false;
                // Cleared so the computer can plan its next shot.
                calculatingLaunch = false;
            }
        }
    }
    

    //cue logic: // 
    private void SetCue()
    {
        cue.transform.position = FindObjectOfType<WhiteBallLauncherAI>().transform.position;
        initialPos = cue.GetComponentInChildren<SpriteRenderer>().gameObject.transform.localPosition;
    }
    #endregion

    //method to get balls kind
    public BallKind GetBallKind()
    {
        // Solid unless a BallsUIAI with this id says otherwise.
        BallKind kind = BallKind.solid;

        foreach (BallsUIAI ballsui in ballsUIs)
        {
            if (ballsui.player == id)
            {
                kind = ballsui.GetComponentInChildren<BallUITextureAI>().ballKind;
            }
        }
        return kind;
    }

    //methods to show Texts
    #region Texts

    public void SetInfoUIText_Local(string text)
    {
        GameObject.FindGameObjectWithTag("Info UI").GetComponent<Text>().text = text;
        // Each call starts its own four-second erase.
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
        foreach (BallsUIAI ballsui in ballsUIs)
        {
            // Only the side holding the turn is judged, and its potted count is copied to
            // scoredBalls for hole selection.
            if (ballsui.player == id && id == GMAI.playerHasTurn)
            {
                scoredBalls = ballsui.scoredBalls;

                if (FindObjectOfType<ShredderAI>().blackBallScored && !FindObjectOfType<GameManagerAI>().holeDeclaration)
                {
                    if (ballsui.scoredBalls == 7)
                    {                        
                        return true;
                    }
                    else
                    {
                        // The black was potted before seven, so each other player is awarded the
                        // win through WinByBlackBallScore.
                        foreach (PlayerAI player in players)
                        {
                            if (player.id != id)
                            {
                                player.WinByBlackBallScore();
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    public void WinByBlackBallScore()
    {
        if (GMAI.gameStarted)
        {
            Win();
            string text = "Black ball scored. " + properties.usernameUI.text + " won!";
            SetInfoUIText_Local(text);
            GMAI.EndGame();
        }
    }

    public void Win()
    {
        // Only the human side is paid, twice the wage, and only once because of isWinner. A
        // computer win ends the game without coins.
        if (!isWinner && isLocal)
        {
            FindObjectOfType<Bank>().AddCoins(GMAI.wage * 2);
            isWinner = true;
        }
    }

    public void WinDeclaration()
    {
        SetInfoUIText_Local(properties.usernameUI.text + " won!");
        Win();
        GMAI.EndGame();
    }

    public void WinByWrongHole()
    {        
        string text = "Player put black ball to wrong hole. " + properties.usernameUI.text + " won!";
        SetInfoUIText_Local(text);
        Win();
        GMAI.EndGame();
    }
    #endregion

    //method to set turns
    #region Turn
    public void SetId(int Id)
    {
        // These are plain field writes, and nothing is sent over the network in this mode.
        id = Id;
    }


    public void TakeTurn()
    {
        hasTurn = true;
    }

    public void TakeFreeBall()
    {
        freeBall = true;
    }

    public void RemoveFreeBall()
    {
        freeBall = false;
    }

    public void RemoveTurn()
    {
        hasTurn = false;
        freeBall = false;
    }
    #endregion
}
