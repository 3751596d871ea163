/*
 * Inline issue list query with optional filters by issue type, parent, child and cost center.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueListInlineListQuery : BaseListQuery
{
    public Guid? IssueTypeId { get; set; }
    public Guid? ParentIssueId { get; set; }
    public Guid? ChildIssueId { get; set; }
    public Guid? CostCenterId { get; set; }
}
