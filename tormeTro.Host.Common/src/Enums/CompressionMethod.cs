namespace tormeTro.Host.Common.Enums;

/// <summary>
/// Compression tools for file transmission
/// </summary>
public enum CompressionMethod
{
    /// <summary>The Xceed Compression Formats</summary>
    CmpXceedCompressionFormats,

    /// <summary>The Xceed Log Compression</summary>
    CmpStatusLogs4,

    /// <summary>No Compression</summary>
    CmpNone,

    /// <summary>The GZip compression algorithm.</summary>
    CmpGZipStream
}
