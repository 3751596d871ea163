/*
 * Stage-action node update with the same fields as CreateWorkflowNodeStageActionCommand, on top of
 * the shared name and description members.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class UpdateWorkflowNodeStageActionCommand : UpdateWorkflowNodeCommand
{        
    public bool IsAutomatic { get; set; }
    public bool OnlyForAgent { get; set; }
    public int OrderIndex { get; set; }
    public Guid? FormId { get; set; }
    public int? IssueAction { get; set; }
    public bool AvailableForClosedTicket { get; set; }
    public WorkflowNodePersonParametersDto PersonParameters { get; set; }
}
