/*
 * MediatR request, answered with a command result, that names the issue to look up.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueAuthorITMAgentIdQuery : IRequest<ICommandResult>
{
    public Guid IssueId { get; set; }
}
