using tormeTro.Host.Common.Enums;

namespace tormeTro.Host.Accessors.Contracts.DataContracts;

/// <summary>
/// Page counts are uint, so they cannot be negative. Adding them in unchecked code wraps past
/// 4294967295 instead of failing. SpoolSize is an int, so sizes above 2147483647 bytes do not fit.
/// DatePrinted is user local time, so compare it with UTC values only after converting.
/// </summary>
public class PrintJobData
{
    /// <summary>Origin of print job: LPT USB, Queue, FAX device or SAP</summary>
    public JobOriginsTypes OriginID { get; set; }

    /// <summary>Type of print job: PCL, PostScript or OTHERS (XPS, plain text, ...)</summary>
    public JobTypes TypeID { get; set; }

    /// <summary>True if duplex printing</summary>
    public bool Duplex { get; set; }

    /// <summary>Quality of print job</summary>
    public int QualityID { get; set; }
    /// <summary>Printer</summary>
    public int PrinterID { get; set; }

    /// <summary>Paper size</summary>
    public int PaperSizeID { get; set; }

    /// <summary>User account id</summary>
    public int AccountID { get; set; }

    /// <summary>Number of black and white pages printed</summary>
    public uint PagesMono { get; set; }

    /// <summary>Number of color pages printed</summary>
    public uint PagesColor { get; set; }

    /// <summary>Average color coverage on black and white pages</summary>
    public double CoveragePagesMono { get; set; }

    /// <summary>Average color coverage on color pages</summary>
    public double CoveragePagesColor { get; set; }

    /// <summary>Print job spool file size in bytes</summary>
    public int SpoolSize { get; set; }

    /// <summary>Print job submission time in user local time</summary>
    public DateTime DatePrinted { get; set; }

    /// <summary>Document path and name</summary>
    public string? Title { get; set; }

    /// <summary>Print job canceled by user</summary>
    public int CanceledID { get; set; }

    public BlockedTypes Blocked { get; set; }

    /// <summary>
    /// Stored as its own flag; it is not derived from PagesColor here.
    /// </summary>
    public bool LastPageColor { get; set; }

    /// <summary>Id do Bureau de Impressão</summary>
    public string? BureauID { get; set; }

    /// <summary>Custo do Bureau de Impressão</summary>
    public string? BureauCost { get; set; }

    /// <summary>ID de débito de cota</summary>
    public long QuotaDebitID { get; set; }

    /// <summary>ID do Projeto</summary>
    public int ProjectID { get; set; }

    /// <summary>Job IDPrinted</summary>
    public string? JobAuditingID { get; set; }

    /// <summary>Job Creator</summary>
    public string? MachineCreator { get; set; }
}
