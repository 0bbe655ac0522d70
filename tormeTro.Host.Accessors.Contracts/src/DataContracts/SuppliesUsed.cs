/*
 * Per-job consumption of the four CMYK supplies, with one unit string shared by all four amounts.
 */
namespace tormeTro.Host.Accessors.Contracts.DataContracts;

public class SuppliesUsed
{
    public string? SupplyUnit { get; set; }
    public double SupplyCyan { get; set; }
    public double SupplyMagenta { get; set; }
    public double SupplyYellow { get; set; }
    public double SupplyBlack { get; set; }
}
