/*
 * Pocket trigger for the local game against the AI, following the same steps as the networked
 * pocket but with no leader check and no RPCs. Potting an object ball may set the black-ball flag
 * and assigns the suit to the player with the turn on the first pot. It passes the kind to
 * KindMenuAI while it is choosing, lights matching BallUITextureAI entries and destroys the ball
 * locally. Potting the cue ball sets whiteBallScored and returns the ball, stopped, to half a unit
 * above its initial position.
 */
using UnityEngine;

public class ShredderAI : MonoBehaviour {

    /// <summary>
    /// These flags are only set true in this class; other code that reads or clears them decides
    /// how long they stay set.
    /// </summary>
    public bool isFirstBallScored = false;
    public bool blackBallScored = false;
    public bool whiteBallScored = false;
	
    void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponent<BallAI>())
        {
            if (collider.GetComponent<BallAI>().ballColor != BallColor.white)
            {
                if (collider.GetComponent<BallAI>().ballColor == BallColor.black)
                {
                    this.blackBallScored = true;
                }

                if (!isFirstBallScored)
                {
                    foreach (BallsUIAI ballsUI in FindObjectsOfType<BallsUIAI>())
                    {
                        if (ballsUI.player == FindObjectOfType<GameManagerAI>().playerHasTurn)
                        {
                            if (collider.GetComponent<BallAI>().ballKind == BallKind.solid)
                            {
                                ballsUI.MakeBallsSolid();
                            }
                            else
                            {
                                ballsUI.MakeBallsStripe();
                            }
                        }
                    }

                    this.isFirstBallScored = true;
                }


                if (FindObjectOfType<KindMenuAI>().choosing)
                {
                    if (collider.GetComponent<BallAI>().ballKind == BallKind.solid)
                    {
                        FindObjectOfType<KindMenuAI>().ChooseSolid();
                    }
                    else if (collider.GetComponent<BallAI>().ballKind == BallKind.stripe)
                    {
                        FindObjectOfType<KindMenuAI>().ChooseStripes();
                    }
                }

                foreach (BallUITextureAI ballUITexture in FindObjectsOfType<BallUITextureAI>())
                {
                    if (ballUITexture.ballColor == collider.GetComponent<BallAI>().ballColor && ballUITexture.ballKind == collider.GetComponent<BallAI>().ballKind)
                    {
                        ballUITexture.EnableTexture();
                    }
                }
                

                Destroy(collider.gameObject);
            }
            else
            {
                this.whiteBallScored = true;

                collider.GetComponent<Rigidbody>().velocity = Vector3.zero;
                collider.transform.position = collider.GetComponent<BallAI>().initialPos + new Vector3(0, 0.5f, 0);
            }
        }
    }

}
