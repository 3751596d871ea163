/*
 * Single template query that adds no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Queries
{
    public class GetIssueChecklistItemTemplateQuery : BaseQuery
    {
    }
}
