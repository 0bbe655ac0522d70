/*
 * Holds the shared encoding, key and IV settings that ManagerGeneralMetadata and PrintLogDecoder
 * read through IOptions.
 */
namespace tormeTro.Host.Engines.Consolidator.LogsManager.Decoders;

public sealed class LogPayloadCodecOptions
{
    /// <summary>
    /// Code page 28591 is ISO-8859-1, which maps each of the 256 byte values to one character.
    /// </summary>
    public int IsoEncodingCodePage { get; init; } = 28591;

    // Placeholder: supply the real key.
    public byte[] RijndaelKey { get; init; } =
    [
        1, 2, 3, 4, 5, 6, 7, 8,
        9, 10, 11, 12, 13, 14, 15, 16
    ];

    public byte[] RijndaelIV { get; init; } = new byte[16];

    // Placeholder: supply the real key.
    public byte[] TripleDesKey { get; init; } =
    [
        1, 2, 3, 4, 5, 6, 7, 8,
        9, 10, 11, 12, 13, 14, 15, 16,
        17, 18, 19, 20, 21, 22, 23, 24
    ];

    /// <summary>
    /// Eight bytes, the TripleDES block size, which CBC requires for the IV.
    /// </summary>
    public byte[] TripleDesIV { get; init; } =
    [
        24, 211, 41, 152, 100, 147, 170, 159
    ];
}
