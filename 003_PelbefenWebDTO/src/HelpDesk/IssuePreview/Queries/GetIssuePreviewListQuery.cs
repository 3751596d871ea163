/*
 * Preview list query adding nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePreview.Queries;

public class GetIssuePreviewListQuery : BaseListQuery
{
}
