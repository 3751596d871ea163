/*
 * Holds one memory module entry of a stored Windows hardware scan, on top of
 * ScanWindowsElementDto. Capacity is a ulong, so it can hold values above 4,294,967,295, the most
 * a uint can hold.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// A stored physicalmemory entry of a Windows hardware scan.
/// </summary>
public class ScanWindowsPhysicalMemoryDto : ScanWindowsElementDto
{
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
