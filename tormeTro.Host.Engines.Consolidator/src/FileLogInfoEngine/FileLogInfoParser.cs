/*
 * Reads a log file name back into a FileLogInfo by splitting it on hyphens and taking segments in
 * order: version, an attribute pair (present only when the version is "09"), timestamp, encoded IP
 * and hash. For other versions the compression and cryptography methods are not read from the name
 * but set to fixed defaults. The date and IP helpers reverse the fixed-width encodings that
 * FileLogInfoEngine.GenerateV9 writes.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Common.Enums;
using tormeTro.Host.Engines.Contracts.ServiceContracts.FileLogInfoEngines;

namespace tormeTro.Host.Engines.Consolidator.FileLogInfoEngine;

public class FileLogInfoParser : IFileLogInfoParser
{
    public FileLogInfo Parse(string fileName)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(fileName);

        // Directory parts and then the extension are removed, so "logs/09-31-...-407.npl" yields a
        // name without ".npl".
        var onlyFileName = Path.GetFileName(fileName);
        var name = Path.GetFileNameWithoutExtension(onlyFileName);

        var parts = name.Split('-');

        // Four segments are enough for the layout without attributes; with version "09" a fifth is
        // read, and a name with only four parts then fails with IndexOutOfRangeException when the
        // hash segment is indexed.
        if (parts.Length < 4)
        {
            throw new FormatException("Invalid print log file name: " + fileName);
        }

        // index moves past each consumed segment, so the optional attribute segment shifts every
        // later segment by one position.
        var index = 0;
        var version = parts[index++];

        CompressionMethod compression;
        CryptographyMethod cryptography;

        if (version == "09")
        {
            // 09-31 => segunda parte tem os 2 dígitos/atributos do arquivo
            (compression, cryptography) = GetAttributes(parts[index++]);
        }
        else
        {
            compression = CompressionMethod.CmpXceedCompressionFormats;
            cryptography = CryptographyMethod.CrtRijndaelManaged;
        }

        var dateTime = ParseDateTime(parts[index++]);
        var encodedIp = parts[index++];
        var ipAddress = GetIpAddress(encodedIp);
        // Only the first three characters of the hash segment are kept; a shorter segment throws
        // ArgumentOutOfRangeException, and any segments after it are ignored.
        var hash = parts[index][..3];

        // IpAddress keeps the encoded 12-digit segment as read, while IPAddress gets the dotted
        // form built from it.
        return new FileLogInfo
        {
            FileName = onlyFileName,
            Name = name,
            Version = version,
            CompressionMethod = compression,
            CryptographyMethod = cryptography,
            DateTimeFile = dateTime,
            IpAddress = encodedIp,
            IPAddress = ipAddress,
            Hash = hash
        };
    }

    /// <summary>
    /// The segment is read at fixed positions as yyyyMMddHHmmss, and everything from position 14
    /// onward is parsed as milliseconds; a 17-character segment gives three millisecond digits, and
    /// a longer one gives a larger number, which DateTime rejects above 999.
    /// </summary>
    private static DateTime ParseDateTime(string dateTimeFromFileName)
    {
        if (dateTimeFromFileName.Length < 17)
        {
            throw new FormatException("Invalid date segment: " + dateTimeFromFileName);
        }

        var year = int.Parse(dateTimeFromFileName.Substring(0, 4));
        var month = int.Parse(dateTimeFromFileName.Substring(4, 2));
        var day = int.Parse(dateTimeFromFileName.Substring(6, 2));

        var hour = int.Parse(dateTimeFromFileName.Substring(8, 2));
        var minute = int.Parse(dateTimeFromFileName.Substring(10, 2));
        var second = int.Parse(dateTimeFromFileName.Substring(12, 2));

        var millisecond = int.Parse(dateTimeFromFileName.Substring(14));

        return new DateTime(year, month, day, hour, minute, second, millisecond);
    }

    /// <summary>
    /// The first character is the compression value and the second the cryptography value, so "31"
    /// gives compression 3 and cryptography 1 when those are defined members; undefined values
    /// leave None, a too-short segment returns None for both, and a non-digit makes int.Parse
    /// throw.
    /// </summary>
    private static (CompressionMethod compression, CryptographyMethod cryptography) GetAttributes(string attributes)
    {
        var compression = CompressionMethod.CmpNone;
        var cryptography = CryptographyMethod.CrtNone;

        if (string.IsNullOrEmpty(attributes) || attributes.Length < 2)
        {
            return (compression, cryptography);
        }

        var compressionValue = int.Parse(attributes.Substring(0, 1));

        if (Enum.IsDefined(typeof(CompressionMethod), compressionValue))
        {
            compression = (CompressionMethod)compressionValue;
        }

        var cryptographyValue = int.Parse(attributes.Substring(1, 1));

        if (Enum.IsDefined(typeof(CryptographyMethod), cryptographyValue))
        {
            cryptography = (CryptographyMethod)cryptographyValue;
        }

        return (compression, cryptography);
    }

    private static string GetIpAddress(string ipFromFileName)
    {
        if (ipFromFileName.Length != 12)
        {
            throw new FormatException("Invalid encoded IP: " + ipFromFileName);
        }

        var ip1 = int.Parse(ipFromFileName.Substring(0, 3));
        var ip2 = int.Parse(ipFromFileName.Substring(3, 3));
        var ip3 = int.Parse(ipFromFileName.Substring(6, 3));
        var ip4 = int.Parse(ipFromFileName.Substring(9, 3));

        return $"{ip1}.{ip2}.{ip3}.{ip4}";
    }
}
