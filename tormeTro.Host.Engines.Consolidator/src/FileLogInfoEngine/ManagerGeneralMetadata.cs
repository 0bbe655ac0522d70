/*
 * Converts log payloads between their stored form and plain text. Reading decrypts and then
 * decompresses; writing compresses and then encrypts, the same steps in reverse order, so a value
 * written by SetDataFile can be read back by GetDataFile with the same method pair. Every
 * intermediate value is a string produced through the single-byte encoding named in the options
 * (ISO-8859-1 by default), which maps each byte to one character and back, so binary cipher and
 * compressed data survive the string steps. Keys and the TripleDES IV come from
 * LogPayloadCodecOptions, and CmpStatusLogs4 is rejected in both directions.
 */
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Options;
using tormeTro.Host.Common.Enums;
using tormeTro.Host.Engines.Consolidator.LogsManager.Decoders;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

namespace tormeTro.Host.Engines.Consolidator.FileLogInfoEngine;

public sealed class ManagerGeneralMetadata :IManagerGeneralMetadata
{
    private readonly LogPayloadCodecOptions _opt;
    /// <summary>
    /// Used for every byte/string conversion in this class; reading and writing must use the same
    /// code page, or binary data changes in the string steps.
    /// </summary>
    private readonly Encoding _iso;

    public ManagerGeneralMetadata(IOptions<LogPayloadCodecOptions> opt)
    {
         // A null options wrapper and a null Value both end in ArgumentNullException.
         var optValue = opt?.Value;
         if (optValue == null)
         {
             throw new ArgumentNullException(nameof(opt));
         }
 
         _opt = optValue;
         _iso = Encoding.GetEncoding(_opt.IsoEncodingCodePage);
    }

    /// <summary>
    /// isFile chooses whether the first argument is a path read as raw bytes or content turned into
    /// bytes with _iso; null content with isFile false becomes an empty array.
    /// </summary>
    public string GetDataFile(
        string filePathOrContent,
        bool isFile,
        CompressionMethod comp,
        CryptographyMethod crypto)
    {
        if (comp == CompressionMethod.CmpStatusLogs4)
        {
            throw new NotSupportedException("CmpStatusLogs4 (NSL4) não suportado sem Xceed");
        }

        // 1) carregar bytes (sem Encoding antes!)
        byte[] sourceBytes = isFile
            ? File.ReadAllBytes(filePathOrContent)
            : _iso.GetBytes(filePathOrContent ?? string.Empty);

        // 2) decrypt -> string intermediária
        string decryptedMem;

        // Decryption runs before decompression because SetDataFile encrypts the already compressed
        // data.
        switch (crypto)
        {
            case CryptographyMethod.CrtNone:
                decryptedMem = _iso.GetString(sourceBytes);
                break;

            case CryptographyMethod.CrtRijndaelManaged:
                decryptedMem = DecryptAesToString(sourceBytes);
                break;

            case CryptographyMethod.CrtTripleDES:
                decryptedMem = DecryptTripleDesToString(sourceBytes);
                break;

            default:
                throw new NotSupportedException($"CryptographyMethod não suportado: {crypto}");
        }

        // 3) decompress -> string final
        string txt;

        // Decompression works on the decrypted string, which _iso turns back into the same bytes
        // inside each helper.
        switch (comp)
        {
            case CompressionMethod.CmpNone:
                txt = decryptedMem;
                break;

            case CompressionMethod.CmpXceedCompressionFormats:
                txt = DecompressDeflateFromString(decryptedMem);
                break;

            case CompressionMethod.CmpGZipStream:
                txt = DecompressGzipFromString(decryptedMem);
                break;

            default:
                throw new NotSupportedException($"CompressionMethod não suportado: {comp}");
        }

        return txt;
    }

    // ===================== SAVE =====================
    public string SetDataFile(
        string xml,
        CompressionMethod comp,
        CryptographyMethod crypto)
    {
        // A null xml is rejected up front, while an empty string passes through the compression
        // and encryption steps.
        if (xml == null) throw new ArgumentNullException(nameof(xml));

        if (comp == CompressionMethod.CmpStatusLogs4)
        {
            throw new NotSupportedException("CmpStatusLogs4 (NSL4) não suportado sem Xceed. Envie um exemplo real para validarmos um substituto (Deflate/GZip/etc).");
        }

        // 1) compress
        string mem1;
        // Compression runs first so that the encrypted output wraps the compressed bytes, matching
        // the read order in GetDataFile.
        switch (comp)
        {
            case CompressionMethod.CmpNone:
                mem1 = xml;
                break;

            case CompressionMethod.CmpXceedCompressionFormats:
                mem1 = CompressDeflateToString(xml);
                break;

            case CompressionMethod.CmpGZipStream:
                mem1 = CompressGzipToString(xml);
                break;

            default:
                throw new NotSupportedException($"CompressionMethod não suportado: {comp}");
        }

        // 2) encrypt -> string final
        string mem2;
        switch (crypto)
        {
            case CryptographyMethod.CrtNone:
                mem2 = mem1;
                break;

            case CryptographyMethod.CrtRijndaelManaged:
                mem2 = EncryptAesToString(mem1);
                break;

            case CryptographyMethod.CrtTripleDES:
                mem2 = EncryptTripleDesToString(mem1);
                break;

            default:
                throw new NotSupportedException($"CryptographyMethod não suportado: {crypto}");
        }

        return mem2;
    }

    // --------------------- AES ---------------------

    private string DecryptAesToString(byte[] source)
    {
        var bytes = DecryptAesToBytes(source);
        return _iso.GetString(bytes);
    }

    private byte[] DecryptAesToBytes(byte[] source)
    {
        // AES output is whole 16-byte blocks, so only a length two past them carries a BOM.
        var clean = source.Length % 16 == 0 ? source : RemoveInvalidBytes(source);

        // ECB mode takes no IV, so only the configured key is set.
        using var aes = Aes.Create();
        aes.Mode = CipherMode.ECB;
        aes.Padding = PaddingMode.PKCS7;

        aes.Key = _opt.RijndaelKey;

        using var msOut = new MemoryStream();
        using var decryptor = aes.CreateDecryptor();
        using var cs = new CryptoStream(msOut, decryptor, CryptoStreamMode.Write);

        // For a 34-byte source starting with FF FE, clean is 32 bytes, that is two blocks;
        // FlushFinalBlock removes the PKCS7 padding, and a wrong key or bad padding throws
        // CryptographicException here.
        cs.Write(clean, 0, clean.Length);
        cs.FlushFinalBlock();

        return msOut.ToArray();
    }

    /// <summary>
    /// This mirrors DecryptAesToBytes: same mode, padding and key, so its output decrypts there.
    /// </summary>
    private string EncryptAesToString(string text)
    {
        var bytes = _iso.GetBytes(text);

        using var aes = Aes.Create();
        aes.Mode = CipherMode.ECB;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = _opt.RijndaelKey;

        using var msOut = new MemoryStream();
        using (var encryptor = aes.CreateEncryptor())
        using (var cs = new CryptoStream(msOut, encryptor, CryptoStreamMode.Write))
        {
            cs.Write(bytes, 0, bytes.Length);
            cs.FlushFinalBlock();
        }

        var cipher = msOut.ToArray();
        // The cipher bytes are mapped through _iso one byte per character, so _iso.GetBytes in
        // GetDataFile recovers them exactly.
        return _iso.GetString(cipher);
    }

    // ------------------- 3-DES -------------------

    private string DecryptTripleDesToString(byte[] source)
    {
        // CBC mode needs both the configured key and IV, and the same pair must be used by
        // EncryptTripleDesToString.
        using var tdes = TripleDES.Create();
        tdes.Mode = CipherMode.CBC;
        tdes.Padding = PaddingMode.PKCS7;
        tdes.Key = _opt.TripleDesKey;
        tdes.IV = _opt.TripleDesIV;

        using var msIn = new MemoryStream(source);

        using (var decryptor = tdes.CreateDecryptor())
        using (var cs = new CryptoStream(msIn, decryptor, CryptoStreamMode.Read))
        using (var reader = new StreamReader(cs, _iso))
        {
            // The decrypting stream is read through a StreamReader using _iso, so the plaintext
            // bytes become the intermediate string directly.
            return reader.ReadToEnd();
        }
    }

    private string EncryptTripleDesToString(string text)
    {
        using var tdes = TripleDES.Create();
        tdes.Mode = CipherMode.CBC;
        tdes.Padding = PaddingMode.PKCS7;
        tdes.Key = _opt.TripleDesKey;
        tdes.IV = _opt.TripleDesIV;

        // Entrada: string -> bytes (mem1 no padrão ANSI/ISO-8859-1)
        var input = _iso.GetBytes(text);

        using var msOut = new MemoryStream();

        using (var encryptor = tdes.CreateEncryptor())
        using (var cs = new CryptoStream(msOut, encryptor, CryptoStreamMode.Write))
        {
            cs.Write(input, 0, input.Length);
            cs.FlushFinalBlock();
        }

        // Saída: cripto em binário -> retorna string que preserva 1:1
        // Como decrypt usa Iso88591.GetBytes(cryptoString), mantenha o mesmo mapeamento.
        var cipher = msOut.ToArray();
        return _iso.GetString(cipher);
    }

    // --------------- DEFLATE / GZIP ---------------

    private string DecompressDeflateFromString(string source)
    {
        // The data is raw Deflate with no zlib header, and a leading FF FE pair is removed before
        // inflating.
        using var msIn = new MemoryStream(RemoveInvalidBytes(_iso.GetBytes(source)));
        using var inf = new DeflateStream(msIn, CompressionMode.Decompress);
        using var msOut = new MemoryStream();

        inf.CopyTo(msOut);
        return _iso.GetString(msOut.ToArray());
    }

    private string CompressDeflateToString(string source)
    {
        var input = _iso.GetBytes(source);

        using var msOut = new MemoryStream();
        // Disposing the DeflateStream before ToArray writes its final block; reading msOut inside
        // the using block would miss the tail of the data.
        using (var def = new DeflateStream(msOut, CompressionMode.Compress))
        {
            def.Write(input, 0, input.Length);
        }

        return _iso.GetString(msOut.ToArray());
    }

    private string DecompressGzipFromString(string source)
    {
        // Unlike the Deflate path, no FF FE pair is removed before the gzip header is read.
        using var msIn = new MemoryStream(_iso.GetBytes(source));
        using var gz = new GZipStream(msIn, CompressionMode.Decompress);
        using var msOut = new MemoryStream();

        gz.CopyTo(msOut);
        return _iso.GetString(msOut.ToArray());
    }

    private string CompressGzipToString(string source)
    {
        var input = _iso.GetBytes(source);

        using var msOut = new MemoryStream();
        // As with Deflate, the stream is disposed before ToArray so that the gzip trailer is
        // written.
        using (var gz = new GZipStream(msOut, CompressionMode.Compress))
        {
            gz.Write(input, 0, input.Length);
        }

        return _iso.GetString(msOut.ToArray());
    }

    // --------------- Invalid bytes cleanup ---------------

    private static byte[] RemoveInvalidBytes(byte[] bytes)
    {
        // heurística: UCS-2 LE com BOM 0xFF 0xFE
        if (bytes.Length >= 2 && bytes[0] == 0xFF && bytes[1] == 0xFE)
        {
            // When the first two bytes are FF FE, the result is two bytes shorter; for example, 18
            // bytes become 16.
            var cleaned = new byte[bytes.Length - 2];
            Array.Copy(bytes, 2, cleaned, 0, cleaned.Length);
            return cleaned;
        }

        // Otherwise the method still returns a new array, so callers never share the input buffer.
        var copy = new byte[bytes.Length];
        Array.Copy(bytes, copy, bytes.Length);
        return copy;
    }
}
