/*
 * Pairs two integer color levels, middle and full; no range is enforced.
 */
namespace tormeTro.Host.Accessors.Contracts.DataContracts;

public class ColorLevels
{
    public int MiddleColor { get; set; }
    public int FullColor { get; set; }
}
