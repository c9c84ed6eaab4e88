/*
 * Replaces the current scene with the scene whose name is passed in, for use as a UI button
 * target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{

    public void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }
}
