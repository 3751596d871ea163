namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// Win32 diskdrive data as the Windows agent reads it from WMI.
/// </summary>
public class ScanWindowsDiskDriveWmiDto : ScanWindowsElementWmiDto
{
    public string DeviceID { get; set; }
    public string FirmwareRevision { get; set; }
    public string InterfaceType { get; set; }
    public string Manufacturer { get; set; }
    public string Model { get; set; }
    public uint Partitions { get; set; }
    public string SerialNumber { get; set; }
    public ulong Size { get; set; }
}
