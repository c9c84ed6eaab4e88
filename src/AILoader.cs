/*
 * Scene-launch handlers for the six computer-opponent stakes. Each handler checks the saved coin
 * balance against its fixed wage. If the balance covers it, the handler stores the wage in the
 * static GameManagerAI.wageAI and loads the "AI" scene. Otherwise it writes an error into the UI
 * Text tagged "ErrorUI".
 */
using UnityEngine;

public class AILoader : MonoBehaviour
{
    /// <summary>
    /// The six stake tiers, from 100 up to 50000 coins. Each LoadAIWageN method uses exactly one of
    /// them.
    /// </summary>
    private int wage1 = 100;
    private int wage2 = 500;
    private int wage3 = 1000;
    private int wage4 = 5000;
    private int wage5 = 20000;
    private int wage6 = 50000;

    /// <summary>
    /// The check is inclusive: with 100 coins, wage1 (100) loads the match, while 99 coins shows
    /// the error. No coins are deducted here.
    /// </summary>
    public void LoadAIWage1()
    {
        if (SavedData.GetCoins() >= wage1)
        {
            // The wage must be written to the static field before LoadScene, because the static
            // field is how the value reaches the AI scene.
            GameManagerAI.wageAI = wage1;
            UnityEngine.SceneManagement.SceneManager.LoadScene("AI");

        }
        else
        {
            // This needs an active object tagged "ErrorUI" carrying a Text component in the
            // current scene. The same message is reused by every tier.
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<UnityEngine.UI.Text>().text = "Not enough money to play";
        }
    }

    public void LoadAIWage2()
    {
        if (SavedData.GetCoins() >= wage2)
        {
            GameManagerAI.wageAI = wage2;
            UnityEngine.SceneManagement.SceneManager.LoadScene("AI");

        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<UnityEngine.UI.Text>().text = "Not enough money to play";
        }
    }

    public void LoadAIWage3()
    {
        if (SavedData.GetCoins() >= wage3)
        {
            GameManagerAI.wageAI = wage3;
            UnityEngine.SceneManagement.SceneManager.LoadScene("AI");

        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<UnityEngine.UI.Text>().text = "Not enough money to play";
        }
    }

    public void LoadAIWage4()
    {
        if (SavedData.GetCoins() >= wage4)
        {
            GameManagerAI.wageAI = wage4;
            UnityEngine.SceneManagement.SceneManager.LoadScene("AI");

        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<UnityEngine.UI.Text>().text = "Not enough money to play";
        }
    }


    public void LoadAIWage5()
    {
        if (SavedData.GetCoins() >= wage5)
        {
            GameManagerAI.wageAI = wage5;
            UnityEngine.SceneManagement.SceneManager.LoadScene("AI");

        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<UnityEngine.UI.Text>().text = "Not enough money to play";
        }
    }

    public void LoadAIWage6()
    {
        if (SavedData.GetCoins() >= wage6)
        {
            GameManagerAI.wageAI = wage6;
            UnityEngine.SceneManagement.SceneManager.LoadScene("AI");

        }
        else
        {
            GameObject.FindGameObjectWithTag("ErrorUI").GetComponent<UnityEngine.UI.Text>().text = "Not enough money to play";
        }
    }
}
