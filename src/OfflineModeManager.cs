/*
 * On start, turns the listed buttons off when Photon runs in offline mode and back on otherwise,
 * so options that need the server are unavailable offline.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineModeManager : MonoBehaviour
{
    public Button[] buttonsToDisable;

    // Start is called before the first frame update
    void Start()
    {
        // This is read once at Start, so later changes to offlineMode do not update the buttons
        // until the scene reloads.
        if (PhotonNetwork.offlineMode)
        {
            DisableButtons();
        }
        else
        {
            EnableButtons();
        }
    }

    void DisableButtons()
    {
        foreach (var button in buttonsToDisable)
        {
            button.interactable = false;
        }
    }

    void EnableButtons()
    {
        foreach (var button in buttonsToDisable)
        {
            button.interactable = true;
        }
    }
}
