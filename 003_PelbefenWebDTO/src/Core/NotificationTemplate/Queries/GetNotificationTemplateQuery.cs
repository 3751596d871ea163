/*
 * Single template request; all its members come from BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.NotificationTemplate.Queries
{
    public class GetNotificationTemplateQuery : BaseQuery
    {
    }
}
