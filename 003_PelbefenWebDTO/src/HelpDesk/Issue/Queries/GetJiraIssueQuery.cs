/*
 * MediatR request for an external issue identified by its string id.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetJiraIssueQuery : IRequest<Common.Commands.ICommandResult>
{
    public string JiraIssueId { get; set; }
}
