using UnityEngine;

public class LineCollider : MonoBehaviour
{

    public bool isTrigger;

    Transform start;
    Transform target;
    LineRenderer line;
    BoxCollider lineCollider;

    float lineWidth;

    // Start is called before the first frame update
    void Start()
    {
        //getting the line renderer we are attached to. 
        line = GetComponent<LineRenderer>();
        // creating a childed gameobject that has box collider
        lineCollider = new GameObject("Line Collider").AddComponent<BoxCollider>();
        //the gameobject will be parented to the object this line renderer is attached to, ie the gameobject will be its child
        lineCollider.transform.parent = line.transform;
        // the box collider is a trigger only when isTrigger is set
        lineCollider.isTrigger = isTrigger;
        // the collider is four times as wide as the line
        lineWidth = line.startWidth * 4;
    }

    // Update is called once per frame
    void Update()
    {
        CalculateColliderSize(line.GetPosition(0), line.GetPosition(1));
    }

    public void CalculateColliderSize(Vector3 startPoint, Vector3 endPoint)
    {
        //calculating the distance between the start and end point
        float lineDistance = Vector3.Distance(startPoint, endPoint);
        //resizing the box collider size to match the distance between the start and end. the lineWidth value determines how thicker of a line that we want
        lineCollider.size = new Vector3(lineDistance, 0.02f, lineWidth);
        //position of the collider will be between the start and end points
        Vector3 colliderPos = (startPoint + endPoint) / 2;
        lineCollider.transform.position = colliderPos;
        //find the angle of the line in the x/z plane; it is negated because rotation around the y axis runs clockwise
        float angle = Mathf.Atan2(endPoint.z - startPoint.z, endPoint.x - startPoint.x) * Mathf.Rad2Deg * -1;
        //after having gotten the angle we, actually rotate the collider to match the angle of the line distance.
        lineCollider.transform.eulerAngles = new Vector3(0, angle, 0);
    }
}
