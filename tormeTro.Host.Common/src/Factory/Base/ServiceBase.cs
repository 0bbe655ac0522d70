/*
 * Base for components handed out by ServiceFactory, which calls AssignFactory on them; reading
 * Factory before that throws InvalidOperationException.
 */
using tormeTro.Host.Common.Extensions;
using tormeTro.Host.Common.ServiceContracts;

namespace tormeTro.Host.Common.Factory.Base;

public abstract class ServiceBase : IServiceComponent
{
    #region Fields

    private ServiceFactory? _serviceFactory;

    #endregion

    #region Properties

    protected ServiceFactory Factory
    {
        get => _serviceFactory ?? throw new InvalidOperationException("Factory must not be null.");
        private set => _serviceFactory = value;
    }

    #endregion

    #region  Methods (Protected Internal)

    /// <summary>
    /// Only this method sets Factory, so an override that skips the base call leaves it unset.
    /// </summary>
    protected internal virtual void AssignFactory(ServiceFactory factory)
    {
        factory.ThrowIfNull("factory cannot be null.");
        Factory = factory;
    }

    #endregion
}
