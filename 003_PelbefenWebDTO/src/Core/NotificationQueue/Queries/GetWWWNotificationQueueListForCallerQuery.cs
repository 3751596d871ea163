/*
 * List request that adds no members, so only BaseListQuery settings apply.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.NotificationQueue.Queries
{
    public class GetWWWNotificationQueueListForCallerQuery : BaseListQuery
    {
    }
}
