namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// Win32 processor data as the Windows agent reads it from WMI.
/// </summary>
public class ScanWindowsProcessorWmiDto : ScanWindowsElementWmiDto
{
    public string AssetTag { get; set; }
    public string Manufacturer { get; set; }
    public string SerialNumber { get; set; }
    public uint NumberOfLogicalProcessors { get; set; }
    public uint L2CacheSize { get; set; }
    public uint L3CacheSize { get; set; }
}
