/*
 * Service component contract that exposes the host work folder as a string.
 */
using tormeTro.Host.Common.ServiceContracts;

namespace tormeTro.Host.Managers.Contracts.ServiceContracts
{
    public interface IHostRegistryManager : IServiceComponent
    {
        string GetHostWorkFolder();
    }
}
