/*
 * Flat form of a video controller for a printed protocol. It has no base class, so Name,
 * Description, Caption and Status are declared here. The controller fields that follow have the
 * same names and types as ScanWindowsVideoControllerDto, so they copy over one to one.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol.WindowsHardwareScan;

/// <summary>
/// A videocontroller of the asset's last hardware scan, as printed on a protocol.
/// </summary>
public class ScanWindowsVideoControllerProtocolDto
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
    public string AdapterCompatibility { get; set; }
    public string AdapterDACType { get; set; }
    public uint AdapterRAM { get; set; }
    public uint CurrentBitsPerPixel { get; set; }
    public uint CurrentHorizontalResolution { get; set; }
    public ulong CurrentNumberOfColors { get; set; }
    public uint CurrentRefreshRate { get; set; }
    public uint CurrentVerticalResolution { get; set; }
    public string DriverVersion { get; set; }
    public string VideoModeDescription { get; set; }
    public string VideoProcessor { get; set; }
}
