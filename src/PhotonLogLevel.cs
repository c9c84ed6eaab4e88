/// <summary>
/// Levels with information which will be shown in the log output.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Show only errors. Minimal output. </summary>
    ErrorsOnly = 0,
    /// <summary>Logs some of the workflow.</summary>
    Informational = 1,
    /// <summary>Every operation and cache change will be logged.</summary>
    Full = 2
}
