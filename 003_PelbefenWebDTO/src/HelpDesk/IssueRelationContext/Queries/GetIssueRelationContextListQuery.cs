/*
 * List request for relation contexts. A null RelationType sends no type filter value.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries
{
    public class GetIssueRelationContextListQuery : BaseListQuery
    {
        public byte? RelationType { get; set; }
    }
}
