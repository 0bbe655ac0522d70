/*
 * Holds a whole print log document: header values, the computer, printers, users and both kinds of
 * jobs. Unlike LogsManager, every string and collection starts non-null, so callers can add to the
 * lists without null checks.
 */
namespace tormeTro.Host.Accessors.Contracts.DataContracts;

public sealed class PrintLogDocument
{
    /// <summary>
    /// Defaults to 9, the same value FileLogInfo uses for its string Version.
    /// </summary>
    public int    Version  { get; set; } = 9;
    public string EnterpriseKey { get; set; } = string.Empty;
    public bool   CreateQueues  { get; set; }
    public bool   QueuesSync    { get; set; }
    public string ErrorResourceString { get; set; } = string.Empty;
    /// <summary>
    /// Stays at DateTime.MinValue until a caller assigns a creation date.
    /// </summary>
    public DateTime CreatedDate { get; set; } = DateTime.MinValue;
    public string   HashValue   { get; set; } = string.Empty;
    public string   ProductName    { get; set; } = string.Empty;
    public string   ProductVersion { get; set; } = string.Empty;
    public bool     IsEmbedded     { get; set; }
    public bool     IsHardwareOrigin { get; set; }

    public ComputerMetadata      Computer          { get; set; }  = new();
    public List<Printer>         Printers          { get; set; }  = new();
    public List<User>            Users             { get; set; }  = new();
    public List<PrintJob>        PrintJobs         { get; set; }  = new();
    public List<PrintJobPlotter> PrintJobsPlotters { get; set; }  = new();

    // buffers “distinct” apenas com ID
    public List<int> DistinctPrinters        { get; } = new();
    /// <summary>
    /// These ID lists are get-only, so callers fill the same instance and cannot replace it. The
    /// class itself does not remove duplicates.
    /// </summary>
    public List<int> DistinctUsers           { get; } = new();
    public List<int> DistinctPrintersPlotter { get; } = new();
    public List<int> DistinctUsersPlotter    { get; } = new();
}
