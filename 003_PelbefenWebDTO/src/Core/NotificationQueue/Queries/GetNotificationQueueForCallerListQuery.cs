/*
 * Adds two optional integer filters, type and status, to BaseListQuery; the members match
 * GetNotificationQueueListQuery.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.NotificationQueue.Queries
{
    public class GetNotificationQueueForCallerListQuery : BaseListQuery
    {
        public int? NotificationType { get; set; }
        public int? NotificationStatus { get; set; }
    }
}
