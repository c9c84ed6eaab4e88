public enum OnSerializeTransform
{
    /// <summary>
    /// Position is synchronized only.
    /// </summary>
    OnlyPosition,

    /// <summary>
    /// Rotation is synchronized only.
    /// </summary>
    OnlyRotation,

    /// <summary>
    /// Scale is synchronized only.
    /// </summary>
    OnlyScale,

    /// <summary>
    /// Position and rotation are synchronized.
    /// </summary>
    PositionAndRotation,

    /// <summary>
    /// Position, rotation, and scale are synchronized.
    /// </summary>
    All
}
