/*
 * Moves uploaded log files from a temporary folder into the logs folder, and reads or writes host
 * settings through the registry accessor. TransformFileAsync takes the newest files and asks the
 * class name extractor for an output name. It then asks the cleaner for a clean region, hands the
 * file and region to the converter, and deletes the source. Invalid files go to an Errors
 * subfolder or are deleted. The registry helpers do not depend on that pipeline and only wrap key
 * reads and writes.
 */
using tormeTro.Host.Accessors.Contracts.ServiceContracts;
using tormeTro.Host.Engines.Contracts.ServiceContracts.FilesReceived;
using tormeTro.Host.Managers.Contracts.ServiceContracts;

// ReSharper disable DuplicatedStatements

namespace tormeTro.Host.FilesManager.LogTransformManager
{
    public class FileTransformManager : IFileTransformManager
    {
        private IHostRegistryAccessor _hostRegistryAccessor;
        private INplClassNameExtractor _nplClassNameExtractor;
        private INplFileCleaner _nplFileCleaner;
        private IFilesConverter _filesConverter;

        public FileTransformManager(IHostRegistryAccessor hostRegistryAccessor, 
            INplClassNameExtractor nplClassNameExtractor, INplFileCleaner nplFileCleaner, IFilesConverter filesConverter)
        {
            _hostRegistryAccessor = hostRegistryAccessor;
            _nplClassNameExtractor = nplClassNameExtractor;
            _nplFileCleaner = nplFileCleaner;
            _filesConverter = filesConverter;
        }

        /// <summary>
        /// Each file is handled in its own try block, so a failure is written to the console, that
        /// source file stays in tempPath, and the loop moves on to the next file.
        /// </summary>
        public async Task TransformFileAsync(string hostWorkFolder, string tempPath, string logsPath, int maxSizeBigFile, bool deleteErrorFiles, string bigFilesDir, int maxFilesToTransfer)
        {
            // The newest files by last write time come first, and at most maxFilesToTransfer are
            // taken; a count of zero or less gives an empty list.
            var nplFiles = new DirectoryInfo(tempPath)
                .EnumerateFiles()
                .OrderByDescending(file => file.LastWriteTime)
                .Take(maxFilesToTransfer)
                .ToList();
            

            var errorsDir = Path.Combine(logsPath, "Errors");

            foreach (FileInfo file in nplFiles)
            {
                try
                {
                    var folderNplDestiny = logsPath;
                    
                    var fileName = await _nplClassNameExtractor.ExtractClassNameAsync(file.FullName);

                    // A file whose name cannot be extracted, or that is 280 bytes or less, takes
                    // the invalid path below.
                    if (fileName is not null && file.Length > 280)
                    {
                        var region = await _nplFileCleaner.GetCleanRegionAsync(file.FullName, fileName, errorsDir, deleteErrorFiles);

                        if (!region.isCorruptedFile)
                        {
                            
                            // Estimates the decoded size as three quarters of the source length.
                            // For example, a 4,194,304-byte file gives 3,145,728; with
                            // maxSizeBigFile 2 the limit is 2,097,152, so the file goes to
                            // bigFilesDir.
                            long base64Length = file.Length * 3 / 4;
                            long limit = (long)maxSizeBigFile * 1024L * 1024L;

                            if (base64Length > limit)
                            {
                                folderNplDestiny = bigFilesDir;
                            }
                            
                            // Path.GetFileName keeps only the last segment of the extracted name,
                            // so the output lands directly in the chosen folder.
                            var outputFile = Path.Combine(folderNplDestiny, Path.GetFileName(fileName));
                            
                            await _filesConverter.ConverterBase64ToBinary(file.FullName, region, outputFile);

                            // The source is removed only when the output file exists, so a
                            // conversion that writes nothing leaves the source in tempPath to be
                            // picked up by a later call.
                            if (File.Exists(outputFile))
                                File.Delete(file.FullName);
                        }
                        else
                        {
                            File.Delete(file.FullName);
                        }
                    }
                    else
                    {
                        // When deleteErrorFiles is false, the file is first handed to the cleaner
                        // for errorsDir; the following File.Delete does not throw if the file is
                        // already gone.
                        if (!deleteErrorFiles)
                            _nplFileCleaner.MoveCorruptedFileToError(file.FullName, file.Name, "Arquivo vazio ou invalido.", errorsDir);
                        File.Delete(file.FullName);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"{DateTime.Now} -  Erro ao rebuildar {file.Name}: {ex}");
                }
            }
        }
        
        public string GetHostWorkFolder()
        {
            return _hostRegistryAccessor.GetHostWorkFolder();
        }
        
        /// <summary>
        /// Returns the ConsolidatorDeleteErrorFiles setting and seeds it with "10" when absent. If
        /// the insert reports failure, "10" is used without being stored. int.Parse throws if the
        /// stored value is not an integer.
        /// </summary>
        public int GetConsolidatorDeleteErrorFiles()
        {
            var valueRegistry = "ConsolidatorDeleteErrorFiles";

            var value = _hostRegistryAccessor.GetValueFromRegistryByKey(valueRegistry);

            if (value is null)
            {
                var insertHostRegistryValue = _hostRegistryAccessor.InsertHostRegistryValue(valueRegistry, "10");

                if (insertHostRegistryValue)
                {
                    value = _hostRegistryAccessor.GetValueFromRegistryByKey(valueRegistry);
                }
                else
                {
                    value = "10";
                }
            }
            return int.Parse(value);
        }

        /// <summary>
        /// Stores value as "true" or "false" under ProxyReverseApiEnabled. The insert's result is
        /// ignored, so the method returns true whenever no exception occurs. An exception is
        /// rethrown as a plain Exception carrying only its message.
        /// </summary>
        public bool RegisterEnableLogTransform(bool value)
        {
            try
            {
                var keyValue = "ProxyReverseApiEnabled";
                var settingsValue = value.ToString().ToLower();
                _hostRegistryAccessor.InsertHostRegistryValue(keyValue, settingsValue);
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message); 
            }
            
        }
    }
}
