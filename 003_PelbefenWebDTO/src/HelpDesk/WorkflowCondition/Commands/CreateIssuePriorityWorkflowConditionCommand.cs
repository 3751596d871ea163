/*
 * Workflow-scoped form of the priority condition create command, adding a WorkflowId marked
 * Required; the {0} in its message becomes the property name.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssuePriorityWorkflowConditionCommand : CreateIssuePriorityConditionCommand
{
    /// <summary>
    /// Identifier of <see cref="Workflow.WorkflowDto"/>
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid WorkflowId { get; set; }
}
