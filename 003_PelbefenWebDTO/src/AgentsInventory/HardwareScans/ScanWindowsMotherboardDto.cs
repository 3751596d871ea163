namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// A stored motherboard entry of a Windows hardware scan.
/// </summary>
public class ScanWindowsMotherboardDto : ScanWindowsElementDto
{
    public string Manufacturer { get; set; }
    public string Product { get; set; }
    public string SerialNumber { get; set; }
}
