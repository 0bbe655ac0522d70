/*
 * Turns an uploaded print log stream into XML text. All bytes are read first. If the content looks
 * like Base64 text, it is decoded; the result is then TripleDES-decrypted unless the file name
 * marks it as unencrypted, and finally it is gunzipped and checked for a leading '<'. A gzip
 * failure returns null, while non-XML text after a successful gunzip throws InvalidDataException.
 * Text decoding here is fixed to ISO-8859-1 rather than taken from the options.
 */
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Options;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

namespace tormeTro.Host.Engines.Consolidator.LogsManager.Decoders;

public sealed class PrintLogDecoder : IPrintLogDecoder
{
    private static readonly Encoding Iso88591 = Encoding.GetEncoding(28591);
    private readonly LogPayloadCodecOptions _opt;

    public PrintLogDecoder(IOptions<LogPayloadCodecOptions> opt)
    {
        _opt = opt.Value;
    }

    public async Task<string?> DecodeToXmlAsync(Stream stream, string originalFileName, CancellationToken ct)
    {
        var raw = await ReadAllBytesAsync(stream, ct);

        // Detection works on character classes only, so text that passes but is not valid Base64
        // (for example, of the wrong length) makes Convert.FromBase64String throw FormatException.
        if (LooksLikeBase64Text(raw))
        {
            raw = Convert.FromBase64String(Encoding.ASCII.GetString(raw).Trim());
        }

        var bytesToCheckGzip = NeedsDecryption(originalFileName) ? TryTripleDesDecrypt(raw) : raw;
        return TryGzipToXml(bytesToCheckGzip);
    }

    /// <summary>
    /// Decryption is skipped only for names like "09-30-...", where the second character of the
    /// attribute segment, the cryptography digit in GenerateV9 names, is '0'; "09-31-..." and
    /// "08-..." both decrypt, as do blank names and names without a hyphen.
    /// </summary>
    private static bool NeedsDecryption(string fileName)
    {
        if (string.IsNullOrWhiteSpace(fileName))
        {
            return true;
        }

        var name = Path.GetFileNameWithoutExtension(fileName);
        var parts = name.Split('-');

        if (parts.Length < 2)
        {
            return true;
        }

        var configNumber = parts[0];
        var securityAttributes = parts[1];

        return configNumber != "09" ||
               securityAttributes.Length < 2 ||
               securityAttributes[1] != '0';
    }

    private static bool LooksLikeBase64Text(byte[] raw)
    {
        // ASCII decoding turns bytes above 0x7F into '?', which fails the character test, and Trim
        // means only interior whitespace other than line breaks can fail it.
        var text = Encoding.ASCII.GetString(raw).Trim();

        if (text.Length < 32)
        {
            return false;
        }

        return text.All(c =>
            char.IsLetterOrDigit(c) ||
            c is '\n' or '\r' or '+' or '/' or '=');
    }

    private static async Task<byte[]> ReadAllBytesAsync(Stream input, CancellationToken ct)
    {
        await using var ms = new MemoryStream();
        await input.CopyToAsync(ms, ct);
        return ms.ToArray();
    }

    private static bool LooksLikeGzip(byte[] bytes)
    {
        // 1F 8B are the two magic bytes at the start of every gzip stream.
        return bytes.Length >= 2 &&
               bytes[0] == 0x1F &&
               bytes[1] == 0x8B;
    }

    private static string? TryGzipToXml(byte[] gzBytes)
    {
        var xmlBytes = TryGzipDecompress(gzBytes);
        if (xmlBytes is null)
        {
            return null;
        }

        var xml = DecodeText(xmlBytes);

        if (!LooksLikeXml(xml))
        {
            throw new InvalidDataException("Payload não parece ser XML.");
        }

        return xml;
    }

    /// <summary>
    /// Every exception, including one from corrupt or non-gzip data, is swallowed and turned into
    /// null, which DecodeToXmlAsync returns as-is.
    /// </summary>
    private static byte[]? TryGzipDecompress(byte[] gzBytes)
    {
        try
        {
            using var input = new MemoryStream(gzBytes);
            using var gzip = new System.IO.Compression.GZipStream(
                input,
                System.IO.Compression.CompressionMode.Decompress);

            using var output = new MemoryStream();
            gzip.CopyTo(output);
            return output.ToArray();
        }
        catch
        {
            return null;
        }
    }

    private byte[] TryTripleDesDecrypt(byte[] cipher)
    {
        // This provider defaults to CBC with PKCS7 padding; a wrong key or bad padding throws
        // CryptographicException, which is not caught on the way out of DecodeToXmlAsync.
        using var tdes = new TripleDESCryptoServiceProvider();

        using var input = new MemoryStream(cipher);
        using var cryptoStream = new CryptoStream(
            input,
            tdes.CreateDecryptor(_opt.TripleDesKey, _opt.TripleDesIV),
            CryptoStreamMode.Read);

        using var output = new MemoryStream();
        cryptoStream.CopyTo(output);
        return output.ToArray();
    }

    private static string DecodeText(byte[] bytes)
    {
        return Iso88591.GetString(bytes);
    }

    private static bool LooksLikeXml(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }

        // Any text whose first non-whitespace character is '<' passes, and that case includes the
        // <?xml declaration.
        var trimmed = text.TrimStart();
        return trimmed.StartsWith("<?xml", StringComparison.OrdinalIgnoreCase) ||
               trimmed.StartsWith("<", StringComparison.Ordinal);
    }
}
