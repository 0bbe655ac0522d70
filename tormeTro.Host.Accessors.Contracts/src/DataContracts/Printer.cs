/*
 * Describes one printer: its queue (name, driver, share, port), the physical device (maker, model,
 * serial), its network address, capability flags and extra DataEx fields.
 */
using tormeTro.Host.Common.Enums;

namespace tormeTro.Host.Accessors.Contracts.DataContracts;

public class Printer
{
    public int Id { get; set; }
    public PrinterTypes PrinterType { get; set; }
    public string? QueueName { get; set; }
    public string? QueueDriverName { get; set; }
    public string? QueueShareName { get; set; }
    public string? QueuePort { get; set; }
    public string? DeviceManufacturer { get; set; }
    public string? DeviceModelName { get; set; }
    public string? DeviceSerialNumber { get; set; }
    public string? AddressName { get; set; }
    public string? AddressPort { get; set; }
    public string? AddressMAC { get; set; }
    public bool IsCopier { get; set; }
    public bool IsFax { get; set; }
    public bool IsScan { get; set; }
    public bool IsColor { get; set; }
    public bool IsDuplex { get; set; }
    public bool IsLargeMedia { get; set; }
    public List<DataExField>? DataEx { get; set; }
    /// <summary>
    /// Separate from Id and PrinterDeviceID; the class does not keep these three ids consistent
    /// with each other.
    /// </summary>
    public int PrinterQueueID { get; set; }
    public int PrinterDeviceID { get; set; }
    /// <summary>
    /// ForceColorMono and ForceColorColor are independent flags, and nothing here stops both from
    /// being true at once.
    /// </summary>
    public bool ForceColorMono { get; set; }
    public bool ForceColorColor { get; set; }
    public TrustOriginTypes TrustOriginType { get; set; }
}
