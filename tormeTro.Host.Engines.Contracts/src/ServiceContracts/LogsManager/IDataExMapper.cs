/*
 * Applies one DataEx field to either a print job or a plotter print job.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;

namespace tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

public interface IDataExMapper
{
    void Map(PrintJob job, DataExField field);
    void Map(PrintJobPlotter job, DataExField field);
}
