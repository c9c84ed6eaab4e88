/*
 * Shows one of three fixed tips, picked at random on Start, in the Text component on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour {

    string[] tips = new string[3] {
        "Winning a match you earn double the room fee. If you pay 100 to play, you will earn 200.",
        "You can buy new cues at the Cue Shop with the coins you earn by playing matches.",
        "Spin the Wheel of Fortune to earn free coins."
    };

    void Start()
    {
        ChooseRandomTip();
    }

    void ChooseRandomTip()
    {
        // The int overload excludes its upper bound, so the index is 0, 1 or 2.
        int random = Random.Range(0, this.tips.Length);
        this.GetComponent<Text>().text = this.tips[random];
    }
}
