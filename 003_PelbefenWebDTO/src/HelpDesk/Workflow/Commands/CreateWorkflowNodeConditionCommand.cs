/*
 * Creates a condition node: the base node fields plus a non-nullable ConditionId.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class CreateWorkflowNodeConditionCommand : CreateWorkflowNodeCommand
{
    public Guid ConditionId { get; set; }
}
