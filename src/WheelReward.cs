/*
 * Reads its reward amount by parsing the integer shown in its own Text label at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelReward : MonoBehaviour {

    public int chipReward;

    // Use this for initialization
    void Start () {
        // Int32.Parse throws if the label isn't a plain integer.
        this.chipReward = System.Int32.Parse(this.GetComponent<Text>().text);
		
	}
}
