/*
 * Workflow-scoped form of the attribute-value-exists-in-context condition create command, adding a
 * WorkflowId marked Required to the members it inherits.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueAttributeValueExistsInContextWorkflowConditionCommand : CreateIssueAttributeValueExistsInContextConditionCommand
{
    /// <summary>
    /// Identifier of target Workflow
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid WorkflowId { get; set; }
}
