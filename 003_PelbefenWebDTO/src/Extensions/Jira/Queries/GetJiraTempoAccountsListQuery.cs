/*
 * List query for Jira Tempo accounts that carries a project key and search text.
 */
namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;

public class GetJiraTempoAccountsListQuery : Common.Queries.BaseListQuery
{
    public string ProjectKey { get; set; }
    public string Search { get; set; }
}
