/*
 * The online version of HoleAI. It pushes a pocketed ball into the pocket and, under the call-pocket
 * rule, decides the match when the black ball goes in: only the client of the player who has the
 * turn knows which hole was declared, so that client decides.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hole : MonoBehaviour
{
    [Tooltip("Id: 1 - 6")]
    public int id;

    public Button chooseButton;

    public bool declared;

    private Vector3 velocity = Vector3.one;

    /// <summary>
    /// Hides the choice button until ActivateSelection; an id outside 1 to 6 makes the index below
    /// throw.
    /// </summary>
    void Start()
    {
        chooseButton.gameObject.SetActive(false);

        // Directions follow id order, so id 2 picks right_back, (1, 0, -1); ids 5 and 6 push
        // straight forward or back.
        Vector3 right_forward = Vector3.right + Vector3.forward;
        Vector3 right_back = Vector3.right + Vector3.back;
        Vector3 left_back = Vector3.left + Vector3.back;
        Vector3 left_forward = Vector3.left + Vector3.forward;
        Vector3 forward = Vector3.forward;
        Vector3 back = Vector3.back;
        Vector3[] pocketVelocities = { right_forward, right_back, left_back, left_forward, forward, back };

        velocity = pocketVelocities[id - 1];
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponent<Ball>())
        {
            // Replaces the ball's velocity: for id 2 it becomes (1, -1, -1), down and away into
            // the pocket.
            collider.GetComponent<Rigidbody>().velocity = velocity + Vector3.down;

            if (collider.GetComponent<Ball>().ballColor == BallColor.black && FindObjectOfType<GameManager>().holeDeclaration)
            {
                // Both start as one found Player so neither stays null; the loop then splits the
                // turn holder from the other.
                Player tookTurn = FindObjectOfType<Player>();
                Player noTurn = FindObjectOfType<Player>();

                foreach (Player player in FindObjectsOfType<Player>())
                {
                    if (player.hasTurn)
                        tookTurn = player;
                    else
                        noTurn = player;
                }

                if (tookTurn.GetComponent<PhotonView>().isMine)
                {
                    // declared belongs to this hole, so only the hole chosen on this client wins;
                    // the black ball in any other hole gives the match to the opponent.
                    if (declared)
                        tookTurn.WinDeclaration();
                    else
                        noTurn.WinByWrongHole();
                }
            }
        }
    }

    public void ActivateSelection()
    {
        chooseButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the label, tints the button green at alpha 80 of 255, and hides the buttons of the
    /// other undeclared holes while this one stays shown.
    /// </summary>
    public void Choose()
    {
        chooseButton.GetComponentInChildren<Text>().text = string.Empty;
        Color32 color = Color.green;
        color.a = 80;
        chooseButton.GetComponent<Image>().color = color;
        declared = true;

        foreach (Hole hole in FindObjectsOfType<Hole>())
        {
            if (!hole.declared && hole != this)
            {
                hole.DeactivateSelection();
            }
        }
    }

    public void DeactivateSelection()
    {
        chooseButton.gameObject.SetActive(false);
    }
}
