/*
 * One network interface entry holding IP, mask and MAC address, all optional strings.
 */
namespace tormeTro.Host.Accessors.Contracts.DataContracts;

public class NetworkAddress
{
    public string? Ip { get; set; }
    public string? Mask { get; set; }
    public string? MacAddress { get; set; }
}
