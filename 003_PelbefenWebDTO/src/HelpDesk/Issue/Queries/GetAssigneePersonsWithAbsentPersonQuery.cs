/*
 * MediatR request keyed by one issue id; its handler returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetAssigneePersonsWithAbsentPersonQuery : IRequest<ICommandResult>
{
    public Guid IssueId { get; set; }
}
