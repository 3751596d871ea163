/*
 * Adds no members to BaseListQuery; compare the NotAutomatic flag on
 * GetWorkflowStageActionListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetNotAutomaticWorkflowStageActionListQuery : BaseListQuery
{
}
