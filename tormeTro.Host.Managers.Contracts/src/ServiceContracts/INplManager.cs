/*
 * Handles an input stream plus its original file name, asynchronously yielding a FileResultBase.
 */
using tormeTro.Host.Managers.Contracts.DataContracts.FilesManager;

namespace tormeTro.Host.Managers.Contracts.ServiceContracts
{
    public interface INplManager
    {
        Task<FileResultBase> HandleAsync(Stream input, string originalFileName);
    }
}
