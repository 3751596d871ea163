/*
 * List query for stage-action menu items, with four optional ids: issue, person, workflow and
 * workflow stage.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetIssueWorkflowStageActionToBeProceededMenuItemListQuery : BaseListQuery
{
    public Guid? IssueId { get; set; }
    public Guid? PersonId { get; set; }
    public Guid? WorkflowId { get; set; }
    public Guid? WorkflowStageId { get; set; }
}
