using System.ComponentModel;

namespace tormeTro.Host.Common.Enums;

/// <summary>
/// Types of printers that the Printers Manager recognises
/// </summary>
public enum PrinterTypes
{
    /// <summary>Local System Printer (no sharing, local)</summary>
    Local = 1,

    /// <summary>Local Printer Shared to Others</summary>
    [Description("Compartilhada")]
    Shared = 2,

    /// <summary>An installed network printer</summary>
    [Description("Rede")]
    Network = 4,

    /// <summary>A roaming printer, reached through its own network address</summary>
    Roaming = 8
}
