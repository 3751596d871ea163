/*
 * Inline list query for the global issue search: search text, an open-issues flag and an optional
 * lower bound on creation time.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueGlobalSearchInlineListQuery : BaseListQuery
{
    public string GlobalSearch { get; set; }
    public bool OnlyOpenIssues { get; set; }
    public DateTime? CreatedLaterThan { get; set; }
}
