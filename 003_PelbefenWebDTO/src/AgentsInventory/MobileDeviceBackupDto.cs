using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// A backup file uploaded by a mobile device.
/// </summary>
public class MobileDeviceBackupDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid AgentId { get; set; }
    public string AgentName { get; set; }
    public int BackupType { get; set; }
    public DateTime BackupDate { get; set; }
    public Guid FileId { get; set; }
    public string FileName { get; set; }
}
