/*
 * Adds an IssueId to BaseQuery as a non-nullable Guid.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.NotificationTemplate.Queries
{
    public class GetNotificationTemplateWithReplacedPlaceholdersQuery : BaseQuery
    {
        public Guid IssueId { get; set; }
    }
}
