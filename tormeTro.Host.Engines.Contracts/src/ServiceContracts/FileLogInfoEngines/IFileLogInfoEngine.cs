/*
 * Adds V9 log file name generation, from IP, timestamp, compression and cryptography, to file-name
 * parsing.
 */
using tormeTro.Host.Common.Enums;

namespace tormeTro.Host.Engines.Contracts.ServiceContracts.FileLogInfoEngines;

public interface IFileLogInfoEngine : IFileLogInfoParser
{
    string GenerateV9(string ipAddress, DateTime dateTimeFile, CompressionMethod compressionMethod, CryptographyMethod cryptographyMethod);
}
