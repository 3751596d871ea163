/*
 * List request for priorities that adds only an optional IssueCategoryId to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriority.Queries
{
    public class GetIssuePriorityListInlineListQuery : BaseListQuery
    {
        public Guid? IssueCategoryId { get; set; }
    }
}
