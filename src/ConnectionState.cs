/// <summary>A number of these states are used internally by PUN to keep track of the peer and connection level.</summary>
public enum ConnectionState
{
    /// <summary>Default and at runtime this stands for "not connected".</summary>
    Disconnected,

    Connecting,

    /// <summary>
    /// The client is connected to Photon and may operate on the server (join a room, get lobby stats, etc).
    /// </summary>
    Connected,

    /// <summary>
    /// The client disconnects (from any server).
    /// </summary>
    Disconnecting,

    InitializingApplication,
}
