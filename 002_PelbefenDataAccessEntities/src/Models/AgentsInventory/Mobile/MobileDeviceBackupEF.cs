using Pelbefen.DataAccess.Entities.Models.AgentsInventory;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;

/// <summary>
/// A backup a mobile agent uploaded, kept as a file resource.
/// </summary>
public class MobileDeviceBackupEF : HorizonEntityBase
{
    public Guid AgentId { get; set; }
    public AgentEF Agent { get; set; }

    public int BackupType { get; set; }
    public DateTime BackupDate { get; set; }

    public Guid FileId { get; set; }
    public FileResourceEF File { get; set; }
}
