using MediatR;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Extensions.Jira.Queries;

/// <summary>
/// Labels of one Jira issue.
/// </summary>
public class GetJiraIssueLabelsListQuery : DataQuery, IRequest<ICommandResult>
{
    public string JiraIssueId { get; set; }
}
