/*
 * Shows the timer image of the panel whose id matches a PlayerAI only while that player has the
 * turn, with no countdown. PlayerAI.Start fills in the name and avatar through the setters.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPropertiesAI : MonoBehaviour
{
    public int id;
    public Text usernameUI;
    public Image timer;
    public Image avatar;

    private void Update()
    {
        foreach (PlayerAI player in FindObjectsOfType<PlayerAI>())
        {
            if (player.id == id)
            {
                //timer:
                if (player.hasTurn)
                {
                    timer.enabled = true;
                }
                else
                {
                    timer.enabled = false;
                }
            }
        }
    }

    #region Properties Setter //
    public void SetName(string username)
    {
        usernameUI.text = username;
    }

    public void SetAvatar(int avatarIndex)
    {
        // AvatarManager turns the index into a sprite.
        avatar.sprite = FindObjectOfType<AvatarManager>().GetAvatarByIndex(avatarIndex);
    }
    #endregion
}
