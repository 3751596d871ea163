/*
 * Maps one hardware scan row for EF Core. It is owned through nullable keys by an agent or a
 * network host and carries one child collection per element kind, which EF Core fills on load or
 * saves along with the scan.
 */
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;

/// <summary>
/// One hardware scan of a Windows agent or of a network host, with the element rows it found.
/// Each element row points back here through ScanWindowsId.
/// </summary>
public class ScanHardwareEF : HorizonEntityBase
{
    /// <summary>
    /// Both owner keys are nullable, so the model by itself permits a scan with either owner, both,
    /// or neither.
    /// </summary>
    public Guid? AgentId { get; set; }
    public AgentEF? Agent { get; set; }

    public Guid? NetworkHostId { get; set; }
    public NetworkHostEF? NetworkHost { get; set; }

    public DateTime? ScanDate { get; set; }

    /// <summary>
    /// Each collection starts as an empty list, so a new scan can take element rows before its
    /// first save without a null check. EF Core adds loaded rows to these same lists.
    /// </summary>
    public ICollection<ScanWindowsProcessorEF> Processors { get; set; } = new List<ScanWindowsProcessorEF>();
    public ICollection<ScanWindowsOperatingSystemEF> OperatingSystems { get; set; } = new List<ScanWindowsOperatingSystemEF>();
    public ICollection<ScanWindowsPhysicalMemoryEF> PhysicalMemory { get; set; } = new List<ScanWindowsPhysicalMemoryEF>();
    public ICollection<ScanWindowsBiosEF> Bios { get; set; } = new List<ScanWindowsBiosEF>();
    public ICollection<ScanWindowsDiskDriveEF> DiskDrives { get; set; } = new List<ScanWindowsDiskDriveEF>();
    public ICollection<ScanWindowsMotherboardEF> Motherboard { get; set; } = new List<ScanWindowsMotherboardEF>();
    public ICollection<ScanWindowsNetworkAdapterEF> NetworkAdapters { get; set; } = new List<ScanWindowsNetworkAdapterEF>();
    public ICollection<ScanWindowsVideoControllerEF> VideoControllers { get; set; } = new List<ScanWindowsVideoControllerEF>();
    public ICollection<ScanWindowsMonitorEF> Monitors { get; set; } = new List<ScanWindowsMonitorEF>();
    public ICollection<ScanWindowsUserAccountEF> UserAccounts { get; set; } = new List<ScanWindowsUserAccountEF>();
}
