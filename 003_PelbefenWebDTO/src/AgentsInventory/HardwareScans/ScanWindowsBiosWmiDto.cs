namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// Win32 bios data as the Windows agent reads it from WMI.
/// </summary>
public class ScanWindowsBiosWmiDto : ScanWindowsElementWmiDto
{
    public string Manufacturer { get; set; }
    public string SMBIOSBIOSVersion { get; set; }
}
