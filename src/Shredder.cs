/*
 * Handles balls entering the pocket trigger in the networked game, and only the client whose
 * GameManager reports isLeader acts. An object ball may set the black-ball flag and fixes the suit
 * for the player with the turn on the first pot. It also feeds the KindMenu choice, reveals the
 * matching UI texture and is destroyed over the network. The cue ball is instead flagged, stopped
 * and put back at its start position. Flags change only through buffered RPCs, so every client,
 * including ones joining later, receives the same values.
 */
using UnityEngine;

public class Shredder : MonoBehaviour
{

    public bool isFirstBallScored = false;
    public bool blackBallScored = false;
    public bool whiteBallScored = false;

    void OnTriggerEnter(Collider collider)
    {
        // Non-leaders return early so a pot is processed once rather than once per client.
        if (!FindObjectOfType<GameManager>().isLeader)
        {
            return;
        }

        if (collider.GetComponent<Ball>())
        {
            if (collider.GetComponent<Ball>().ballColor != BallColor.white)
            {
                if (collider.GetComponent<Ball>().ballColor == BallColor.black)
                {
                    this.GetComponent<PhotonView>().RPC("SetBlackBallScored_RPC", PhotonTargets.AllBuffered, true);
                }

                // Only the first potted object ball assigns solid or stripe to the BallsUI of the
                // player with the turn; later pots skip this block.
                if (!isFirstBallScored)
                {
                    foreach (BallsUI ballsUI in FindObjectsOfType<BallsUI>())
                    {
                        if (ballsUI.player == FindObjectOfType<GameManager>().playerHasTurn)
                        {
                            if (collider.GetComponent<Ball>().ballKind == BallKind.solid)
                            {
                                ballsUI.MakeBallsSolid();
                            }
                            else
                            {
                                ballsUI.MakeBallsStripe();
                            }
                        }
                    }

                    this.GetComponent<PhotonView>().RPC("SetFirstBallScored_RPC", PhotonTargets.AllBuffered, true);
                }


                if (FindObjectOfType<KindMenu>().choosing)
                {
                    if (collider.GetComponent<Ball>().ballKind == BallKind.solid)
                    {
                        FindObjectOfType<KindMenu>().ChooseSolid();
                    }
                    else if (collider.GetComponent<Ball>().ballKind == BallKind.stripe)
                    {
                        FindObjectOfType<KindMenu>().ChooseStripes();
                    }
                }

                // Lights every BallUITexture whose color and kind both match the potted ball.
                foreach (BallUITexture ballUITexture in FindObjectsOfType<BallUITexture>())
                {
                    if (ballUITexture.ballColor == collider.GetComponent<Ball>().ballColor && ballUITexture.ballKind == collider.GetComponent<Ball>().ballKind)
                    {
                        ballUITexture.EnableTexture();
                    }
                }
                

                PhotonNetwork.Destroy(collider.gameObject);
            }
            else
            {
                this.GetComponent<PhotonView>().RPC("SetWhiteBallScored_RPC", PhotonTargets.AllBuffered, true);

                // Velocity is cleared before the move so the ball doesn't keep rolling from its
                // reset spot, 0.5 units above initialPos.
                collider.GetComponent<Rigidbody>().velocity = Vector3.zero;
                collider.transform.position = collider.GetComponent<Ball>().initialPos + new Vector3(0, 0.5f, 0);
            }
        }
    }


    [PunRPC]
    public void SetBlackBallScored_RPC(bool boolean)
    {
        this.blackBallScored = boolean;
    }

    [PunRPC]
    public void SetWhiteBallScored_RPC(bool boolean)
    {
        this.whiteBallScored = boolean;
    }

    [PunRPC]
    public void SetFirstBallScored_RPC(bool boolean)
    {
        this.isFirstBallScored = boolean;
    }
}
