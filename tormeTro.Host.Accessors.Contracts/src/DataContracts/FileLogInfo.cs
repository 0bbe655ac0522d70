namespace tormeTro.Host.Accessors.Contracts.DataContracts;

/// <summary>
/// Record with init-only members, so a changed copy needs a with-expression. Version is a string
/// defaulting to "9". IpAddress and IPAddress are separate properties, each set on its own.
/// </summary>
public sealed record FileLogInfo
{
    /// <summary>File name (ex: 20180230171510_28_120.GDM)</summary>
    public string FileName { get; init; } = string.Empty;

    /// <summary>xml document type (current version 9)</summary>
    public string Version { get; init; } = "9";

    /// <summary>File compression type method</summary>
    public Common.Enums.CompressionMethod CompressionMethod { get; init; }

    /// <summary>Cryptography method</summary>
    public Common.Enums.CryptographyMethod CryptographyMethod { get; init; }

    /// <summary>File date and time of creation</summary>
    public DateTime DateTimeFile { get; init; }

    /// <summary>Ip address of File Origin</summary>
    public string? IpAddress { get; init; }

    /// <summary>File hash 256 encoded as UTF8</summary>
    public string? Hash { get; init; }

    /// <summary>Name of origin machine</summary>
    public string? Name { get; init; }

    /// <summary>Ip of origin machine</summary>
    public string? IPAddress { get; init; }
}
