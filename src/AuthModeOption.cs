/// <summary>
/// Options for authentication modes. Leads to different protocols.
/// </summary>
public enum AuthModeOption
{
    Auth = 0,
    AuthOnce = 1,
    AuthOnceWss = 2
}
