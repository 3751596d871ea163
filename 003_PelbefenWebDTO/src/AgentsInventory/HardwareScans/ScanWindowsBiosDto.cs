namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// A stored bios entry of a Windows hardware scan.
/// </summary>
public class ScanWindowsBiosDto : ScanWindowsElementDto
{
    public string Manufacturer { get; set; }
    public string SMBIOSBIOSVersion { get; set; }
}
