/*
 * Inline list of related issues, filtered by an optional parent, child and issue type system code.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueRelatedIssueInlineListQuery : BaseListQuery
{
    public Guid? ParentIssueId { get; set; }
    public Guid? ChildIssueId { get; set; }
    public Guid? IssueTypeSystemCode { get; set; }
}
