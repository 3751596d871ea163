/*
 * Create command recording one notification for an agent: an int type code and a date that travels
 * as a long.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Commands;

public class CreateMobileDeviceNotificationCommand : CreateCommand
{
    public Guid AgentId { get; set; }
    public int NotificationType { get; set; }
    public long NotificationDate { get; set; }
}
