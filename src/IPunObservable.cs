using UnityEngine;

public interface IPunObservable
{
    /// <summary>
    /// Enables PhotonView to serialize data sent to other players. This is the synchronization method for PhotonViews.
    /// </summary>
    /// <param name="stream">Stream on which to serialize data.</param>
    /// <param name="info">Includes a number of settings and also about the PhotonView doing the serialization.</param>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
