/*
 * Supplies the host work folder read through the registry accessor. Null, empty or whitespace
 * values raise InvalidOperationException, so callers only ever receive a non-blank path.
 */
using tormeTro.Host.Accessors.Contracts.ServiceContracts;
using tormeTro.Host.Common.Factory.Base;
using tormeTro.Host.Managers.Contracts.ServiceContracts;
using System;

namespace tormeTro.Host.Managers.Registry;

public sealed class HostRegistryManager : ServiceBase, IHostRegistryManager
{
    private readonly IHostRegistryAccessor _registryAccessor;

    public HostRegistryManager(IHostRegistryAccessor registryAccessor)
    {
        _registryAccessor = registryAccessor;
    }

    public string GetHostWorkFolder()
    {
        var path = _registryAccessor.GetHostWorkFolder();
        // A blank value is treated the same as a missing one.
        if (string.IsNullOrWhiteSpace(path))
            throw new InvalidOperationException("WorkFolder não encontrado no registry.");
        return path;
    }
}
