/*
 * Marker base for accessors; adds nothing to ServiceBase factory wiring.
 */
namespace tormeTro.Host.Common.Factory.Base;

public abstract class AccessorBase : ServiceBase
{
}
