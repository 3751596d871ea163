/*
 * Query with no added members, so it carries only what BaseQuery defines.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueAttributeWidgetQuery : BaseQuery
{
}
