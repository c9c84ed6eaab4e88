/*
 * One scored-balls panel per player in the online game. When one player takes a group, that
 * player's panel turns solid or stripe and every other panel gets the opposite. Each panel also
 * counts its scored balls, either by a direct call or by a Photon RPC.
 */
using UnityEngine;

public class BallsUI : MonoBehaviour
{
    public int scoredBalls;
    public BallKind kind;
    public int player = 1;

    /// <summary>
    /// The panel whose player number matches this one gets solid textures. Any other panel gets
    /// stripe, and with more than two panels the last one found wins.
    /// </summary>
    public void MakeBallsSolid()
    {
        // These initial values only make sure both variables hold a panel before the loop replaces
        // them.
        BallsUI setSolid = FindObjectOfType<BallsUI>();
        BallsUI setStripe = FindObjectOfType<BallsUI>();

        foreach (BallsUI ui in FindObjectsOfType<BallsUI>())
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
        foreach (BallUITexture ballUITexture in GetComponentsInChildren<BallUITexture>())
        {
            ballUITexture.SetSolidTexture();
        }
    }

    /// <summary>
    /// Mirrors MakeBallsSolid: the matching panel is made striped and the other panel solid.
    /// </summary>
    public void MakeBallsStripe()
    {
        BallsUI setSolid = FindObjectOfType<BallsUI>();
        BallsUI setStripe = FindObjectOfType<BallsUI>();

        foreach (BallsUI ui in FindObjectsOfType<BallsUI>())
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

    public void MakeBallsStripeOnly()
    {
        foreach (BallUITexture ballUITexture in GetComponentsInChildren<BallUITexture>())
        {
            ballUITexture.SetStripeTexture();
        }
    }

    /// <summary>
    /// Used by BallUITexture.EnableTexture_RPC, which already runs on every client. The RPC variant
    /// below is for callers that send the increment over the network.
    /// </summary>
    public void IncrementScoredBalls()
    {
        scoredBalls++;
    }
    
    [PunRPC]
    public void IncrementScoredBalls_RPC()
    {
        scoredBalls++;
    }
}
