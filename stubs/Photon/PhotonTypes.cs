// Stand-in for the Photon PUN client: its small types (targets, states, attribute, lobby and room options).
using System;
using System.Collections.Generic;

public enum PhotonTargets
{
    All,
    AllBuffered
}

public enum ClientState
{
    PeerCreated,
    Connecting,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Disconnected
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class TypedLobby
{
    public string Name;

    /// <summary>
    /// The lobby type is dropped; PUN's TypedLobby keeps it.
    /// </summary>
    public TypedLobby(string name, LobbyType type)
    {
        Name = name;
    }
}

public class RoomOptions
{
    public byte MaxPlayers;
    /// <summary>
    /// PublishUserId is never sent here.
    /// </summary>
    public bool PublishUserId;
}

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int masterId;

    internal Room(string name)
    {
        Name = name;
    }

    public string Name { get; }
    public int PlayerCount => players.Count;
}

public class PhotonStream
{
}

public class PhotonMessageInfo
{
}
