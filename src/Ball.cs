/*
 * Attached to each ball in the online game. It plays collision sounds and lets the current
 * player's aim snap onto a target ball. It shows a warning sign when the snapped ball belongs to
 * the opponent's group. Turn ownership comes from the Player whose PhotonView is local and whose
 * id matches GameManager.playerHasTurn. The snap target is handed to WhiteBallLauncher.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public Vector3 initialPos = Vector3.zero;   // Position before turn
    public AudioClip collisionSound;            // Sound on ball-ball, ball-wall collisions
    private SpriteRenderer sign;
    public BallColor ballColor;
    public BallKind ballKind;

    void Start()
    {
        initialPos = transform.position;
        GetComponent<AudioSource>().clip = collisionSound;      // Set collision sound

        // Only coloured balls have a child SpriteRenderer used as the warning sign, so sign stays
        // null for the white ball.
        if (ballColor != BallColor.white)
        {
            sign = GetComponentInChildren<SpriteRenderer>();
        }

        DisableWarning ();
    }

    // Sound on ball-ball collision
    void OnCollisionEnter(Collision collision)
    {
        // When two balls hit, this ball mutes the other one's AudioSource so that only one sound
        // plays. OnCollisionExit turns it back on.
        if (collision.collider.GetComponent<Ball>() && GetComponent<AudioSource>().enabled)
        {
            // Disable ball-ball collision sound, for double sound prevention
            collision.collider.GetComponent<AudioSource>().enabled = false;
        }
        if (FindObjectOfType<GameManager>().gameStarted)
        {
            // A sound plays only if the x or z speed is at least 2. For example, a velocity of
            // (1.5, 0, 2.1) plays; (1.9, 0, 1.9) stays silent.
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
        // Finds whether this client owns the player whose turn it is, and that player's ball
        // group. If the local player has no turn, playerKind stays at its solid default and the
        // method returns.
        foreach (Player p in FindObjectsOfType<Player>())
        {
            if (p.GetComponent<PhotonView>().isMine && p.id == FindObjectOfType<GameManager>().playerHasTurn)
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

            // The warning appears only after the group choice is closed and the first ball is
            // scored. The white and black balls never warn, and neither does a ball of the
            // player's own group.
            if (FindObjectOfType<KindMenu>().choosing == false && FindObjectOfType<Shredder>().isFirstBallScored &&
                ballColor != BallColor.white && ballColor != BallColor.black && playerKind != ballKind)
            {
                EnableWarning();
            }

        }
        // Snapping happens whether or not the warning was shown, so aiming at an opponent ball
        // still snaps.
        if (collider.name == "Line Collider" || collider.name == "White Ball Outline")
        {
            if (ballColor != BallColor.white)
            {
                Snap();
            }
        }
    }

    public void Snap()
    {
        Vector3 position = transform.position;
        // The x world scale is passed to SetCircle as the radius.
        float radius = transform.lossyScale.x;
        FindObjectOfType<WhiteBallLauncher>().SetCircle(position, radius);
        // This flag tells WhiteBallLauncher that the aim is currently locked onto a ball.
        FindObjectOfType<WhiteBallLauncher>().snappedOnBall = true;
    }

    void OnTriggerExit(Collider collider)
    {
        DisableWarning();
    }

    /// <summary>
    /// Collapses this ball's line to the origin and hides the warning. The white ball is left
    /// untouched.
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
