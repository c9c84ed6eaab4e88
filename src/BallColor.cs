/// <summary>
/// Nine ball colours, listed from blue through to black.
/// </summary>
public enum BallColor
{
    blue,
    brown,
    green,
    orange,
    purple,
    red,
    yellow,
    white,
    black

}
