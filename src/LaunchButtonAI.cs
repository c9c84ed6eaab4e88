/*
 * Forwards a launch-button press to the first PlayerAI marked isLocal, and ignores every other
 * PlayerAI.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaunchButtonAI : MonoBehaviour
{
    public void LaunchBall()
    {
        foreach (var item in FindObjectsOfType<PlayerAI>())
        {
            if (item.isLocal)
            {
                item.LaunchBall();
                break;
            }
        }
    }
}
