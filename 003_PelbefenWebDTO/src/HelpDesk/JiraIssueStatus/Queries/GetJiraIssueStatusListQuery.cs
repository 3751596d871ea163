/*
 * Status list query that adds no members to BaseListQuery.
 */
namespace Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetJiraIssueStatusListQuery : BaseListQuery
    {
    }
}
