/*
 * Marker base for engines; adds nothing to ServiceBase factory wiring.
 */
namespace tormeTro.Host.Common.Factory.Base;

public abstract class EngineBase : ServiceBase
{
}
