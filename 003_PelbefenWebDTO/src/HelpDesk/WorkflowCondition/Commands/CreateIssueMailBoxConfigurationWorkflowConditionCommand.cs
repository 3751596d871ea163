/*
 * Workflow-scoped form of the mailbox configuration condition create command, adding a WorkflowId
 * marked Required to the members it inherits from its base.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueMailBoxConfigurationWorkflowConditionCommand : CreateIssueMailBoxConfigurationConditionCommand
{
    /// <summary>
    /// Identifier of workflow <see cref="Workflow.WorkflowDto"/>
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid WorkflowId { get; set; }
}
