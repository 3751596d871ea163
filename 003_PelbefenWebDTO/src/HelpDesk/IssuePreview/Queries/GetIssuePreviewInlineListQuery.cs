/*
 * Preview list query with a required, non-nullable IssueId.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePreview.Queries;

public class GetIssuePreviewInlineListQuery : BaseListQuery
{
    public Guid IssueId { get; set; }

}
