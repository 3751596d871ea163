/*
 * MediatR request for the external key of the given issue.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueExternalKeyQuery : IRequest<ICommandResult>
{
    public Guid IssueId { get; set; }
}
