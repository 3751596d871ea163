/*
 * Holds one video controller entry of a stored Windows hardware scan. Its fields have the same
 * names and types as ScanWindowsVideoControllerWmiDto, so a WMI record copies in with no
 * conversion. CurrentNumberOfColors is a ulong, because colour counts can pass uint range.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

/// <summary>
/// A stored videocontroller entry of a Windows hardware scan.
/// </summary>
public class ScanWindowsVideoControllerDto : ScanWindowsElementDto
{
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
