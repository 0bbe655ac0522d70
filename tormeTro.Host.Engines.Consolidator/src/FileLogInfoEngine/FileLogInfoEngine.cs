/*
 * Builds and reads log file names of the form version-attributes-timestamp-ip-hash.npl and
 * resolves log file paths to FileInfo objects. GenerateV9 joins five hyphenated segments: the
 * fixed version "09", a two-digit attribute pair, a 17-digit timestamp, a 12-digit encoded IPv4
 * address and a random 3-digit suffix. Parse hands reading back to FileLogInfoParser, which splits
 * the name along the same layout.
 */
using System.Globalization;
using System.Text;
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Common.Enums;
using tormeTro.Host.Common.Factory.Base;
using tormeTro.Host.Engines.Contracts.ServiceContracts.FileLogInfoEngines;

namespace tormeTro.Host.Engines.Consolidator.FileLogInfoEngine;

public class FileLogInfoEngine : EngineBase, IFileLogInfoEngine
{
    /// <summary>
    /// A fresh parser is created on each call; the class keeps no state between calls.
    /// </summary>
    public FileLogInfo Parse(string fileName) => new FileLogInfoParser().Parse(fileName);

    public string GenerateV9(
        string ipAddress,
        DateTime dateTimeFile,
        CompressionMethod compressionMethod,
        CryptographyMethod cryptographyMethod)
    {
        var version = "09";
        var nameIp = GenerateNameIp(ipAddress);
        var hash = GenerateHash();

        // Each enum value is written as its integer and the two are concatenated, so compression 3
        // and cryptography 1 give "31"; the parser reads these back one character each.
        var attributes =
            ((int)compressionMethod) +
            "" +
            ((int)cryptographyMethod);

        // The timestamp uses invariant culture, so digits and separators do not vary with the
        // machine locale, and the fff part makes it 17 digits long.
        var fileName =
            version + "-" +
            attributes + "-" +
            dateTimeFile.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + "-" +
            nameIp + "-" +
            hash +
            ".npl";

        return fileName;
    }

    // Exemplo: 192.168.0.10 => 192168000010
    private static string GenerateNameIp(string ip)
    {
        if (string.IsNullOrWhiteSpace(ip))
        {
            throw new ArgumentException("Invalid IP address", nameof(ip));
        }

        // Empty segments are dropped before the count check, so the check counts only non-empty
        // parts.
        var parts = ip.Split('.', StringSplitOptions.RemoveEmptyEntries);

        if (parts.Length != 4)
        {
            throw new FormatException("Invalid IP address: " + ip);
        }

        var sb = new StringBuilder(12);

        foreach (var part in parts)
        {
            // int.Parse throws FormatException for a non-numeric part; each value is zero-padded
            // to three digits, so 0 becomes "000".
            var value = int.Parse(part);
            sb.Append(value.ToString("000"));
        }

        return sb.ToString();
    }

    // Hash numérica de 3 dígitos
    private static string GenerateHash()
    {
        // Each of the three digits is drawn separately from 0 to 9, so results range from "000" to
        // "999" with leading zeros kept.
        var rnd = new Random();

        var hash =
            rnd.Next(0, 10).ToString() +
            rnd.Next(0, 10).ToString() +
            rnd.Next(0, 10).ToString();

        return hash;
    }

    public FileInfo GetFileInfo(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentException("Path vazio.");
        }

        // A relative path is resolved against the current directory first, so both the exception
        // and the returned FileInfo carry the absolute path.
        var fullPath = Path.GetFullPath(path);

        if (!File.Exists(fullPath))
        {
            throw new FileNotFoundException("Arquivo não encontrado.", fullPath);
        }

        return new FileInfo(fullPath);
    }
}
