/*
 * Project list query that adds no members to BaseListQuery.
 */
namespace Pelbefen.Web.DTO.HelpDesk.JiraProject.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;
    public class GetJiraProjectListQuery : BaseListQuery
    {
    }
}
