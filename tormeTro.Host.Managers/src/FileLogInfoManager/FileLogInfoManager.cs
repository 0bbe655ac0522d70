/*
 * Handles log file names by passing work to two injected collaborators. GetInfoFromFileName strips
 * any directory from the path and gives only the bare file name to the parser. GenerateV9FileName
 * passes its arguments unchanged to the engine.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Common.Enums;
using tormeTro.Host.Common.Factory.Base;
using tormeTro.Host.Engines.Contracts.ServiceContracts.FileLogInfoEngines;
using tormeTro.Host.Managers.Contracts.ServiceContracts;
using System;
using System.IO;

namespace tormeTro.Host.Managers.FileLogInfoManager
{
    public  class FileLogInfoManager : ServiceBase, IFileManager
    {
        private readonly IFileLogInfoEngine _fileLogInfoEngine;
        private readonly IFileLogInfoParser _fileLogInfoParser;

        public FileLogInfoManager(IFileLogInfoEngine fileLogInfoEngine,IFileLogInfoParser fileLogInfoParser)
        {
            _fileLogInfoParser = fileLogInfoParser;
            _fileLogInfoEngine = fileLogInfoEngine;
        }

        public FileLogInfo GetInfoFromFileName(string path)
        {

            // Only the name part is parsed, so folder names in the path never reach the parser; a
            // path ending in a separator yields an empty name.
            var filename = Path.GetFileName(path);

            return _fileLogInfoParser.Parse(filename);

        }

        public string GenerateV9FileName(string ip, DateTime dateTime, CompressionMethod comp, CryptographyMethod crypto)
        {
            return _fileLogInfoEngine.GenerateV9(ip, dateTime, comp, crypto);
        }
    }
}
