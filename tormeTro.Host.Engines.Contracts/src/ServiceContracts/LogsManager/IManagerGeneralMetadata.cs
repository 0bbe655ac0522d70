/*
 * Decodes stored log data from content or a file path, and encodes XML under a given compression
 * and cryptography.
 */
using tormeTro.Host.Common.Enums;

namespace tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

public interface IManagerGeneralMetadata
{
    string GetDataFile(string filePathOrContent, bool isFile, CompressionMethod comp, CryptographyMethod crypto);
    string SetDataFile(string xml, CompressionMethod comp, CryptographyMethod crypto);
}
