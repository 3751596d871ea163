/*
 * Records one hardware scan. The constructor gives every new scan a fresh Id, and AgentId or
 * NetworkHostId ties the scan to the source it came from. The element lists hold the components
 * found and start empty, so items can be added without null checks.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Networking;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One hardware scan of an agent's device or of a network host; the scanned elements refer to it
/// through their ScanWindowsId.
/// </summary>
public class ScanHardware : BaseModel
{
    public ScanHardware()
    {
        // Any later assignment of Id, for example when a stored row is loaded, replaces this
        // generated value.
        Id = Guid.NewGuid();
    }

    public Guid? AgentId { get; set; }
    public Agent Agent { get; set; }

    public Guid? NetworkHostId { get; set; }
    public NetworkHost NetworkHost { get; set; }

    public DateTime? ScanDate { get; set; }

    public List<ScanWindowsProcessor> Processors { get; set; } = new();
    public List<ScanWindowsOperatingSystem> OperatingSystems { get; set; } = new();
    public List<ScanWindowsPhysicalMemory> PhysicalMemory { get; set; } = new();
    public List<ScanWindowsBios> Bios { get; set; } = new();
    public List<ScanWindowsDiskDrive> DiskDrives { get; set; } = new();
    public List<ScanWindowsMotherboard> Motherboard { get; set; } = new();
    public List<ScanWindowsNetworkAdapter> NetworkAdapters { get; set; } = new();
    public List<ScanWindowsVideoController> VideoControllers { get; set; } = new();
    public List<ScanWindowsMonitor> Monitors { get; set; } = new();
    public List<ScanWindowsUserAccount> UserAccounts { get; set; } = new();
}
