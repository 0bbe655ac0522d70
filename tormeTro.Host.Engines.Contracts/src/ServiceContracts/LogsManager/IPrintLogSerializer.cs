/*
 * Serializes a document to text for the versions it reports it can handle.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;

namespace tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

public interface IPrintLogSerializer
{
    bool CanSerialize(int version);
    string Serialize(PrintLogDocument log);
}
