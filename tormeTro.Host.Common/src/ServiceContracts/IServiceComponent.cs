namespace tormeTro.Host.Common.ServiceContracts;

/// <summary>
/// Marker for the host's service components (managers, engines, accessors).
/// </summary>
public interface IServiceComponent
{
}
