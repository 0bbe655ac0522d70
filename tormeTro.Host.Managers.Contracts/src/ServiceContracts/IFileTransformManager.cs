/*
 * Contract for transforming files in a host work folder, reading that folder, and registering a
 * log-transform flag.
 */
namespace tormeTro.Host.Managers.Contracts.ServiceContracts
{
    public interface IFileTransformManager
    {
        /// <summary>
        /// Callers supply the folder paths, two integer limits and an error-file deletion flag.
        /// </summary>
        Task TransformFileAsync(string hostWorkFolder, string tempPath, string logsPath, int maxSizeBigFile, bool deleteErrorFiles, string bigFilesDir, int maxFilesToTransfer);

        string GetHostWorkFolder();

        bool RegisterEnableLogTransform(bool value);
    }
}
