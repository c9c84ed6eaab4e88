/*
 * Handles the online choice between solid and stripes. The choice is checked against the kind that
 * the locally owned Player already holds, and if it differs, InverseKinds swaps every ball icon in
 * the score panels. Buffered RPCs then set choseKind to true and choosing to false on every
 * client, including clients that join later. DisplayMessage then writes opposite "You are ..."
 * texts to the local and remote players, once for each instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class KindMenu : MonoBehaviour
{
    public Button solidButton;
    public Button stripeButton;

    public bool choseKind;
    public bool choosing;

    bool messageDisplayed;

    /// <summary>
    /// Called by name through PhotonView.RPC, so the method names must match the strings passed in
    /// ChooseSolid and ChooseStripes.
    /// </summary>
    [PunRPC]
    public void SetChoseKind_RPC(bool boolean)
    {
        choseKind = boolean;
    }
    [PunRPC]
    public void SetChoosing_RPC(bool boolean)
    {
        choosing = boolean;
    }

    public void ChooseSolid()
    {
        // Defaults to solid when no Player's PhotonView isMine, so in that case no swap happens.
        BallKind kind = BallKind.solid;
        foreach(Player player in FindObjectsOfType<Player>())
        {
            if(player.GetComponent<PhotonView>().isMine)
            {
                kind = player.GetBallKind();
            }
        }

        if(kind != BallKind.solid)
        {
            InverseKinds();
        }

        // AllBuffered also runs the RPC on the sender and replays it to players who join the room
        // later.
        GetComponent<PhotonView>().RPC("SetChoseKind_RPC", PhotonTargets.AllBuffered, true);
        GetComponent<PhotonView>().RPC("SetChoosing_RPC", PhotonTargets.AllBuffered, false);
        DisplayMessage();
    }
    public void ChooseStripes()
    {
        // With the same solid default, choosing stripes with no local Player found always swaps.
        BallKind kind = BallKind.solid;
        foreach (Player player in FindObjectsOfType<Player>())
        {
            if (player.GetComponent<PhotonView>().isMine)
            {
                kind = player.GetBallKind();
            }
        }

        if (kind != BallKind.stripe)
        {
            InverseKinds();
        }

        GetComponent<PhotonView>().RPC("SetChoseKind_RPC", PhotonTargets.AllBuffered, true);
        GetComponent<PhotonView>().RPC("SetChoosing_RPC", PhotonTargets.AllBuffered, false);
        DisplayMessage();
    }

    public void DisplayMessage()
    {
        // The guard flag is local to this instance and is not synced, so each client shows the
        // texts at most once.
        if(!messageDisplayed)
        {
            // Both start as the same arbitrary Player so they are never null. The loop then
            // assigns the owned Player to player1 and the other to player2.
            Player player1 = FindObjectOfType<Player>();
            Player player2 = FindObjectOfType<Player>();

            foreach (Player player in FindObjectsOfType<Player>())
            {
                if (player.GetComponent<PhotonView>().isMine)
                    player1 = player;
                else
                    player2 = player;
            }

            foreach (Player player in FindObjectsOfType<Player>())
            {
                if (player.GetComponent<PhotonView>().isMine)
                {
                    // The local player's kind picks the texts, and the opponent always gets the
                    // opposite one.
                    if (player.GetBallKind() == BallKind.solid)
                    {
                        player1.SetInfoUIText_Local("You are Solid!");
                        player2.SetInfoUIText_Local("You are Stripes!");
                    }
                    else
                    {
                        player1.SetInfoUIText_Local("You are Stripes!");
                        player2.SetInfoUIText_Local("You are Solid!");
                    }

                }
            }

            messageDisplayed = true;
        }
    }

    /// <summary>
    /// Swaps the kind shown in the score panels. It records the colour of the first scored icon in
    /// each player's panel, hides all icons, flips each solid or stripe icon's texture, then
    /// re-enables in player 1's panel the icon of player 2's recorded colour, and the reverse.
    /// Example: if player 1 had scored colour A and player 2 colour B, player 1's panel afterwards
    /// shows its B icon and player 2's panel shows its A icon.
    /// </summary>
    void InverseKinds()
    {
        // Blue is the fallback when a panel has no scored icon.
        BallColor color1 = BallColor.blue;
        BallColor color2 = BallColor.blue;

        foreach (BallsUI balls in FindObjectsOfType<BallsUI>())
        {
            if(balls.player == 1)
            {
                foreach (BallUITexture ball in balls.GetComponentsInChildren<BallUITexture>())
                {
                    if (ball.scored)
                    {
                        color1 = ball.ballColor;
                        Debug.Log("Player 1 Color: " + color1);
                        // The break keeps the first scored icon in hierarchy order.
                        break;
                    }
                }
            }
            else if (balls.player == 2)
            {
                foreach (BallUITexture ball in balls.GetComponentsInChildren<BallUITexture>())
                {
                    if (ball.scored)
                    {
                        color2 = ball.ballColor;
                        Debug.Log("Player 2 Color: " + color2);
                        break;
                    }
                }
            }
        }

        foreach (BallUITexture ball in FindObjectsOfType<BallUITexture>())
        {
            ball.DisableTexture();
        }

        // Icons whose kind is neither solid nor stripe stay hidden after the loop above.
        foreach (BallUITexture ball in FindObjectsOfType<BallUITexture>())
        {
            if (ball.ballKind == BallKind.solid)
            {
                ball.SetStripeTexture();
            } else if (ball.ballKind == BallKind.stripe)
            {
                ball.SetSolidTexture();
            }
        }

        foreach (BallsUI balls in FindObjectsOfType<BallsUI>())
        {
            if (balls.player == 1)
            {
                foreach (BallUITexture ball in balls.GetComponentsInChildren<BallUITexture>())
                {
                    if (ball.ballColor == color2)
                    {
                        ball.EnableTexture();
                        break;
                    }
                }
            }
            else if(balls.player == 2)
            {
                foreach (BallUITexture ball in balls.GetComponentsInChildren<BallUITexture>())
                {
                    if (ball.ballColor == color1)
                    {
                        ball.EnableTexture();
                        break;
                    }
                }
            }
        }
    }
}
