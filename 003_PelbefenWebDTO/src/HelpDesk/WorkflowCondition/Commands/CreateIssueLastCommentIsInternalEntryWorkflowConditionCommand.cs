/*
 * Workflow-scoped form of the last-comment-is-internal-entry condition create command, adding a
 * WorkflowId marked Required to the members it inherits.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueLastCommentIsInternalEntryWorkflowConditionCommand : CreateIssueLastCommentIsInternalEntryConditionCommand
{
    /// <summary>
    /// Identifier <see cref="Workflow.WorkflowDto"/>
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid WorkflowId { get; set; }
}
