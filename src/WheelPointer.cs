/*
 * Each time the pointer's 2D trigger enters a reward segment, that segment's chipReward becomes
 * the Wheel's reward, so the last segment entered wins.
 */
using UnityEngine;

public class WheelPointer : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.GetComponent<WheelReward>())
        {
            FindObjectOfType<Wheel>().reward = collider.GetComponent<WheelReward>().chipReward;
        }

    }
}
