/*
 * Copies name/value fields onto print jobs. For a PrintJob, six known names set typed properties
 * on its Data object, which is created on demand, and any other name is appended to the job's
 * DataEx list. For a PrintJobPlotter, every field goes to DataEx.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

namespace tormeTro.Host.Engines.Consolidator.LogsManager.Mappers;

public sealed class DataExMapper : IDataExMapper
{
    public void Map(PrintJob job, DataExField field)
    {
        ArgumentNullException.ThrowIfNull(job);
        ArgumentNullException.ThrowIfNull(field);

        job.Data ??= new PrintJobData();

        // Names are matched exactly and case-sensitively; "MachineName" is stored as
        // MachineCreator.
        switch (field.Name)
        {
            case "BureauID":
                job.Data.BureauID = field.Value;
                return;

            case "BureauCost":
                job.Data.BureauCost = field.Value;
                return;

            case "QuotaDebitID":
                // When the value does not parse, the field is dropped: the return skips the DataEx
                // list as well.
                if (long.TryParse(field.Value, out var quotaDebitId))
                {
                    job.Data.QuotaDebitID = quotaDebitId;
                }
                return;

            case "ProjectID":
                if (int.TryParse(field.Value, out var projectId))
                {
                    job.Data.ProjectID = projectId;
                }
                return;

            case "MachineName":
                job.Data.MachineCreator = field.Value;
                return;

            case "JobAuditingID":
                job.Data.JobAuditingID = field.Value;
                return;
        }

        // The list is created only when the first unrecognised field arrives, so DataEx can stay
        // null.
        job.DataEx ??= [];
        job.DataEx.Add(field);
    }

    public void Map(PrintJobPlotter job, DataExField field)
    {
        ArgumentNullException.ThrowIfNull(job);
        ArgumentNullException.ThrowIfNull(field);

        job.DataEx ??= [];
        job.DataEx.Add(field);
    }
}
