/*
 * Button handlers that each load one of three fixed scenes by name, plus a check that quits the
 * application while Escape is held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonScript : MonoBehaviour {

    public ButtonScript ()
    {
    }

    public void PlayButton(string GameSceneExample)
    {
        SceneManager.LoadScene("Game Scene Example");
    }

    public void MenuButton(string MainScreenExample)
    {
        SceneManager.LoadScene("Main Screen Scene");
    }

    public void CueShop(string CueShopExample)
    {
        SceneManager.LoadScene("Cue Shop Scene");
    }

    void Update()
    {
        // GetKey is true on each frame the key stays down.
        if (Input.GetKey("escape"))
            Application.Quit();
    }
}
