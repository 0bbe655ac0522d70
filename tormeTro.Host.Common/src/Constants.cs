/*
 * Names that plug-in discovery keys on: the root namespace that DLL file names must start with,
 * the contract interface name, and per-role lists of type-name suffixes and assembly-name prefixes
 * built from ComponentType.
 */
using tormeTro.Host.Common.Enums.System;

namespace tormeTro.Host.Common;

public static class Constants
{
    public const string RootNamespace = "tormeTro.Host";
    /// <summary>
    /// Matched by simple name, ignoring case, not by type identity.
    /// </summary>
    public const string ServiceContractInterfaceName = "IServiceComponent";
    public const string ServiceBaseName = "ServiceBase";

    // Component Lists

    public static readonly ComponentType[] ComponentTypes =
    {
        ComponentType.Client,
        ComponentType.Manager,
        ComponentType.Processor,
        ComponentType.Accessor
    };

    /// <summary>
    /// Compared case-sensitively with the end of each type's full name, so OrderManager matches but
    /// Ordermanager does not.
    /// </summary>
    public static readonly string[] ComponentTypeNames =
    {
        ComponentType.Client.ToString(),
        ComponentType.Manager.ToString(),
        ComponentType.Processor.ToString(),
        ComponentType.Accessor.ToString()
    };

    /// <summary>
    /// Assemblies are picked by these prefixes, e.g. "tormeTro.Host.Managers"; renaming a
    /// ComponentType member changes which plug-in assemblies load.
    /// </summary>
    public static readonly string[] ComponentProjectNames =
    {
        $"{RootNamespace}.{ComponentType.Client}s",
        $"{RootNamespace}.{ComponentType.Manager}s",
        $"{RootNamespace}.{ComponentType.Processor}s",
        $"{RootNamespace}.{ComponentType.Accessor}s",
    };
}
