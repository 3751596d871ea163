namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// A stored diskdrive entry of a Windows hardware scan.
/// </summary>
public class ScanWindowsDiskDriveDto : ScanWindowsElementDto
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
