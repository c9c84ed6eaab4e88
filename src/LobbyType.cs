public enum LobbyType : byte
{
    /// <summary>
    /// Standard lobby.
    /// </summary>
    Default = 0,

    /// <summary>
    /// SQL lobby.
    /// </summary>
    SqlLobby = 2,

    /// <summary>
    /// Asynchronous lobby.
    /// </summary>
    AsyncRandomLobby = 3
}
