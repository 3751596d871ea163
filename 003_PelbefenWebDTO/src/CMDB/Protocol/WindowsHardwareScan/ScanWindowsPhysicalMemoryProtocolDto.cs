/*
 * Flat form of a memory module for a printed protocol. It has no base class, so Name, Description,
 * Caption and Status are declared here. The module fields that follow have the same names and
 * types as ScanWindowsPhysicalMemoryDto, so values copy over one to one, Capacity included as a
 * ulong.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol.WindowsHardwareScan;

/// <summary>
/// A physicalmemory of the asset's last hardware scan, as printed on a protocol.
/// </summary>
public class ScanWindowsPhysicalMemoryProtocolDto
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
    public string BankLabel { get; set; }
    public ulong Capacity { get; set; }
    public uint ConfiguredClockSpeed { get; set; }
    public string DeviceLocator { get; set; }
    public string Manufacturer { get; set; }
    public uint MaxVoltage { get; set; }
    public uint MinVoltage { get; set; }
    public string Model { get; set; }
    public string PartNumber { get; set; }
    public string SerialNumber { get; set; }
    public uint Speed { get; set; }
    public string Tag { get; set; }
}
