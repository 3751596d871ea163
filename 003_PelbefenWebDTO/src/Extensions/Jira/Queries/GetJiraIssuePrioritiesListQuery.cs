/*
 * Adds no members to BaseListQuery; it only gives the Jira priorities list request its own type.
 */
namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;
public class GetJiraIssuePrioritiesListQuery : Common.Queries.BaseListQuery
{
}
