using tormeTro.Host.Accessors.RegistryAccess;
using tormeTro.Host.Managers.Registry;
using System.Threading.Tasks;

namespace tormeTro.Host.FilesReceiver.Helpers
{
    public static class LogTransformHelper
    {
        /// <summary>
        /// Ports read from the host registry values NslPort and NplPort; a missing value falls back
        /// to 5081 (NSL) and 5082 (NPL).
        /// </summary>
        public static Task<(int Nsl, int Npl)> GetEndpoints()
        {
            var registryAccessor = new HostRegistryAccessor();
            var nsl = int.Parse(registryAccessor.GetValueFromRegistryByKey("NslPort") ?? "5081");
            var npl = int.Parse(registryAccessor.GetValueFromRegistryByKey("NplPort") ?? "5082");
            return Task.FromResult((nsl, npl));
        }

        /// <summary>
        /// Throws when the registry holds no WorkFolder.
        /// </summary>
        public static string GetWorkFolder()
            => new HostRegistryManager(new HostRegistryAccessor()).GetHostWorkFolder();
    }
}
