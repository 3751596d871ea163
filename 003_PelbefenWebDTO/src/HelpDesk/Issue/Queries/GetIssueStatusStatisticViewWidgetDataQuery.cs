/*
 * MediatR request, answered with a command result, for status statistics of one issue's widget.
 */
using MediatR;
using Pelbefen.Shared.Common;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueStatusStatisticViewWidgetDataQuery : IRequest<Common.Commands.ICommandResult>
{
    public Guid IssueId { get; set; }
}
