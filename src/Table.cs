/*
 * Drives the networked table each frame: it picks the table material from the current wage and
 * checks whether every ball has come to rest. Once all remaining balls are still, it zeroes their
 * velocities, raises allBallsAreStill and passes the turn on through the local Player that
 * launched and holds the turn. Clicking the table enables the cue aim only while the balls are
 * still and the local player has the turn. Releasing the mouse always disables the aim.
 */
using UnityEngine;

public class Table : MonoBehaviour {

    public bool allBallsAreStill = true;
    public Material blueTable, greenTable, redTable, orangeTable;
    float counter;
    float initialCounter = 2f;
    Ball[] balls;
    GameManager GM;
    Player[] players;
    WhiteBallLauncher whiteballlauncher;
    
    // Use this for initialization
    void Start () {
        this.whiteballlauncher = FindObjectOfType<WhiteBallLauncher>();
        this.balls = FindObjectsOfType<Ball>();
        this.players = FindObjectsOfType<Player>();
        this.GM = FindObjectOfType<GameManager>();
    }
	
	// Update is called once per frame
	void Update () {
        AssignTableColor();
        TestIfAllBallsAreStill();
        
    }

    /// <summary>
    /// The first matching wage wins; if none of the six match, the material from the previous frame
    /// stays.
    /// </summary>
    void AssignTableColor()
    {

        if (GM.wage == GM.wage1)
        {
            GetComponent<MeshRenderer>().material = blueTable;
        }
        else if (GM.wage == GM.wage2)
        {
            GetComponent<MeshRenderer>().material = redTable;
        }
        else if (GM.wage == GM.wage3)
        {
            GetComponent<MeshRenderer>().material = greenTable;
        }
        else if (GM.wage == GM.wage4)
        {
            GetComponent<MeshRenderer>().material = greenTable;
        }
        else if (GM.wage == GM.wage5)
        {
            GetComponent<MeshRenderer>().material = redTable;
        }
        else if (GM.wage == GM.wage6)
        {
            GetComponent<MeshRenderer>().material = redTable;
        }
    }

    void OnMouseDown()
    {
        if (allBallsAreStill)
        {

            if (LocalPlayerHasTurn())
            {
                this.whiteballlauncher.EnableAim();
            }
        }
    }

    private void OnMouseUp()
    {
        this.whiteballlauncher.DisableAim();
    }

    bool LocalPlayerHasTurn()
    {
        // Re-queries the scene when one or no Player was cached, so players spawned after Start
        // are found.
        if(players.Length <= 1)
        {
            findPlayersFix();
        }
        foreach (Player player in players)
        {
            if (player.GetComponent<PhotonView>().isMine && player.hasTurn)
            {
                return true;
            }
            
        }
        return false;
    }

    public void TestIfAllBallsAreStill()
    {
        float minVelocity = 0.02f;

        foreach(Ball ball in balls)
        {
            // Balls destroyed after potting compare as null in Unity and are skipped.
            if (ball)
            {
                // Each velocity axis is checked on its own against 0.02. For example, (0.01, 0,
                // 0.03) counts as moving because z exceeds the limit, and a single moving ball
                // ends the check for this frame.
                if (Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.x) > minVelocity || Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.y) > minVelocity || Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.z) > minVelocity)
                {
                    SetAllBallsAreStill(false);
                    return;
                }
            }
        }

        StopAllBalls();
        SetAllBallsAreStill(true);
        if( players.Length <= 1)
        {
            findPlayersFix(); 
        }
        foreach (Player p in players)
        {
            // Only the owner of the Player who launched and whose id matches playerHasTurn calls
            // NextTurn, so a single client advances the turn.
            if (p.launched && p.id == GM.playerHasTurn && p.GetComponent<PhotonView>().isMine)
            {
                p.NextTurn();
                break;
            }
        }
        return;
    }

    public void SetAllBallsAreStill(bool boolean)
    {
        this.allBallsAreStill = boolean;
    }

    [PunRPC]
    public void SetAllBallsAreStill_RPC(bool boolean)
    {
        this.allBallsAreStill = boolean;
    }

    public void StopAllBalls()
    {
        foreach (Ball ball in balls)
        {
            if (ball) {
                ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
        }
    }
    private void findPlayersFix()
    {
        this.players = FindObjectsOfType<Player>();
    }
}
