public enum OwnershipOption
{
    /// <summary>
    /// In this ownership mode, ownership can't be given to another player.
    /// </summary>
    Fixed,

    /// <summary>
    /// Ownership can be taken away from the current owner who can't object.
    /// </summary>
    Takeover,

    /// <summary>
    /// Ownership is requested and awaits confirmation from the owner, can be denied.
    /// </summary>
    Request
}
