/*
 * Adds no members to BaseListQuery; it only gives the Jira statuses list request its own type.
 */
namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;

public class GetJiraIssueStatusesListQuery : Common.Queries.BaseListQuery
{
}
