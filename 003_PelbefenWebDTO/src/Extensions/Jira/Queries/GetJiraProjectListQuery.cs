/*
 * Adds no members to BaseListQuery; it only gives the Jira projects list request its own type.
 */
namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;

public class GetJiraProjectListQuery : Common.Queries.BaseListQuery
{
}
