/*
 * List query adding an optional IssueId to BaseListQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

public class GetIssueCommentListQuery : BaseListQuery
{
    public Guid? IssueId { get; set; }
}
