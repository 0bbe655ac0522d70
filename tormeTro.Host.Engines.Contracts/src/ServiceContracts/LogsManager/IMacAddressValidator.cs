/*
 * Normalises a possibly null MAC address string, with empty as the fallback result.
 */
namespace tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;

public interface IMacAddressValidator
{
    string NormalizeOrEmpty(string? mac);
}
