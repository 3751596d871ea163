/*
 * Extends the all-task-templates-done create command from the rule condition namespace with a
 * WorkflowId, which has no Required attribute.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueAllTaskTemplatesDoneWorkflowConditionCommand : CreateIssueAllTaskTemplatesDoneConditionCommand
{
    /// <summary>
    /// Identifier of <see cref="Workflow.WorkflowDto"/>
    /// </summary>
    public Guid WorkflowId { get; set; }
}
