/*
 * MediatR request returning ICommandResult, built directly on IRequest rather than BaseQuery, with
 * the same issue and sub-ticket fields as the widget list query.
 */
using System;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

public class GetIssueLatestCommentQuery : IRequest<ICommandResult>
{
    public Guid IssueId { get; set; }
    public bool IncludeCommentsFromSubTickets { get; set; }
    public bool IncludeCommentsFromSubTicketsForUser { get; set; }
}
