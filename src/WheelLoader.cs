using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class WheelLoader : MonoBehaviour
{
    public Text errorUI;
    int lastDay = 0;

    public void LoadWheel()
    {
        lastDay = SavedData.GetLastDayWheel();

        if (DateTime.Now.Day != lastDay)
        {
            SceneManager.LoadScene("Wheel");
        }
        else
        {
            errorUI.text = "You used wheel for today.";
        }
    }
}
