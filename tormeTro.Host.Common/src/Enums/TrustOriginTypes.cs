/*
 * Bit flags for trust origins; Hardware is HardwareMF plus HardwareCollector, 24.
 */
namespace tormeTro.Host.Common.Enums;

[Flags]
public enum TrustOriginTypes
{
    SystemDefault = 1,
    Both = 2,
    Software = 4,
    HardwareMF = 8,
    HardwareCollector = 16,
    Hardware =
        HardwareMF
        | HardwareCollector
}
