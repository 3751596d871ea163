/*
 * Observer condition create command for a workflow; it shares
 * CreateIssueRelatedPersonConditionCommand as its base with the related-person command and adds a
 * Required WorkflowId.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueRelatedObserverWorkflowConditionCommand : CreateIssueRelatedPersonConditionCommand
{
    /// <summary>
    /// Identifier of <see cref="Workflow.WorkflowDto"/>
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid WorkflowId { get; set; }
}
