/*
 * Saves an uploaded stream under the TempNslStatuslogs subfolder of the work folder with no size
 * limits, after checking that the name stays inside that folder. Any exception, including one from
 * the registry lookup or the copy, becomes a failed result that carries its message.
 */
using tormeTro.Host.Managers.Contracts.DataContracts.FilesManager;
using tormeTro.Host.Managers.Contracts.ServiceContracts;

namespace tormeTro.Host.FilesManager.NslManager;

public class NslManager : INslManager
{
    private readonly IHostRegistryManager _hostRegistryManager;
    public NslManager(IHostRegistryManager hostRegistryManager)
    {
        _hostRegistryManager = hostRegistryManager;
    }
    
    public async Task<FileResultBase> HandleAsync(Stream input, string originalFileName)
    {
        try
        {
            var ddPrintHostWorkFolder = _hostRegistryManager.GetHostWorkFolder();
            var folderNslDestiny = Path.Combine(ddPrintHostWorkFolder, "TempNslStatuslogs");
            Directory.CreateDirectory(folderNslDestiny);
            
            // Uses the same containment check as NplManager: a name that resolves outside the
            // folder is rejected before any file is created.
            string tempFilePath = Path.Combine(folderNslDestiny, originalFileName);
            if (!IsInsideFolder(folderNslDestiny, tempFilePath))
            {
                return new FileResultBase()
                {
                    IsSuccess = false,
                    Text = "Nome de arquivo inválido: " + originalFileName
                };
            }
            // The using declaration disposes the stream when the try block ends, after the success
            // result is built, and File.Create overwrites an existing file.
            await using var outputStream = File.Create(tempFilePath);
            
            await input.CopyToAsync(outputStream);
            
            return new FileResultBase()
            {
                IsSuccess = true,
                Text = "Arquivo salvo em "+ tempFilePath
            };
        }
        catch (Exception ex)
        {
            return new FileResultBase()
            {
                IsSuccess = false,
                Text = "Erro interno ao salvar arquivo NSL." + ex.Message
            };
        }
    }

    /// <summary>
    /// Appending the separator prevents prefix matches on sibling folders, and requiring a longer
    /// path excludes the folder itself.
    /// </summary>
    private static bool IsInsideFolder(string folder, string path)
    {
        var baseFull = Path.GetFullPath(folder);
        if (!Path.EndsInDirectorySeparator(baseFull))
            baseFull += Path.DirectorySeparatorChar;
        var full = Path.GetFullPath(path);
        return full.Length > baseFull.Length && full.StartsWith(baseFull, StringComparison.Ordinal);
    }
}
