using Microsoft.Extensions.DependencyInjection;
using tormeTro.Host.Common.Factory;
using tormeTro.Host.Common.Infrastructure;

namespace tormeTro.Host.Tests;

/// <summary>
/// Wires the components as the program does: AddServiceComponents, then ServiceFactory from a scope.
/// </summary>
internal static class Services
{
    public static ServiceFactory Factory(Action<IServiceCollection>? configure = null)
    {
        var services = new ServiceCollection().AddServiceComponents();
        configure?.Invoke(services);
        return services.BuildServiceProvider().CreateScope().ServiceProvider.GetRequiredService<ServiceFactory>();
    }

    public static string TempFolder()
        => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tormeTro-tests", Guid.NewGuid().ToString("N"))).FullName;
}
