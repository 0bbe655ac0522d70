/*
 * Turns a log file name into the FileLogInfo it describes.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;

namespace tormeTro.Host.Engines.Contracts.ServiceContracts.FileLogInfoEngines;

public interface IFileLogInfoParser
{
    FileLogInfo Parse(string fileName);
}
