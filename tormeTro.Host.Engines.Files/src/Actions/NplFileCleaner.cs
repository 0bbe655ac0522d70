/*
 * Checks a file's layout and returns the byte offset and length of its payload, plus a corrupted
 * flag. The first 200 bytes must hold a quoted name, a comma and an opening quote, and the file
 * must end with a quote followed by a closing bracket. The returned tuple has the same shape as
 * the region FilesConverter decodes. Any failed check sets the flag. Unless deleteErrorFiles is
 * set, it also writes an error file and moves it to errorsDir.
 */
using tormeTro.Host.Engines.Contracts.ServiceContracts.FilesReceived;
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace tormeTro.Host.Engines.Files.Actions
{
    public class NplFileCleaner : INplFileCleaner
    {
        public async Task<(long startPos, long length, bool isCorruptedFile)> GetCleanRegionAsync(string filePath, string fileName, string errorsDir, bool deleteErrorFiles)
        {
            bool isCorruptedFile = false;
            long startPos = 0;
            long length = 0;

            await using var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 256, useAsync: true);
            var fileLength = fs.Length;

            // Files under 10 bytes are rejected before any read, so the region stays 0,0.
            if (fileLength >= 10)
            {
                var startBuffer = new byte[200];
                var bytesRead = await fs.ReadAsync(startBuffer.AsMemory(0, startBuffer.Length));
                if (bytesRead > 0)
                {
                    var startString = Encoding.ASCII.GetString(startBuffer, 0, bytesRead);
                    int index1stQuote = startString.IndexOf('"');
                    // Each search starts after the previous match. If an earlier search returned
                    // -1, the next one begins at 0, but the combined check below still rejects the
                    // header.
                    int index2ndQuote = startString.IndexOf('"', index1stQuote + 1);
                    int index1stComma = startString.IndexOf(',', index2ndQuote + 1);
                    int index3rdQuote = startString.IndexOf('"', index1stComma + 1);

                    if (index1stQuote == -1 || index2ndQuote == -1 || index1stComma == -1 || index3rdQuote == -1)
                    {
                        if (!deleteErrorFiles)
                            MoveCorruptedFileToError(filePath, fileName, "Formato do cabecalho invalido.", errorsDir);
                        isCorruptedFile = true;
                    }
                    else
                    {
                        // ASCII decoding maps one byte to one char, so the string index is also
                        // the file offset. For ["Foo","QUJD"] (14 bytes) the quotes sit at 1, 5
                        // and 7 with the comma at 6, so startPos is 8.
                        startPos = index3rdQuote + 1;

                        // The last two bytes must be the closing quote and bracket.
                        fs.Seek(-2, SeekOrigin.End);
                        var endBuffer = new byte[2];
                        await fs.ReadAsync(endBuffer.AsMemory(0, 2));
                        var endPattern = Encoding.ASCII.GetString(endBuffer);
                        if (endPattern != "\"]")
                        {
                            if (!deleteErrorFiles)
                                MoveCorruptedFileToError(filePath, fileName, "Arquivo corrompido", errorsDir);
                            isCorruptedFile = true;
                        }

                        // Drops the two trailing bytes: 14 - 8 - 2 = 4 covers QUJD. The length is
                        // set even when the ending check failed, so the flag must be checked
                        // before the region is used.
                        length = fileLength - startPos - 2;
                    }
                }
                else
                {
                    if (!deleteErrorFiles)
                        MoveCorruptedFileToError(filePath, fileName, "Arquivo vazio ou invalido.", errorsDir);
                    isCorruptedFile = true;
                }
            }
            else
            {
                if (!deleteErrorFiles)
                    MoveCorruptedFileToError(filePath, fileName, "Arquivo muito pequeno para ser valido.", errorsDir);
                isCorruptedFile = true;
            }

            return (startPos, length, isCorruptedFile);
        }

        /// <summary>
        /// Writes a small JSON array with the name and reason into a file named by fileName's last
        /// segment in the source folder, then moves that file to errorsFolder. File.Move without
        /// overwrite throws if the destination already exists. Any failure is rethrown with only the inner message.
        /// </summary>
        public void MoveCorruptedFileToError(string filePath, string fileName, string fileContentError, string errorsFolder)
        {
            try
            {
                // The JSON keeps fileName exactly as passed in, before it is trimmed to its last
                // segment below.
                var errorJson = JsonSerializer.Serialize(new[] { fileName, fileContentError });
                // The name comes from the file's content, so only its last segment is used as a path.
                fileName = Path.GetFileName(fileName);
                var tempFilePath = Path.Combine(Path.GetDirectoryName(filePath)!, fileName);

                File.WriteAllText(tempFilePath, errorJson, Encoding.UTF8);

                var destinationErrorPath = Path.Combine(errorsFolder, fileName);
                File.Move(tempFilePath, destinationErrorPath);
            }
            catch (Exception e)
            {
                throw new Exception("Erro ao mover arquivo para pasta Erro: " + e.Message);
            }
        }
    }
}
