// Stand-in for the Photon PUN client: a player of the room.
public class PhotonPlayer
{
    /// <summary>
    /// Set once at join; PUN updates remote nicknames when they change.
    /// </summary>
    readonly string remoteName;

    internal PhotonPlayer(int id, string name, bool isLocal)
    {
        ID = id;
        remoteName = name;
        IsLocal = isLocal;
    }

    public int ID { get; internal set; }
    public bool IsLocal { get; }
    public string NickName => IsLocal ? PhotonNetwork.playerName : remoteName;

    public static PhotonPlayer Find(int id)
    {
        if (PhotonNetwork.room == null)
            return PhotonNetwork.player.ID == id ? PhotonNetwork.player : null;
        return PhotonNetwork.room.players.Find(p => p.ID == id);
    }
}
