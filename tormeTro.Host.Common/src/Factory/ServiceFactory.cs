/*
 * Wraps an IServiceProvider and attaches itself to each resolved instance deriving from
 * ServiceBase, so components can resolve further services through it. For and ForKeyed take one
 * required service and pass it through Resolve; ForMany returns all registrations of a type.
 */
using Microsoft.Extensions.DependencyInjection;
using tormeTro.Host.Common.Extensions;
using tormeTro.Host.Common.Factory.Base;

namespace tormeTro.Host.Common.Factory;

public sealed class ServiceFactory(IServiceProvider services)
{
    #region Properties .ctor

    internal IServiceProvider Services { get; } = services
        ?? throw new ArgumentNullException(nameof(services));

    #endregion

    #region  Methods (Public)

    public TService For<TService>() where TService : class
        => Resolve<TService>(Services.GetRequiredService<TService>());

    public TService ForKeyed<TService>(object key) where TService : class
        => Resolve<TService>(Services.GetRequiredKeyedService<TService>(key));

    public TService[] ForMany<TService>() where TService : class
    {
        var services = Services.GetServices<TService>();
        services.ThrowIfNull($"No services registered for {typeof(TService).Name}");
        foreach (var service in services)
        {
            AssignFactoryIfComponent<TService>(service);
        }
        return services.ToArray();
    }

    private TService Resolve<TService>(object? resolved) where TService : class
    {
        // GetRequiredService already throws when nothing is registered; this also rejects a
        // resolved object of the wrong type.
        if (resolved is not TService typed)
        {
            throw new InvalidOperationException($"Service {typeof(TService).Name} not registered.");
        }
        AssignFactoryIfComponent<TService>(typed);
        return typed;
    }

    #endregion

    #region  Methods (Private)

    private void AssignFactoryIfComponent<TService>(object? svc)
    {
        if (svc is ServiceBase comp)
        {
            // Runs on each resolution, so a shared instance gets the factory reassigned every time
            // it is handed out.
            comp.AssignFactory(this);
        }
    }

    #endregion
}
