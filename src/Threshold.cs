/*
 * Holds a LineRenderer reference and a distance of 2; Update performs no work.
 */
using UnityEngine;

public class Threshold : MonoBehaviour {
    public LineRenderer lineRenderer;
    float minD = 2f;
    void Update () {
    }
}
