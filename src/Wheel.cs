/*
 * Spins the fortune wheel from a random angle and slows it each frame until it stops. It then pays
 * the reward chosen by WheelPointer through Bank, stamps today as the wheel day and returns to the
 * Main scene after two two-second waits.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class Wheel : MonoBehaviour {

    public GameObject wheel, pointer, rewardGO;
    public Text rewardText;
    public float rotationSpeed = 1f;
    public float rotationDecreasePerSecond = 0.05f;

    public int reward;
    bool gaveReward = false;
	// Use this for initialization
	void Start () {
        RandomInitialRotation();
	}
	
	// Update is called once per frame
	void Update () {
        if (rotationSpeed > 0)
        {
            // Rotation is applied per frame while the decrease is per second, so with the defaults
            // of 1 and 0.05 the wheel spins for about 20 seconds.
            this.wheel.transform.Rotate(new Vector3(0, 0, rotationSpeed));
            this.rotationSpeed -= this.rotationDecreasePerSecond * Time.deltaTime;
        }
        else if (rotationSpeed <= 0 && !gaveReward)
        {

            this.rotationSpeed = 0;
            StartCoroutine(GiveReward());
            // Set right after starting the coroutine so later frames at zero speed don't pay the
            // reward again.
            gaveReward = true;
        }
	}

    void RandomInitialRotation()
    {
        float random = UnityEngine.Random.Range(0f, 360f);
        this.wheel.transform.eulerAngles = new Vector3(0, 0, random);
    }

    IEnumerator GiveReward()
    {
        float delayOfRewardAnimation = 2f;
        FindObjectOfType<Bank>().AddCoins(reward);
        this.rewardText.text = "You earned " + reward.ToString() + " coins";
        // Stores the day count since DateTime.MinValue, the same measure WheelLoader compares
        // against.
        SavedData.SaveLastDayWheel((DateTime.Today - DateTime.MinValue).Days);
        rewardGO.SetActive(true);
        yield return new WaitForSeconds(delayOfRewardAnimation);
        rewardGO.SetActive(false);
        StartCoroutine(LoadLobbyLevelInSeconds());
    }

    IEnumerator LoadLobbyLevelInSeconds()
    {
        float delay = 2f;
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene("Main");
    }
}
