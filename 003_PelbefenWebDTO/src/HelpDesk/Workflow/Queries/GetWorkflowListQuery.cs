/*
 * Adds no members to BaseListQuery; it only gives the workflow list request its own type.
 */
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetWorkflowListQuery : BaseListQuery
{
}
