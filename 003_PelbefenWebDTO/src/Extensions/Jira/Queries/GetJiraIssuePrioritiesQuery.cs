namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;

/// <summary>
/// Depricated: use <see cref="GetJiraIssuePrioritiesListQuery"/>
/// </summary>
public class GetJiraIssuePrioritiesQuery : Common.Queries.BaseQuery
{
}
