using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Networking;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

/// <summary>
/// One hardware scan of an agent's device or of a network host; the scanned elements refer to it
/// through their ScanWindowsId.
/// </summary>
public class ScanHardware : BaseModel
{
    public Guid? AgentId { get; set; }
    public Agent Agent { get; set; }

    public Guid? NetworkHostId { get; set; }
    public NetworkHost NetworkHost { get; set; }

    public DateTime? ScanDate { get; set; }

    public List<ScanWindowsMonitor> Monitors { get; set; } = new();
    public List<ScanWindowsUserAccount> UserAccounts { get; set; } = new();
}
