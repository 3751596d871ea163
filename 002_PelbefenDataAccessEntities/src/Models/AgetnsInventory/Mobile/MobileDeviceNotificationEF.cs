namespace Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

/// <summary>
/// Row of the MobileDeviceNotification table; its properties follow the transfer object it is mapped to and the columns its migrations add.
/// </summary>
public class MobileDeviceNotificationEF : HorizonEntityBase
{
    public int NotificationType { get; set; }
    public DateTime NotificationDate { get; set; }
    public Guid AgentId { get; set; }
    public AgentsInventory.AgentEF Agent { get; set; }
}
