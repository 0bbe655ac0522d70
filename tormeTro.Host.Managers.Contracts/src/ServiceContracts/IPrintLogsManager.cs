/*
 * Contract for three cancellable async operations: loading a print-log document by name with a
 * big-file flag, saving a print-log result to a folder under a file name and returning a string,
 * and reading an enterprise key from a file path.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Managers.Contracts.DataContracts.LogsManager;

namespace tormeTro.Host.Managers.Contracts.ServiceContracts
{
    public interface IPrintLogsManager
    {
        Task<PrintLogDocument> LoadAsync(string logName, string filePathOrContent, bool isBigFile, CancellationToken cancellationToken);
        Task<string> SaveAsync(PrintLogResult result, string folder, string fileName, CancellationToken cancellationToken);
        Task<string> ReadEnterpriseKeyAsync(string filePath, CancellationToken cancellationToken);
    }
}
