/*
 * Matches the other stream handler's shape: stream and original name in, FileResultBase out.
 */
using tormeTro.Host.Managers.Contracts.DataContracts.FilesManager;

namespace tormeTro.Host.Managers.Contracts.ServiceContracts
{
    public interface INslManager
    {
        Task<FileResultBase> HandleAsync(Stream input, string originalFileName);
    }
}
