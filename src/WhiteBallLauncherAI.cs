/*
 * Handles cue-ball placement and aiming for a game against PlayerAI, without Photon. Update's
 * free-ball check and cue placement look up PlayerAI objects on every frame, and releasing a
 * dragged ball only clears freeBall. Launch derives a velocity from the direction from ball to
 * outline and applies it locally through SendVelocity, which also notifies the PlayerAI whose turn
 * it is. LaunchAI applies a given velocity directly, skipping aim state and line resets.
 */
using UnityEngine;

public class WhiteBallLauncherAI : MonoBehaviour {

    // local
    public GameObject outline;
    public Transform threshold;
    public Transform cursorTransform;
    public Vector3 initStartPos;
    public Vector3 startPos;
    public Vector3 endPos;
    public AudioClip launchSound;
    public SpriteRenderer arrows;
    public BoxCollider trigger;
    public float tableXLeft;
    public float tableXRight;
    public float tableYUp;
    public float tableYDown;
    public float angle;
    /// <summary>
    /// Set by EnableAim and cleared by DisableAim; Update steers the aim target only while this is
    /// set and freeBall is not.
    /// </summary>
    public bool aim;
    public bool freeBall;
    public bool mouseDown;
    public bool snappedOnBall;
    public float circleAngle;
    private LineRenderer lineRenderer;
    private Camera mainCamera;
    private Vector3 K; // circle center
    private float r; // circle radius

    



	private void Start()
	{
        lineRenderer = GetComponentInChildren<LineRenderer>();
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, lineRenderer.GetPosition(0));
        mainCamera = Camera.main;
        arrows.enabled = false;
        outline.SetActive(false);
        GetComponent<AudioSource>().clip = launchSound;
	}



	private void Update()
	{

        //enable or disable setting white ball
        if (LocalPlayerHasFreeBall())
        {
            arrows.enabled = true;
            trigger.enabled = true;
            // While placing, the ball is kinematic with its sphere collider off, so physics
            // neither moves nor blocks it.
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<SphereCollider>().enabled = false;
        }
        else
        {
            arrows.enabled = false;
            trigger.enabled = false;
            GetComponent<SphereCollider>().enabled = true;
            GetComponent<Rigidbody>().isKinematic = false;
        }



        if (freeBall)
        {
            Vector3 newPos = GetMousePos();
            

            transform.position = newPos;

            outline.SetActive(false);
            outline.GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
            outline.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);

        }
		else if (aim)
		{
            

            
            // Looks up a PlayerAI each frame and puts its cue on the ball.
            FindObjectOfType<PlayerAI>().cue.transform.position = this.transform.position;

            if (mouseDown)
            {
                endPos = GetMousePosRaw();

                // Offsets the target by cursor movement since startPos relative to the outline;
                // outline z 0, startPos z 2 and endPos z 1 give z -1, then clamped to the table.
                threshold.position =
                    new Vector3(outline.transform.position.x + endPos.x - startPos.x,
                                this.transform.position.y,
                                outline.transform.position.z + endPos.z - startPos.z);

                //threshold cant exceed table bounds
                if (threshold.position.x < tableXLeft)
                {
                    threshold.position =
                        new Vector3(tableXLeft,
                                    threshold.position.y,
                                    threshold.position.z);

                }
                else if (threshold.position.x > tableXRight)
                {
                    threshold.position =
                        new Vector3(tableXRight,
                                    threshold.position.y,
                                    threshold.position.z);
                }

                if (threshold.position.z > tableYUp)
                {
                    threshold.position =
                        new Vector3(threshold.position.x,
                                    threshold.position.y,
                                    tableYUp);
                }
                else if (threshold.position.z < tableYDown)
                {
                    threshold.position =
                        new Vector3(threshold.position.x,
                                    threshold.position.y,
                                    tableYDown);
                }





                if (snappedOnBall)
                {


                    float rotSpeed = 10;
                    // The axis is picked by comparing signed x and z deltas, and the angle turns
                    // 10 degrees per unit of cursor travel; moving (-0.3, 0, 0.4) takes the z
                    // branch and, z having grown, adds 5 degrees.
                    if (GetMousePosRaw().x - startPos.x > GetMousePosRaw().z - startPos.z)
                    {
                        if (GetMousePosRaw().x > startPos.x)
                        {
                            circleAngle += (GetMousePosRaw() - startPos).magnitude * rotSpeed;
                        }
                        else
                        {
                            circleAngle -= (GetMousePosRaw() - startPos).magnitude * rotSpeed;
                        }
                    }
                    else
                    {
                        if (GetMousePosRaw().z > startPos.z)
                        {
                            circleAngle += (GetMousePosRaw() - startPos).magnitude * rotSpeed;
                        }
                        else
                        {
                            circleAngle -= (GetMousePosRaw() - startPos).magnitude * rotSpeed;
                        }
                    }

                    // Places the target on the circle of radius r about K; at circleAngle 180 and
                    // r 2 it sits two units along -x from K. This overrides the table clamp above.
                    float xCirclePos = r * Mathf.Cos(circleAngle * Mathf.Deg2Rad) + K.x;
                    float zCirclePos = r * Mathf.Sin(circleAngle * Mathf.Deg2Rad) + K.z;

                    Vector3 v = new Vector3(xCirclePos, this.transform.position.y, zCirclePos);
                    
                    threshold.position = v;



                    float detachThreshold = 6;
                    // Beyond 6 world units from the starting cursor position, the target leaves
                    // the circle.
                    if ((GetMousePosRaw() - initStartPos).magnitude > detachThreshold)
                    {
                        Detach();
                    }

                    startPos = GetMousePosRaw();

                }
                else
                {
                    // Keeps the free target moving by per-frame increments instead of by the total
                    // drag.
                    startPos = endPos;
                }


            }

            lineRenderer.SetPosition(0, this.transform.position);

            outline.SetActive(true);
            // The line runs from ball to target; the outline is moved there before CalculateAngle
            // reads the line.
            lineRenderer.SetPosition(1, threshold.position);
            outline.transform.position = threshold.position;

            CalculateAngle();




        }

	}





	/// <summary>
	/// Zeroes both lines, moves the outline to the origin and hides it; Launch calls this last.
	/// </summary>
	public void ResetLine()
	{
        lineRenderer.SetPosition(0, Vector3.zero);
        lineRenderer.SetPosition(1, Vector3.zero);

        outline.GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
        outline.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);

        outline.transform.position = Vector3.zero;
        outline.SetActive(false);
    }


    public void SetCircle(Vector3 center, float radius)
    {
        // Begins at the outline's own angle about center, so snapping keeps the target in place;
        // an outline at center plus (-r, 0, 0) gives 180.
        circleAngle = Mathf.Atan2(outline.transform.position.z - center.z, outline.transform.position.x - center.x) * Mathf.Rad2Deg;

        initStartPos = GetMousePosRaw();
        startPos = initStartPos;
        K = center;
        r = radius;
    }

    public void Detach()
    {
        snappedOnBall = false;
        lineRenderer.SetPosition(0, this.transform.position);
        outline.SetActive(true);



    }

    /// <summary>
    /// Cursor clamped to the table rectangle at the ball's height, which is where a dragged ball is
    /// put.
    /// </summary>
    Vector3 GetMousePos()
	{
        Vector3 mousePos = mainCamera.ScreenToWorldPoint(Input.mousePosition);

        // Camera Boundaries
        if (mousePos.x < tableXLeft)
        {
            mousePos = new Vector3(tableXLeft, mousePos.y, mousePos.z);

        }
        else if (mousePos.x > tableXRight)
        {
            mousePos = new Vector3(tableXRight, mousePos.y, mousePos.z);
        }

        if (mousePos.z > tableYUp)
        {
            mousePos = new Vector3(mousePos.x, mousePos.y, tableYUp);
        }
        else if (mousePos.z < tableYDown)
        {
            mousePos = new Vector3(mousePos.x, mousePos.y, tableYDown);
        }



        Vector3 v = new Vector3(mousePos.x, this.transform.position.y, mousePos.z);
        return v;
	}


    /// <summary>
    /// Raw cursor at the ball's height, so subtracting startPos gives horizontal movement only.
    /// </summary>
    public Vector3 GetMousePosRaw()
    {
        Vector3 mousePos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 v = new Vector3(mousePos.x, this.transform.position.y, mousePos.z);
        return v;
    }


    void OnMouseDown()
    {
        // Clicking starts a drag only when a local PlayerAI has a free ball, and it ends any aim.
        if (LocalPlayerHasFreeBall())
        {
            DisableAim();
            EnableFreeBall();

        }
    }

    void OnMouseUp()
    {
        // Release only ends dragging; the ball stays wherever Update last put it.
        DisableFreeBall();
    }




    /// <summary>
    /// True when any PlayerAI marked isLocal has freeBall; the search is repeated on each call.
    /// </summary>
    bool LocalPlayerHasFreeBall()
    {
        foreach(PlayerAI player in FindObjectsOfType<PlayerAI>())
        {
            if(player.isLocal && player.freeBall)
            {
                return true;
            }
        }
        return false;

    }


    public void EnableFreeBall()
    {
        freeBall = true;
    }

    public void DisableFreeBall()
    {
        freeBall = false;
    }



    /// <summary>
    /// Stores and returns the aim heading in degrees, from -180 to 180, in the x-z plane; a target
    /// one unit along -x gives 180.
    /// </summary>
    public float CalculateAngle()
    {
        Vector3 first = lineRenderer.GetPosition(0);
        Vector3 second = lineRenderer.GetPosition(1);

        angle = Mathf.Atan2(second.z - first.z, second.x - first.x) * Mathf.Rad2Deg;

        return angle;
    }



    /// <summary>
    /// Unit direction from ball to outline times magnitude, keeping the current vertical velocity;
    /// outline (0, 0, -2) from a ball at the origin with magnitude 5 gives (0, vy, -5).
    /// </summary>
    public Vector3 CalculateVelocity(float magnitude)
    {

        Vector3 currentPos = transform.position; // vector start point
        Vector3 targetPos = outline.transform.position; // vector end point

        Vector3 difference = targetPos - currentPos;
        Vector3 normalized = difference.normalized;
        Vector3 force = new Vector3(normalized.x * magnitude, GetComponent<Rigidbody>().velocity.y, normalized.z * magnitude);
        return force;
    }


    public void Launch(float magnitude)
    {
        // Aiming stops first, and the velocity is taken while the outline still marks the target,
        // before ResetLine sends it to the origin.
        DisableAim();
        Vector3 v = CalculateVelocity(magnitude);
        SendVelocity(v);
        lineRenderer.SetPosition(1, lineRenderer.GetPosition(0));

        GetComponent<AudioSource>().Play();
        FindObjectOfType<GameManagerAI>().RemoveAllLinesFromBalls();
        snappedOnBall = false;

        ResetLine();
    }

    /// <summary>
    /// Takes a precomputed velocity; no aim, line or outline state is touched.
    /// </summary>
    public void LaunchAI(Vector3 velocity)
    {
        SendVelocity(velocity);
       GetComponent<AudioSource>().Play();
    }

    public void SendVelocity(Vector3 v)
    {
        // Applied locally; then BallLaunched goes to the PlayerAI whose id equals GameManagerAI's
        // playerHasTurn.
        GetComponent<Rigidbody>().velocity = v;
        foreach (PlayerAI player in FindObjectsOfType<PlayerAI>())
        {
            if (player.id == FindObjectOfType<GameManagerAI>().playerHasTurn)
            {
                player.BallLaunched();
            }
        }
    }



    public void EnableAim()
    {
        aim = true;
        startPos = GetMousePosRaw();
        initStartPos = startPos;
        mouseDown = true;
    }

    public void DisableAim()
    {
        aim = false;
        mouseDown = false;
    }

}
