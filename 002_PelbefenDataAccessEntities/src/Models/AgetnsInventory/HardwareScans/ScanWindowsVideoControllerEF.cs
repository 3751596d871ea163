namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;

/// <summary>
/// Row of the ScanWindowsVideoController table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class ScanWindowsVideoControllerEF : HorizonEntityBase
{
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime InstallDate { get; set; }
    public string Caption { get; set; }
    public string Status { get; set; }
    public Guid ScanWindowsId { get; set; }
    public AgentsInventory.HardwareScans.ScanHardwareEF ScanWindows { get; set; }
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
