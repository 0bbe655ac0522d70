namespace tormeTro.Host.Accessors.Contracts.DataContracts;

/// <summary>
/// Holds the same document fields as PrintLogDocument plus the file's folder, name and raw XML.
/// Every reference and list here may be null, so check before iterating.
/// </summary>
public class LogsManager
{
    /// <summary>
    /// Declares ISO-8859-1, so text written under this header must be encoded as Latin-1, or
    /// non-ASCII characters will not match the declaration.
    /// </summary>
    public const string Header = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\" standalone=\"yes\"?>";        //standard header

    public FileLogInfo? FileLogInfo { get; set; }

    /// <summary>Document version</summary>
    public int Version { get; set; }

    /// <summary>Document Enterprise Key</summary>
    public string? EnterpriseKey { get; set; }

    /// <summary>Create Queues</summary>
    public bool CreateQueues { get; set; }

    /// <summary>Sync Queues</summary>
    public bool QueuesSync { get; set; }

    /// <summary>Document Error</summary>
    public string? ErrorResourceString { get; set; }

    /// <summary>Document Created</summary>
    public DateTime CreatedDate { get; set; }

    /// <summary>Document Hash</summary>
    public string? HashValue { get; set; }

    /// <summary>Agent ProductName</summary>
    public string? ProductName { get; set; }

    /// <summary>Agent Product Version</summary>
    public string? ProductVersion { get; set; }

    /// <summary>Document Is Embedded</summary>
    public bool IsEmbedded { get; set; }

    /// <summary>Is The Hardware Origin</summary>
    public bool IsHardwareOrigin { get; set; }

    /// <summary>Computer</summary>
    public ComputerMetadata? Computer { get; set; }

    public List<Printer>? Printers { get; set; }

    public List<User>? Users { get; set; }

    /// <summary>Print Job List</summary>
    public List<PrintJob>? PrintJobs { get; set; }

    /// <summary>Print Job Plotter List</summary>
    public List<PrintJobPlotter>? PrintJobsPlotters { get; set; }

    /// <summary>Folder where the file is located</summary>
    public string? Folder { get; set; }

    /// <summary>The file name</summary>
    public string? LogName { get; set; }

    /// <summary>The file content</summary>
    public string? ContentXML { get; set; }

    /// <summary>
    /// The distinct lists hold only integer IDs, split between regular and plotter jobs. Unlike
    /// PrintLogDocument, they are settable here and may be null.
    /// </summary>
    public List<int>? DistinctPrintersList { get; set; }

    public List<int>? DistinctUsersList { get; set; }

    public List<int>? DistinctPrintersPlotterList { get; set; }

    public List<int>? DistinctUsersPlotterList { get; set; }

}
