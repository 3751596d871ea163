/*
 * Notification read model with an int type and a DateTime date, whereas the create command sends
 * the date as a long.
 */
using Pelbefen.Web.DTO.Common;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification;

public class MobileDeviceNotificationDto : BaseDto
{
    public int NotificationType { get; set; }
    public DateTime NotificationDate { get; set; }
}
