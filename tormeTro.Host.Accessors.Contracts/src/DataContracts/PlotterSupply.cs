/*
 * One plotter consumption entry: a named supply, its unit text and a numeric amount.
 */
namespace tormeTro.Host.Accessors.Contracts.DataContracts;

public class PlotterSupply
{
    public string? PlotterSupplyUnit { get; set; }
    public string? PlotterSupplyName { get; set; }
    public double PlotterSupplyValue { get; set; }
}
