using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// A notification a mobile agent reported.
/// </summary>
public class MobileDeviceNotification : BaseModel
{
    public MobileDeviceNotification()
    {
        Id = Guid.NewGuid();
    }

    public Guid AgentId { get; set; }
    public int NotificationType { get; set; }
    public DateTime NotificationDate { get; set; }
}
