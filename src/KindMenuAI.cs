/*
 * Offline counterpart of the kind menu, used with PlayerAI. The local player is found through
 * isLocal, and choseKind and choosing are set directly with no networking. A swap is made through
 * InverseKinds only when the chosen kind differs from the local player's current kind.
 * DisplayMessage texts only the local player, and only once per instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class KindMenuAI : MonoBehaviour
{
    public bool choseKind;
    public bool choosing;

    bool messageDisplayed;

    public void ChooseSolid()
    {
        // Defaults to solid when no PlayerAI is local, so choosing solid then changes nothing.
        BallKind kind = BallKind.solid;
        foreach (PlayerAI player in FindObjectsOfType<PlayerAI>())
        {
            if (player.isLocal)
            {
                kind = player.GetBallKind();
            }
        }

        if (kind != BallKind.solid)
        {
            InverseKinds();
        }

        // These flags are set only after any swap, and before the message, so DisplayMessage reads
        // the kind as it stands after the swap.
        choseKind = true;
        choosing = false;
        DisplayMessage();
    }
    public void ChooseStripes()
    {
        BallKind kind = BallKind.solid;
        foreach (PlayerAI player in FindObjectsOfType<PlayerAI>())
        {
            if (player.isLocal)
            {
                kind = player.GetBallKind();
            }
        }

        // If no local PlayerAI is found, kind stays solid and choosing stripes always swaps.
        if (kind != BallKind.stripe)
        {
            InverseKinds();
        }

        choseKind = true;
        choosing = false;
        DisplayMessage();
    }

    public void DisplayMessage()
    {
        // The flag makes repeated choices show the message only the first time.
        if (!messageDisplayed)
        {
            foreach (PlayerAI player in FindObjectsOfType<PlayerAI>())
            {
                if (player.isLocal)
                {
                    if (player.GetBallKind() == BallKind.solid)
                    {
                        player.SetInfoUIText_Local("You are Solid!");
                    }
                    else
                    {
                        player.SetInfoUIText_Local("You are Stripes!");
                    }
                }
            }

            messageDisplayed = true;
        }
    }

    /// <summary>
    /// Works like the online swap. It hides all icons, flips each solid or stripe icon's texture,
    /// and re-enables in each panel the icon whose colour matches the other panel's recorded scored
    /// colour.
    /// </summary>
    void InverseKinds()
    {
        BallColor color1 = BallColor.blue;
        BallColor color2 = BallColor.blue;

        foreach (BallsUIAI balls in FindObjectsOfType<BallsUIAI>())
        {
            if (balls.player == 1)
            {
                foreach (BallUITextureAI ball in balls.GetComponentsInChildren<BallUITextureAI>())
                {
                    // There is no break here, so the last scored icon in hierarchy order sets the
                    // colour. If no icon is scored, the colour stays blue.
                    if (ball.scored)
                    {
                        color1 = ball.ballColor;
                        Debug.Log("Player 1 Color: " + color1);
                    }
                }
            }
            else if (balls.player == 2)
            {
                foreach (BallUITextureAI ball in balls.GetComponentsInChildren<BallUITextureAI>())
                {
                    if (ball.scored)
                    {
                        color2 = ball.ballColor;
                        Debug.Log("Player 2 Color: " + color2);
                    }
                }
            }
        }

        // All icons are hidden first. Only one icon per panel is shown again below, the first one
        // found in hierarchy order with the matching colour.
        foreach (BallUITextureAI ball in FindObjectsOfType<BallUITextureAI>())
        {
            ball.DisableTexture();
        }

        foreach (BallUITextureAI ball in FindObjectsOfType<BallUITextureAI>())
        {
            if (ball.ballKind == BallKind.solid)
            {
                ball.SetStripeTexture();
            }
            else if (ball.ballKind == BallKind.stripe)
            {
                ball.SetSolidTexture();
            }
        }

        foreach (BallsUIAI balls in FindObjectsOfType<BallsUIAI>())
        {
            if (balls.player == 1)
            {
                foreach (BallUITextureAI ball in balls.GetComponentsInChildren<BallUITextureAI>())
                {
                    if (ball.ballColor == color2)
                    {
                        ball.EnableTexture();
                        break;
                    }
                }
            }
            else if (balls.player == 2)
            {
                foreach (BallUITextureAI ball in balls.GetComponentsInChildren<BallUITextureAI>())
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
