/*
 * Template list query that adds no filters to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Queries
{
    public class GetIssueChecklistItemTemplateListQuery : BaseListQuery
    {
    }
}
