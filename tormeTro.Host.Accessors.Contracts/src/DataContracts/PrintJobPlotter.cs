using tormeTro.Host.Common.Enums;

namespace tormeTro.Host.Accessors.Contracts.DataContracts;

/// <summary>
/// Supplies come as a list of named units instead of fixed CMYK values.
/// </summary>
public class PrintJobPlotter
{
    /// <summary>
    /// A const, so the value 8 is copied into calling assemblies at build time. They must be
    /// rebuilt after a change.
    /// </summary>
    public const int NumberFieldsJobLine = 8;

    /// <summary> Print Job Error </summary>
    public string? ErrorResourceString { get; set; }

    /// <summary> Print Job additional Data information</summary>
    public List<DataExField>? DataEx { get; set; }

    /// <summary> Print Job base Data information</summary>
    public PrintJobPlotterData? Data { get; set; }
    /// <summary>Document Status</summary>
    public PrintJobStatus Status { get; set; }

    /// <summary>Job Consumptions</summary>
    public List<PlotterSupply>? PlotterSuppliesUsed { get; set; }

    /// <summary>Job User</summary>
    public User? User { get; set; }

    /// <summary>Job Printer</summary>
    public Printer? Printer { get; set; }
}
