/*
 * Converts a base64 region of an uploaded file into binary output at a given path.
 */
namespace tormeTro.Host.Engines.Contracts.ServiceContracts.FilesReceived;

public interface IFilesConverter
{
    Task ConverterBase64ToBinary(string filePath, (long startPos, long length, bool isCorruptedFile) region, string outputFilePath);
}
