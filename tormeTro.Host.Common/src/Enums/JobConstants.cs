using System.ComponentModel;

namespace tormeTro.Host.Common.Enums;

/// <summary>
/// Values are not contiguous; Bureau is 7, so code must not assume a dense range.
/// </summary>
public enum JobOriginsTypes
{
    [Description("Impressão Direta")] DirectPrinting = 1,
    DPS = 2,
    Forms = 3,
    Bureau = 7
}

/// <summary>
/// Identifies the type of job that the Printers Manager is working with
/// </summary>
public enum JobTypes
{
    /// <summary>Printed Job</summary>
    [Description("Impressão")] Print = 1,
    /// <summary>Copied Job</summary>
    [Description("Cópia")] Copy = 2,
    /// <summary>Received Fax Job</summary>
    [Description("Fax Recebido")] FaxReceived = 3,
    /// <summary>Scanned Job</summary>
    [Description("Scan")] Scan = 4,
    /// <summary>Sent Fax Job</summary>
    [Description("Fax Enviado")] FaxSent = 5
}
