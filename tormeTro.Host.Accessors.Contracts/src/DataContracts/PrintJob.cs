using tormeTro.Host.Common.Enums;

namespace tormeTro.Host.Accessors.Contracts.DataContracts;

/// <summary>
/// One non-plotter job from a log. Data, SuppliesUsed, ColorLevels, User and Printer may each be
/// null. Data.PrinterID and Data.AccountID are plain ints kept beside the embedded Printer and
/// User.
/// </summary>
public class PrintJob
{
    /// <summary> Print Job base Data information</summary>
    public PrintJobData? Data { get; set; }

    /// <summary> Print Job additional Data information</summary>
    public List<DataExField>? DataEx { get; set; }

    /// <summary>Document Status Error</summary>
    public string? ErrorResourceString { get; set; }

    /// <summary>Document Status</summary>
    public PrintJobStatus Status { get; set; }

    /// <summary>Job Consumptions</summary>
    public SuppliesUsed? SuppliesUsed { get; set; }

    public ColorLevels? ColorLevels { get; set; }

    /// <summary>Job User</summary>
    public User? User { get; set; }

    /// <summary>Job Printer</summary>
    public Printer? Printer { get; set; }

    /// <summary>Job ApplicationID</summary>
    public int ApplicationID { get; set; }

    /// <summary>Job SapSpoolID</summary>
    public string? SapSpoolID { get; set; }

    /// <summary>Job PrintJobID</summary>
    public int PrintJobID { get; set; }
}
