/*
 * Opens the Wheel scene unless the saved wheel day equals today's day count since
 * DateTime.MinValue, in which case it shows a message instead.
 */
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
        // A never-saved key reads as 0, which never equals today's count, so the first spin is
        // allowed.
        lastDay = SavedData.GetLastDayWheel();

        if ((DateTime.Today - DateTime.MinValue).Days != lastDay)
        {
            SceneManager.LoadScene("Wheel");
        }
        else
        {
            errorUI.text = "You used wheel for today.";
        }
    }
}
