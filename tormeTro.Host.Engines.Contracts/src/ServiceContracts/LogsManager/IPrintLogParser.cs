/*
 * Parses print-log XML into a document, with an optional hint for hardware origin.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;

namespace tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

public interface IPrintLogParser
{
    Task<PrintLogDocument> Parse(string xml, bool hardwareOriginHint = false);
}
