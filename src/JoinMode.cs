public enum JoinMode : byte
{
    /// <summary> Default mode: Enter a room/game .</summary>
    Default = 0,

    CreateIfNotExists = 1,

    /// <summary> Used for games where players may resume participation, even if they left before. </summary>
    JoinOrRejoin = 2,

    /// <summary> Used for games where players may resume participation (rejoin). Player must have been in the room earlier. </summary>
    RejoinOnly = 3
}
