/*
 * Workflow-scoped CI type condition create command; its base comes from the rule condition
 * namespace, and it adds a Required WorkflowId.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueCITypeWorkflowConditionCommand : CreateIssueCITypeConditionCommand
{
    /// <summary>
    /// Identifier of target Workflow
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid WorkflowId { get; set; }
}
