namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// A stored networkadapter entry of a Windows hardware scan.
/// </summary>
public class ScanWindowsNetworkAdapterDto : ScanWindowsElementDto
{
}
