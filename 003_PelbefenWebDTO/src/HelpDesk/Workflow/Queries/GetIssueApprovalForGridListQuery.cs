/*
 * Adds nothing to BaseListQuery; it exists as a separate request type for the approval grid.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetIssueApprovalForGridListQuery : BaseListQuery
{
}
