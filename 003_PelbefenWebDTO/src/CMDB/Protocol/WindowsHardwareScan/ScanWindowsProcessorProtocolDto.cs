namespace Pelbefen.Web.DTO.CMDB.Protocol.WindowsHardwareScan;

/// <summary>
/// A processor of the asset's last hardware scan, as printed on a protocol.
/// </summary>
public class ScanWindowsProcessorProtocolDto
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
    public string AssetTag { get; set; }
    public string Manufacturer { get; set; }
    public string SerialNumber { get; set; }
}
