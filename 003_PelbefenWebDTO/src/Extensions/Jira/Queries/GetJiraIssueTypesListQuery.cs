/*
 * List query for Jira issue types that carries a project id and a search string.
 */
namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;

public class GetJiraIssueTypesListQuery : Common.Queries.BaseListQuery
{
    public string ProjectId { get; set; }
    public string Search { get; set; }
}
