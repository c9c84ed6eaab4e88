/*
 * Shows the player's picture on the object tagged "Avatar Display". After a Facebook login it uses
 * the Facebook picture; otherwise it uses the sprite from the avatars array at the saved index.
 * Choosing an avatar saves its index and returns to the "Main" scene.
 */
using UnityEngine;

public class AvatarManager : MonoBehaviour
{
    public Sprite[] avatars;

    private void Start()
    {
        if (FacebookManager.isFacebookLogin)
        {
            if (GameObject.FindGameObjectWithTag("Avatar Display") != null)
            {
                GameObject.FindGameObjectWithTag("Avatar Display").GetComponent<UnityEngine.UI.Image>().sprite = FacebookManager.Instance.PlayerAvatar;
            }
        }
        else
        {
            if (GameObject.FindGameObjectWithTag("Avatar Display") != null)
            {
                // The saved avatar index must lie within the avatars array set in the inspector.
                GameObject.FindGameObjectWithTag("Avatar Display").GetComponent<UnityEngine.UI.Image>().sprite = avatars[SavedData.GetAvatar()];
            }
        }
    }

    public Sprite GetAvatarByIndex(int index)
    {
        return avatars[index];
    }

    /// <summary>
    /// The index is saved before the scene change, so the next Start in "Main" shows it.
    /// </summary>
    public void SelectAvatar(int index)
    {
        SavedData.SaveAvatar(index);
        LoadLobbyLevel();
    }

    private void LoadLobbyLevel()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
    }
}
