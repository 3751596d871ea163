namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// A stored processor entry of a Windows hardware scan.
/// </summary>
public class ScanWindowsProcessorDto : ScanWindowsElementDto
{
    public string AssetTag { get; set; }
    public string Manufacturer { get; set; }
    public string SerialNumber { get; set; }
    public uint NumberOfLogicalProcessors { get; set; }
    public uint L2CacheSize { get; set; }
    public uint L3CacheSize { get; set; }
}
