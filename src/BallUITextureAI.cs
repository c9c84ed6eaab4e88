/*
 * The computer-opponent version of BallUITexture: one ball icon in a scored-balls panel, shown and
 * hidden locally with no network calls. Showing or hiding the icon also changes the parent
 * BallsUIAI count.
 */
using UnityEngine;

public class BallUITextureAI : MonoBehaviour
{
    public Sprite solid;
    public Sprite stripe;
    public BallColor ballColor;
    public BallKind ballKind;
    public bool scored;

    private void Start()
    {
        DisableTexture();
    }

    public void EnableTexture()
    {
        GetComponent<UnityEngine.UI.Image>().enabled = true;
        scored = true;
        GetComponentInParent<BallsUIAI>().IncrementScoredBalls();
    }

    public void DisableTexture()
    {
        GetComponent<UnityEngine.UI.Image>().enabled = false;
        // Only a shown icon was counted, and the count never goes below zero.
        if (scored && GetComponentInParent<BallsUIAI>().scoredBalls > 0)
        {
            GetComponentInParent<BallsUIAI>().scoredBalls--;
        }
        scored = false;
    }

    public void SetSolidTexture()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = solid;
        ballKind = BallKind.solid;
    }

    public void SetStripeTexture()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = stripe;
        ballKind = BallKind.stripe;
    }
}
