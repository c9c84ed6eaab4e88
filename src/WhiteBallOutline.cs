/*
 * While the aim outline's trigger touches a ball, predicts and draws the collision. The launcher's
 * shot direction is split into the part perpendicular to the line of centres, drawn from the
 * outline, and the part along it, drawn from the ball. A shot leaning away from the ball detaches
 * the launcher from its snap circle, and both lines clear when contact ends.
 */
using UnityEngine;

public class WhiteBallOutline : MonoBehaviour 
{

    WhiteBallLauncherAI WballLauncher_AI;
    WhiteBallLauncher WballLauncher;
    LineRenderer line1;

    bool occupied;

    // Use this for initialization
    void Start () 
    {
        WballLauncher_AI = FindObjectOfType<WhiteBallLauncherAI>();
        WballLauncher = FindObjectOfType<WhiteBallLauncher>();
        line1 = GetComponent<LineRenderer>();
    }


    void OnTriggerStay(Collider collider)
    {

        // Reacts to any BallAI, and to a Ball only while occupied is false.
        if (collider.GetComponent<BallAI>() || (collider.GetComponent<Ball>() && !occupied)) // when touch ball
        {

            Vector3 direction = Vector3.one;
            float magnitude = 1;

            // The AI launcher is used whenever one exists; magnitude 1 gives the direction without
            // scaling.
            if(WballLauncher_AI)
            {
                direction = WballLauncher_AI.CalculateVelocity(magnitude);
            }
            else
            {
                direction = WballLauncher.CalculateVelocity(magnitude);
            }
            Vector2 direction2 = new Vector2(direction.x, direction.z);

            Vector2 whitePos = new Vector2(transform.position.x, transform.position.z);
            Vector2 ballPosition = new Vector2(collider.transform.position.x, collider.transform.position.z);
            //v = u - (u dot n)n

            Vector2 v1 = direction2 - Vector2.Dot(direction2, whitePos - ballPosition) / Vector2.SqrMagnitude(ballPosition - whitePos) * (whitePos - ballPosition);
            // v1 removes from the shot its component along the line of centres, and v2 keeps only
            // that component. With shot (1, 0), outline at the origin and ball at (1, 1), v1 is
            // (0.5, -0.5) and v2 is (0.5, 0.5).
            Vector2 v2 = -(Vector2.Dot(-direction2, ballPosition - whitePos) / Vector2.SqrMagnitude(ballPosition - whitePos)) * (ballPosition - whitePos);
            Vector3 result = transform.position - collider.transform.position;
            Vector2 result2d = new Vector2(result.x, result.z);

            float angle = Vector2.Angle(result2d, direction2);
            // Under 70 degrees means the shot points away from the touched ball rather than into
            // it.
            if (angle < 70)
            {
                if(WballLauncher_AI)
                {
                    WballLauncher_AI.Detach();

                }
                else
                {
                    WballLauncher.Detach();

                }
            }

            LineRenderer line2 = collider.GetComponent<LineRenderer>();
            // Both lines are drawn at height 1, starting from the outline and ball centres.
            line1.SetPosition(0, new Vector3(transform.position.x, 1, transform.position.z));
            line2.SetPosition(0, new Vector3(collider.transform.position.x, 1, collider.transform.position.z));
            line1.SetPosition(1, new Vector3(transform.position.x + v1.x, 1, transform.position.z + v1.y));
            line2.SetPosition(1, new Vector3(collider.transform.position.x + v2.x, 1, collider.transform.position.z + v2.y));
        }
       
    }


    void OnTriggerExit(Collider collider)
    {
        if (collider.GetComponent<BallAI>() || collider.GetComponent<Ball>())
        {
            
            LineRenderer line1 = GetComponent<LineRenderer>();
            LineRenderer line2 = collider.GetComponent<LineRenderer>();


            line1.SetPosition(0, Vector3.zero);
            line2.SetPosition(0, Vector3.zero);
            line1.SetPosition(1, Vector3.zero);
            line2.SetPosition(1, Vector3.zero);
        }
    }
        
}
