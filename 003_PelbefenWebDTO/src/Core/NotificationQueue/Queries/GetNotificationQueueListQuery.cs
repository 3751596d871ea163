/*
 * Adds optional integer type and status filters to BaseListQuery, while NotificationQueueDto
 * exposes typed values instead.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.NotificationQueue.Queries
{
    public class GetNotificationQueueListQuery : BaseListQuery
    {
        public int? NotificationType { get; set; }
        public int? NotificationStatus { get; set; }
    }
}
