/// <summary>
/// Currently two different encryption modes are supported.
/// </summary>
public enum EncryptionMode
{
    /// <summary>
    /// Message payloads are en-/decripted, but metadata and headers are sent unencrypted.
    /// </summary>
    PayloadEncryption = 0,

    DatagramEncryption = 10
}
