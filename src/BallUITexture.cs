/*
 * One ball icon in a scored-balls panel, synced to all clients through buffered Photon RPCs.
 * Showing or hiding the icon also changes the parent BallsUI count. Setting the solid or stripe
 * sprite also records which group the icon stands for.
 */
using UnityEngine;

public class BallUITexture : MonoBehaviour
{
    public Sprite solid;
    public Sprite stripe;
    public BallColor ballColor;
    public BallKind ballKind;
    public bool scored;

    private void Start()
    {
        // Every icon starts hidden, on this client alone: later joiners hide their own icons at
        // their Start, then replay the buffered shows.
        DisableTexture_RPC();
    }

    public void EnableTexture()
    {
        // AllBuffered runs the RPC on every client, including late joiners. This needs a
        // PhotonView on the same object.
        GetComponent<PhotonView>().RPC("EnableTexture_RPC", PhotonTargets.AllBuffered);
    }
    [PunRPC]
    public void EnableTexture_RPC()
    {
        GetComponent<UnityEngine.UI.Image>().enabled = true;
        scored = true;
        // The count lives on the nearest parent BallsUI, so the icon must sit under one.
        GetComponentInParent<BallsUI>().IncrementScoredBalls();
    }

    public void DisableTexture()
    {
        GetComponent<PhotonView>().RPC("DisableTexture_RPC", PhotonTargets.AllBuffered);
    }
    [PunRPC]
    public void DisableTexture_RPC()
    {
        GetComponent<UnityEngine.UI.Image>().enabled = false;
        // Only a shown icon was counted, and the count never goes below zero. Hiding an icon that
        // was never shown, as Start does, leaves the count as it is.
        if (scored && GetComponentInParent<BallsUI>().scoredBalls > 0)
        {
            GetComponentInParent<BallsUI>().scoredBalls--;
        }
        scored = false;
    }

    public void SetSolidTexture()
    {
        GetComponent<PhotonView>().RPC("SetSolidTexture_RPC", PhotonTargets.AllBuffered);
    }

    [PunRPC]
    public void SetSolidTexture_RPC()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = solid;
        // ballKind follows the sprite, so the icon's group always matches what is drawn.
        ballKind = BallKind.solid;
    }

    public void SetStripeTexture()
    {
        GetComponent<PhotonView>().RPC("SetStripeTexture_RPC", PhotonTargets.AllBuffered);
    }

    [PunRPC]
    public void SetStripeTexture_RPC()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = stripe;
        ballKind = BallKind.stripe;
    }
}
