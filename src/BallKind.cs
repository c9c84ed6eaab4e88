/// <summary>
/// Two ball kinds, solid and stripe, valued zero and one.
/// </summary>
public enum BallKind
{
    solid,
    stripe
}
