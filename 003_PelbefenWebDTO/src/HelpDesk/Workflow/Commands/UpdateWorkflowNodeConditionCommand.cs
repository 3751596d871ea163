/*
 * Node update that points the node at a ConditionId.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class UpdateWorkflowNodeConditionCommand : UpdateWorkflowNodeCommand
{
    public Guid ConditionId { get; set; }
}
