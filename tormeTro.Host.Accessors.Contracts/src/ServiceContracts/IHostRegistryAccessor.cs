/*
 * Abstracts registry access: reading the host work folder, reading values by subkey and inserting
 * values.
 */
namespace tormeTro.Host.Accessors.Contracts.ServiceContracts;

public interface IHostRegistryAccessor
{
    string?   GetHostWorkFolder();
    bool      InsertHostRegistryValue(string subkey, string value);
    string?   GetValueFromRegistryByKey(string subkey);
}
