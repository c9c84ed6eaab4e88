/*
 * Each frame copies the saved username into this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerName : MonoBehaviour
{
    void Update()
    {
        GetComponent<Text>().text = SavedData.GetUsername();
    }
}
