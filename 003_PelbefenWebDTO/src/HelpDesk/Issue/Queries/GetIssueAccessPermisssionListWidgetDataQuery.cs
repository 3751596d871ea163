/*
 * MediatR request for one issue, with a WithIssueCustomAttributes flag that defaults to false. Its
 * handler returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueAccessPermisssionListWidgetDataQuery : IRequest<ICommandResult>
{
    public Guid IssueId { get; set; }
    public bool WithIssueCustomAttributes { get; set; }
}
