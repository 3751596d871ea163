namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;

/// <summary>
/// Row of the ScanWindowsPhysicalMemory table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class ScanWindowsPhysicalMemoryEF : HorizonEntityBase
{
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime InstallDate { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
    public Guid ScanWindowsId { get; set; }
    public AgentsInventory.HardwareScans.ScanHardwareEF ScanWindows { get; set; }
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
