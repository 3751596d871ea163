using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// A backup (contacts, SMS or call log) a mobile agent uploaded as a file.
/// </summary>
public class MobileDeviceBackup : BaseModel
{
    public MobileDeviceBackup()
    {
        Id = Guid.NewGuid();
    }

    public Guid AgentId { get; set; }
    public Agent Agent { get; set; }
    public int BackupType { get; set; }
    public DateTime BackupDate { get; set; }
    public Guid FileId { get; set; }
    public FileResource File { get; set; }
}
