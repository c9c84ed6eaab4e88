/*
 * Loads the Shop scene, but only when the Photon connection state is anything other than
 * PeerCreated.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopShortcutButton : MonoBehaviour
{
	public void GoBackToLobby()
    {
        if (PhotonNetwork.connectionStateDetailed != ClientState.PeerCreated)
        {
            SceneManager.LoadScene("Shop");
        }
    }
}
