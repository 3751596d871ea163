/*
 * Single checklist item query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItem.Queries
{
    public class GetIssueChecklistItemQuery : BaseQuery
    {
    }
}
