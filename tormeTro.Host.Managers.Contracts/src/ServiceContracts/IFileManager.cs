/*
 * Service component contract that builds a file-name string from an IP address, timestamp,
 * compression and cryptography method.
 */
using tormeTro.Host.Common.Enums;
using tormeTro.Host.Common.ServiceContracts;

namespace tormeTro.Host.Managers.Contracts.ServiceContracts
{
    public interface IFileManager : IServiceComponent
    {
        string GenerateV9FileName(string ipAddress, DateTime dateTimeFile, CompressionMethod compressionMethod, CryptographyMethod cryptographyMethod);
    }
}
