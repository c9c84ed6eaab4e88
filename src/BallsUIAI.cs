/*
 * The computer-opponent version of BallsUI. It sets one panel to solid and the other to stripe
 * through BallUITextureAI children, and counts scored balls locally with no network calls.
 */
using UnityEngine;

public class BallsUIAI : MonoBehaviour
{
    public int scoredBalls;
    public int player = 1;

    /// <summary>
    /// The panel with this player number becomes solid and any other becomes stripe. Both variables
    /// start from FindObjectOfType so they always hold a panel.
    /// </summary>
    public void MakeBallsSolid()
    {
        BallsUIAI setSolid = FindObjectOfType<BallsUIAI>();
        BallsUIAI setStripe = FindObjectOfType<BallsUIAI>();

        foreach (BallsUIAI ui in FindObjectsOfType<BallsUIAI>())
        {
            if (ui.player == player)
            {
                setSolid = ui;
            }
            else
            {
                setStripe = ui;
            }
        }
        setSolid.MakeBallsSolidOnly();
        setStripe.MakeBallsStripeOnly();
    }

    public void MakeBallsSolidOnly()
    {
        foreach (BallUITextureAI ballUITexture in GetComponentsInChildren<BallUITextureAI>())
        {
            ballUITexture.SetSolidTexture();
        }
    }

    /// <summary>
    /// Mirrors MakeBallsSolid: the matching panel is made striped and the other panel solid.
    /// </summary>
    public void MakeBallsStripe()
    {
        BallsUIAI setSolid = FindObjectOfType<BallsUIAI>();
        BallsUIAI setStripe = FindObjectOfType<BallsUIAI>();

        foreach (BallsUIAI ui in FindObjectsOfType<BallsUIAI>())
        {
            if (ui.player == player)
            {
                setSolid = ui;
            }
            else
            {
                setStripe = ui;
            }
        }
        setSolid.MakeBallsStripeOnly();
        setStripe.MakeBallsSolidOnly();
    }

    /// <summary>
    /// Sets every BallUITextureAI below this panel to its stripe sprite.
    /// </summary>
    public void MakeBallsStripeOnly()
    {
        foreach (BallUITextureAI ballUITexture in GetComponentsInChildren<BallUITextureAI>())
        {
            ballUITexture.SetStripeTexture();
        }
    }

    /// <summary>
    /// A plain local counter. Nothing here lowers it, and it has no RPC variant.
    /// </summary>
    public void IncrementScoredBalls()
    {
        scoredBalls++;
    }
}
