namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// Win32 motherboard data as the Windows agent reads it from WMI.
/// </summary>
public class ScanWindowsMotherboardWmiDto : ScanWindowsElementWmiDto
{
    public string Manufacturer { get; set; }
    public string Product { get; set; }
    public string SerialNumber { get; set; }
}
