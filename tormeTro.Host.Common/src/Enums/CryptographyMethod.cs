namespace tormeTro.Host.Common.Enums;

/// <summary>
/// Cryptography Methods
/// </summary>
public enum CryptographyMethod
{
    /// <summary>
    /// No encryption
    /// </summary>
    CrtNone,

    /// <summary>
    /// Rijndael Managed Encryption
    /// </summary>
    CrtRijndaelManaged,

    /// <summary>
    /// Triple DES
    /// </summary>
    CrtTripleDES
}
