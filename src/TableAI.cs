/*
 * Runs the table for the single-device game against the AI, setting the material from the wage and
 * tracking whether all balls are at rest. Whenever every ball is still, Update zeroes their
 * velocities and calls NextTurn on the PlayerAI whose id equals playerHasTurn. This happens on
 * every such frame, not just once. Mouse down enables aiming only for a local player holding the
 * turn, and mouse up disables it.
 */
using UnityEngine;

public class TableAI : MonoBehaviour {
    public Material blueTable, greenTable, redTable;
    public bool allBallsAreStill = true;
    WhiteBallLauncherAI whiteBallLauncher;
    PlayerAI[] Players;
    BallAI[] balls;
    GameManagerAI GMAI;

    // Use this for initialization
    void Start () {
        this.Players = FindObjectsOfType<PlayerAI>();
        this.whiteBallLauncher = FindObjectOfType<WhiteBallLauncherAI>();
        this.balls = FindObjectsOfType<BallAI>();
        this.GMAI = FindObjectOfType<GameManagerAI>();
    }
	
	// Update is called once per frame
	void Update () {
        AssignTableColor();
        TestIfAllBallsAreStill();

        // The still test must run before this read so the flag reflects this frame's velocities.
        if (allBallsAreStill)
        {
            StopAllBalls();
            foreach (PlayerAI p in Players)
            {
                if (p.id == GMAI.playerHasTurn)
                {
                    p.NextTurn();
                    break;
                }
            }
        }
    }

    void AssignTableColor()
    {
        // Blue is set first so it remains when the wage matches none of the six values.
        GetComponent<MeshRenderer>().material = blueTable;

        if (GMAI.wage == GMAI.wage1)
        {
            GetComponent<MeshRenderer>().material = blueTable;
        }
        else if (GMAI.wage == GMAI.wage2)
        {
            GetComponent<MeshRenderer>().material = redTable;
        }
        else if (GMAI.wage == GMAI.wage3)
        {
            GetComponent<MeshRenderer>().material = greenTable;
        }
        else if (GMAI.wage == GMAI.wage4)
        {
            GetComponent<MeshRenderer>().material = greenTable;
        }
        else if (GMAI.wage == GMAI.wage5)
        {
            GetComponent<MeshRenderer>().material = redTable;
        }
        else if (GMAI.wage == GMAI.wage6)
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
                this.whiteBallLauncher.EnableAim();
            }
        }
    }

    private void OnMouseUp()
    {
        this.whiteBallLauncher.DisableAim();
    }

    bool LocalPlayerHasTurn()
    {
        foreach (PlayerAI player in Players)
        {
            // Uses the isLocal flag of PlayerAI, not a PhotonView, to decide whose click counts.
            if (player.isLocal && player.hasTurn)
            {
                return true;
            }
            
        }
        return false;
    }

    public void TestIfAllBallsAreStill()
    {
        float minVelocity = 0.02f;

        foreach(BallAI ball in balls)
        {
            if (ball != null)
            {
                // Uses the same per-axis 0.02 threshold as the networked table; any one moving
                // ball sets the flag false and returns, leaving the remaining balls unchecked.
                if (Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.x) > minVelocity || Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.y) > minVelocity || Mathf.Abs(ball.GetComponent<Rigidbody>().velocity.z) > minVelocity)
                {
                    SetAllBallsAreStill(false);
                    return;
                }
            }
        }

        SetAllBallsAreStill(true);
        return;
    }

    public void SetAllBallsAreStill(bool boolean)
    {
        this.allBallsAreStill = boolean;
    }

    public void StopAllBalls()
    {
        foreach (BallAI ball in balls)
        {
            if (ball)
            {
                ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
        }
    }
}
