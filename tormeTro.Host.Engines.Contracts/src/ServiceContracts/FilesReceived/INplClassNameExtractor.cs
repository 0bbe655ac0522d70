/*
 * Extracts a class name from an NPL file asynchronously.
 */
namespace tormeTro.Host.Engines.Contracts.ServiceContracts.FilesReceived;

public interface INplClassNameExtractor
{
    Task<string> ExtractClassNameAsync(string filePath);
}
