/// <summary>
/// Rigidbody synchronization options.
/// </summary>
public enum OnSerializeRigidBody
{
    /// <summary>
    /// Only the velocity gets synchronized.
    /// </summary>
    OnlyVelocity,

    /// <summary>
    /// Only the angular velocity gets synchronized.
    /// </summary>
    OnlyAngularVelocity,

    /// <summary>
    /// Both, velocity and angular velocity get synchronized, combining the cases above.
    /// </summary>
    All
}
