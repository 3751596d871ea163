/*
 * Single preview query adding nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePreview.Queries;

public class GetIssuePreviewQuery : BaseQuery
{
   
}
