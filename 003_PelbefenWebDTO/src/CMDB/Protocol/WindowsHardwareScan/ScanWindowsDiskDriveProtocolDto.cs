namespace Pelbefen.Web.DTO.CMDB.Protocol.WindowsHardwareScan;

/// <summary>
/// A diskdrive of the asset's last hardware scan, as printed on a protocol.
/// </summary>
public class ScanWindowsDiskDriveProtocolDto
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
    public string DeviceID { get; set; }
    public string FirmwareRevision { get; set; }
    public string InterfaceType { get; set; }
    public string Manufacturer { get; set; }
    public string Model { get; set; }
    public uint Partitions { get; set; }
    public string SerialNumber { get; set; }
    public ulong Size { get; set; }
}
