/*
 * Runs the pockets of the offline (AI) table. When a ball enters a pocket's trigger, it is pushed
 * along a fixed direction chosen by the pocket's id, plus downward. If the ball is the black one
 * and GameManagerAI.holeDeclaration is set, the pocket decides the game result from whose turn it
 * is, whether that player is local, and whether this pocket was declared. The choose buttons let
 * the player mark one pocket as declared, which hides the buttons of the other pockets that are
 * not declared.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoleAI : MonoBehaviour
{
    [Tooltip("Id: 1 - 6")]
    public int id;

    public Button chooseButton;

    public bool declared;

    private Vector3 velocity = Vector3.one;

    // Start is called before the first frame update
    void Start()
    {
        chooseButton.gameObject.SetActive(false);

        Vector3 right_forward = Vector3.right + Vector3.forward;
        Vector3 right_back = Vector3.right + Vector3.back;
        Vector3 left_back = Vector3.left + Vector3.back;
        Vector3 left_forward = Vector3.left + Vector3.forward;
        Vector3 forward = Vector3.forward;
        Vector3 back = Vector3.back;
        Vector3[] pocketVelocities = { right_forward, right_back, left_back, left_forward, forward, back};

        // The id is 1-based, so id 1 reads index 0 (right_forward, (1,0,1)) and id 6 reads back
        // (0,0,-1). An id outside 1..6 throws IndexOutOfRangeException here.
        velocity = pocketVelocities[id - 1];
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponent<BallAI>())
        {
            // This replaces the ball's velocity rather than adding to it. For id 5 the ball gets
            // (0,-1,1).
            collider.GetComponent<Rigidbody>().velocity = velocity + Vector3.down;

            if (collider.GetComponent<BallAI>().ballColor == BallColor.black)
            {
                if(FindObjectOfType<GameManagerAI>().holeDeclaration)
                {
                    // Both start as the same PlayerAI so that neither is null if the loop does not
                    // assign one. The loop then splits the players by hasTurn.
                    PlayerAI tookTurn = FindObjectOfType<PlayerAI>();
                    PlayerAI noTurn = FindObjectOfType<PlayerAI>();

                    foreach (PlayerAI player in FindObjectsOfType<PlayerAI>())
                    {
                        if (player.hasTurn)
                            tookTurn = player;
                        else
                            noTurn = player;
                    }

                    // A non-local shooter sinking black wins outright, a local shooter wins only
                    // into a declared pocket, and otherwise the other player wins.
                    if (!tookTurn.isLocal)
                        tookTurn.WinByBlackBallScore();
                    else if(declared)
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

    public void Choose()
    {
        chooseButton.GetComponentInChildren<Text>().text = string.Empty;
        Color32 color = Color.green;
        color.a = 80;
        chooseButton.GetComponent<Image>().color = color;
        declared = true;

        // Pockets that are already declared, and this one, keep their buttons.
        foreach (HoleAI hole in FindObjectsOfType<HoleAI>())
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
