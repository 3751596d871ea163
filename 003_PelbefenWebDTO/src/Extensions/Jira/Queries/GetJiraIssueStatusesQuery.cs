namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;

/// <summary>
/// Depricated: use <see cref="GetJiraIssueStatusesListQuery"/>
/// </summary>
public class GetJiraIssueStatusesQuery : Common.Queries.BaseQuery
{
}
