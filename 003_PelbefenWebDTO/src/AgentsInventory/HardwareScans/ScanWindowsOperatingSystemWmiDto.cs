namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// Win32 operatingsystem data as the Windows agent reads it from WMI.
/// </summary>
public class ScanWindowsOperatingSystemWmiDto : ScanWindowsElementWmiDto
{
}
