/*
 * Numeric attribute condition create command with an added WorkflowId, which has no validation
 * attribute on it.
 */
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssueNumericAttributeWorkflowConditionCommand : CreateIssueNumericAttributeConditionCommand
{
    /// <summary>
    /// Identifier of target Workflow
    /// </summary>
    public Guid WorkflowId { get; set; }
}
