/*
 * Groups a computer's operating system, names and network addresses; every member is nullable and
 * stays null until set.
 */
namespace tormeTro.Host.Accessors.Contracts.DataContracts;

public class ComputerMetadata
{
    public string? OperationalSystem { get; set; }
    public string? StrongName { get; set; }
    public string? ComputerName { get; set; }
    public List<NetworkAddress>? NetworksAddresses { get; set; }
}
