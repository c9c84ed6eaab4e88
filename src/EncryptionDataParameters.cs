public static class EncryptionDataParameters
{
    /// <summary>Key for encryption mode.</summary>
    public const byte Mode = 0;

    /// <summary>Key for first encryption secret</summary>
    public const byte Secret1 = 1;

    /// <summary>Key for second encryption secret</summary>
    public const byte Secret2 = 2;
}
