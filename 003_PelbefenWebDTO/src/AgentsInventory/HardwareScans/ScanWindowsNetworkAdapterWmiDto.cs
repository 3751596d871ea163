namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// Win32 networkadapter data as the Windows agent reads it from WMI.
/// </summary>
public class ScanWindowsNetworkAdapterWmiDto : ScanWindowsElementWmiDto
{
}
