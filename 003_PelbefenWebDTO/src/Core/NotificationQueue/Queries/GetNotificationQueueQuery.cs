/*
 * Single notification queue query that adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.NotificationQueue.Queries
{
    public class GetNotificationQueueQuery : BaseQuery
    {
    }
}
