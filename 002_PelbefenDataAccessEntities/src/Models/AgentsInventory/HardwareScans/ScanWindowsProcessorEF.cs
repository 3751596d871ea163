namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;

/// <summary>
/// Row of the ScanWindowsProcessor table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class ScanWindowsProcessorEF : HorizonEntityBase
{
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime InstallDate { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
    public Guid ScanWindowsId { get; set; }
    public AgentsInventory.HardwareScans.ScanHardwareEF ScanWindows { get; set; }
    public string AssetTag { get; set; }
    public string Manufacturer { get; set; }
    public string SerialNumber { get; set; }
    public uint NumberOfLogicalProcessors { get; set; }
    public uint L2CacheSize { get; set; }
    public uint L3CacheSize { get; set; }
}
