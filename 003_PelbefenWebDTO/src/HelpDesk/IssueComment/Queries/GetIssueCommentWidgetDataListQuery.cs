/*
 * List query for one required IssueId, with two flags about including comments from sub-tickets.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

public class GetIssueCommentWidgetDataListQuery : BaseListQuery
{
    public Guid IssueId { get; set; }
    public bool IncludeCommentsFromSubTickets { get; set; }
    public bool IncludeCommentsFromSubTicketsForUser { get; set; }
}
