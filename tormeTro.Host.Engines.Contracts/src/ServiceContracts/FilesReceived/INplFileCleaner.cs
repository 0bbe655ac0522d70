/*
 * Finds the clean region of an uploaded NPL file, flagging corruption, and moves corrupted files
 * into an errors folder.
 */
namespace tormeTro.Host.Engines.Contracts.ServiceContracts.FilesReceived;

public interface INplFileCleaner
{
    Task<(long startPos, long length, bool isCorruptedFile)> GetCleanRegionAsync(string filePath, string fileName, string errorsDir, bool deleteErrorFiles);
    void MoveCorruptedFileToError(string filePath, string fileName, string fileContentError, string errorsFolder);
}
