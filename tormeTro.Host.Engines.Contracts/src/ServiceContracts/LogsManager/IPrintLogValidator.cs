/*
 * Checks a print-log document, possibly filling fields, and throws for one it refuses.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;

namespace tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

public interface IPrintLogValidator
{
    void Validate(PrintLogDocument log);
}
