/*
 * The computer-opponent version of Ball. It plays collision sounds, snaps the local player's aim
 * onto target balls, and warns when the target belongs to the other group. It caches the launcher,
 * game manager and players once in Start instead of searching on every trigger. It decides turn
 * ownership with PlayerAI.isLocal instead of a PhotonView.
 */
using UnityEngine;

public class BallAI : MonoBehaviour
{
    public Vector3 initialPos = Vector3.zero;   // Position before turn
    public AudioClip collisionSound;            // Sound on ball-ball, ball-wall collisions
    private SpriteRenderer sign;
    public BallColor ballColor;
    public BallKind ballKind;
    private bool snapped;
    private PlayerAI[] players;
    private GameManagerAI GMAI;
    private WhiteBallLauncherAI whiteBallLauncher;

    void Start()
    {
        // These lookups run once, so the launcher, GameManagerAI and PlayerAI objects must already
        // exist when the ball starts. Players added later are not in players.
        whiteBallLauncher = FindObjectOfType<WhiteBallLauncherAI>();
        GMAI = FindObjectOfType<GameManagerAI>();
        players = FindObjectsOfType<PlayerAI>();

        initialPos = transform.position;
        GetComponent<AudioSource>().clip = collisionSound;      // Set collision sound

        if (ballColor != BallColor.white)
        {
            sign = GetComponentInChildren<SpriteRenderer>();
        }

        DisableWarning();
    }

    // Sound on ball-ball collision
    void OnCollisionEnter(Collision collision)
    {
        // Mutes the other ball's AudioSource so a ball-ball hit sounds once. OnCollisionExit turns
        // it back on.
        if (collision.collider.GetComponent<BallAI>() && GetComponent<AudioSource>().enabled)
        {
            // Disable ball-ball collision sound, for double sound prevention
            collision.collider.GetComponent<AudioSource>().enabled = false;
        }
        if (FindObjectOfType<GameManagerAI>().gameStarted)
        {
            // The velocity threshold is 2 on x or z. For example, (0, 0, -2.5) plays the sound and
            // (1, 0, 1) does not.
            if (Mathf.Abs(GetComponent<Rigidbody>().velocity.x) >= 2 ||
                Mathf.Abs(GetComponent<Rigidbody>().velocity.z) >= 2)
            {
                // Play the collision sound only if required velocity is achieved
                GetComponent<AudioSource>().Play();
            }
        }
    }

    // Re-enable the sound
    void OnCollisionExit(Collision collision)
    {
        GetComponent<AudioSource>().enabled = true;
    }

    void OnTriggerEnter(Collider collider)
    {
        BallKind playerKind = BallKind.solid;
        bool myPlayer = false;
        // Only the local PlayerAI whose id equals playerHasTurn may snap. This keeps the aim from
        // snapping during the computer's turn.
        foreach (PlayerAI p in players)
        {
            if (p.isLocal && p.id == GMAI.playerHasTurn)
            {
                myPlayer = true;
                playerKind = p.GetBallKind();
            }
        }

        if (!myPlayer)
        {
            //if it's not your turn, you can't snap onto balls
            return;
        }

        if (collider.name == "Line Collider" || collider.name == "White Ball Outline")
        {

            // The warning needs the group choice to be closed and a first ball to be scored. The
            // target must not be white or black and must belong to the other group.
            if (FindObjectOfType<KindMenuAI>().choosing == false && FindObjectOfType<ShredderAI>().isFirstBallScored && 
                ballColor != BallColor.white && ballColor != BallColor.black && playerKind != ballKind)
            {
                EnableWarning();
            }

        }
        // Every non-white target snaps, including one that just raised the warning.
        if (collider.name == "Line Collider" || collider.name == "White Ball Outline")
        {
            if (ballColor != BallColor.white)
            {
                Snap();
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        // This repeats the white-ball check inside DisableWarning, so leaving a trigger never
        // touches the white ball's null sign.
        if (ballColor != BallColor.white)
        {
            DisableWarning();
        }
    }

    public void Snap()
    {
        Vector3 position = transform.position;
        // The x world scale is passed to SetCircle as the radius.
        float radius = transform.lossyScale.x;
        whiteBallLauncher.SetCircle(position, radius);
        whiteBallLauncher.snappedOnBall = true;
    }

    /// <summary>
    /// Collapses the line to the origin and hides the warning, for coloured balls only.
    /// </summary>
    public void RemoveLine()
    {
        if (ballColor != BallColor.white)
        {
            GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
            GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
            DisableWarning();
        }
    }

    void EnableWarning()
    {
        sign.enabled = true;
    }

    void DisableWarning()
    {
        if (ballColor != BallColor.white)
        {
            sign.enabled = false;
        }
    }
}
