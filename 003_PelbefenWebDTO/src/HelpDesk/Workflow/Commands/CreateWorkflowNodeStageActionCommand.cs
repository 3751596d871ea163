/*
 * Create payload for a stage-action node: automatic and agent-only flags, ordering, optional form
 * and issue action, closed-ticket availability and person parameters.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class CreateWorkflowNodeStageActionCommand : CreateWorkflowNodeCommand
{        
    public bool IsAutomatic { get; set; }
    public bool OnlyForAgent { get; set; }
    public int OrderIndex { get; set; }
    public Guid? FormId { get; set; }
    public int? IssueAction { get; set; }
    public bool AvailableForClosedTicket { get; set; }
    public WorkflowNodePersonParametersDto PersonParameters { get; set; }
}
