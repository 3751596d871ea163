/*
 * Priority list query that adds no members to BaseListQuery.
 */
namespace Pelbefen.Web.DTO.HelpDesk.JiraIssuePriority.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;
    public class GetJiraIssuePriorityListQuery : BaseListQuery
    {

    }
}
