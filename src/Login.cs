/*
 * Runs the login screen. It prefills the saved username, refuses an empty one, saves it, and
 * grants the first-login bonus once. It then either goes straight to the Main scene in Photon
 * offline mode or connects to the master server, where NetworkManager.OnConnectedToMaster loads
 * Main.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Login : MonoBehaviour
{
    public InputField usernameInput;
    public Text errorUI;

    // Start is called before the first frame update
    void Start()
    {
        usernameInput.text = SavedData.GetUsername();
    }

    public void LoginToMaster(bool offline)
    {
        // Only an empty name is refused. A name made only of spaces passes.
        if (usernameInput.text == string.Empty)
        {
            errorUI.text = "Put your username";
            return;
        }

        SavedData.SaveUsername(usernameInput.text);

        // A FirstLogin value of 0 means the bonus has not been given. Setting it to 1 stops the
        // 1200 coins and the cue status from being granted again.
        if (SavedData.GetFirstLogin() == 0)
        {
            FindObjectOfType<Bank>().AddCoins(1200);
            SavedData.SaveCue_1_Status(3);
            SavedData.SaveFirstLogin(1);
        }

        if (offline)
        {
            // offlineMode must be set before any other Photon calls so that room and RPC calls run
            // locally.
            PhotonNetwork.offlineMode = true;
            SceneManager.LoadScene("Main");
        }
        else
        {
            PhotonNetwork.offlineMode = false;
            FindObjectOfType<NetworkManager>().ConnectToMasterServer();
        }
    }

    public void DeleteAll()
    {
        // Clears every PlayerPrefs key, including the username, the coins and the first-login
        // flag, so the next login grants the bonus again.
        PlayerPrefs.DeleteAll();
    }
}
