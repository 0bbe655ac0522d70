using System.ComponentModel;

namespace tormeTro.Host.Common.Enums;

/// <summary>
/// Domain Types used by the Printers manager to try to identify the domain
/// </summary>
public enum DomainTypes
{
    /// <summary>A Local printer can only connect to __this__ computer</summary>
    Local = 1,
    /// <summary>A Networked printer can be shared across the local network to any computer</summary>
    [Description("Rede")]
    Network = 2
}
