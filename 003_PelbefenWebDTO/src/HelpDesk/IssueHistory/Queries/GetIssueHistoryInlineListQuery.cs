/*
 * Inline history list query with an optional IssueId.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHistory.Queries;

public class GetIssueHistoryInlineListQuery : BaseListQuery
{
    public Guid? IssueId { get; set; }
}
