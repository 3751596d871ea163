namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// A stored operatingsystem entry of a Windows hardware scan.
/// </summary>
public class ScanWindowsOperatingSystemDto : ScanWindowsElementDto
{
}
