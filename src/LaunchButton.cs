/*
 * Forwards a launch-button press to the first Player whose PhotonView is owned by this client, and
 * ignores every other Player.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaunchButton : MonoBehaviour
{
    public void LaunchBall()
    {
        foreach (var item in FindObjectsOfType<Player>()) {
            if(item.GetComponent<PhotonView>().isMine)
            {
                item.LaunchBall();
                break;
            }
        }
    }
}
