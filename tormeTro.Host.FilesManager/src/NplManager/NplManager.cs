/*
 * Saves an uploaded stream under the TempNplPrintlogs subfolder of the host work folder and
 * accepts it only if its size is within bounds. The name is checked to stay inside that folder
 * before anything is written. The size check runs after the full copy, and rejected files are
 * deleted.
 */
using tormeTro.Host.Managers.Contracts.DataContracts.FilesManager;
using tormeTro.Host.Managers.Contracts.ServiceContracts;

namespace tormeTro.Host.FilesManager.NplManager;

public class NplManager : INplManager
{
    
    private readonly IHostRegistryManager _hostRegistryManager;
    
    public NplManager(IHostRegistryManager hostRegistryManager)
    {
        _hostRegistryManager = hostRegistryManager;
    }
    
    public async Task<FileResultBase> HandleAsync(Stream input, string originalFileName)
    {
        var ddPrintHostWorkFolder = _hostRegistryManager.GetHostWorkFolder();
        var folderNplDestiny = Path.Combine(ddPrintHostWorkFolder, "TempNplPrintlogs");
        Directory.CreateDirectory(folderNplDestiny);
        
        // A rooted name or one containing ../ resolves outside folderNplDestiny, and
        // IsInsideFolder refuses it.
        string tempFilePath = Path.Combine(folderNplDestiny, originalFileName);
        if (!IsInsideFolder(folderNplDestiny, tempFilePath))
        {
            return new FileResultBase()
            {
                IsSuccess = false,
                Text = $"Nome de arquivo inválido {originalFileName}!"
            };
        }
        // File.Create overwrites any existing file with the same name.
        await using (var outputStream = File.Create(tempFilePath))
        {
            await input.CopyToAsync(outputStream);
        }
        
        var fileInfo = new FileInfo(tempFilePath);
        
        // Files of up to 1,024 bytes are rejected.
        if (fileInfo.Length >= 0 && fileInfo.Length <= 1024)
        {
            File.Delete(tempFilePath); // Apaga o arquivo inválido
            return new FileResultBase()
            {
                IsSuccess = false,
                Text = $"Arquivo inferior a 1Kb {fileInfo}!"
            };
        }

        // The upper limit is 10,485,760 bytes, and a file of exactly that size is still accepted.
        if (fileInfo.Length > 10 * 1024 * 1024)
        {
            File.Delete(tempFilePath);

            return new FileResultBase()
            {
                IsSuccess = false,
                Text = $"Arquivo superior a 10MB {fileInfo}!"
            };
        }
        
        return new FileResultBase()
        {
            IsSuccess = true,
            Text = $"Arquivo salvo com sucesso {fileInfo}!"
        };
    }

    /// <summary>
    /// Both paths are made absolute. The trailing separator stops a sibling such as
    /// TempNplPrintlogsX from matching, and the length test rejects the folder itself. The
    /// comparison is ordinal, so a difference in letter case fails.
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
