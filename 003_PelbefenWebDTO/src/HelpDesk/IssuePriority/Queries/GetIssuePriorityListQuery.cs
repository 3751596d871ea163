/*
 * Same shape as the inline list query: BaseListQuery plus an optional IssueCategoryId.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriority.Queries
{
    public class GetIssuePriorityListQuery : BaseListQuery
    {
        public Guid? IssueCategoryId { get; set; }
    }
}
