/*
 * Workflow-scoped form of the impact condition create command, adding a WorkflowId marked
 * Required; the {0} in its message becomes the property name.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueImpactWorkflowConditionCommand : CreateIssueImpactConditionCommand
{
    /// <summary>
    /// Identifier of target Workflow
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid WorkflowId { get; set; }
}
