/*
 * List query for workflow stage actions, with optional workflow and stage ids and a NotAutomatic
 * flag that is false when omitted.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetWorkflowStageActionListQuery : BaseListQuery
{
    public Guid? WorkflowId { get; set; }
    public Guid? WorkflowStageId { get; set; }
    public bool NotAutomatic { get; set; }
}
