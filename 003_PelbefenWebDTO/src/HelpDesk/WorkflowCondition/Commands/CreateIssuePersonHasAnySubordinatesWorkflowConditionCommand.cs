/*
 * Extends the person-has-any-subordinates create command from the rule condition namespace with a
 * WorkflowId that has no Required attribute.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

public class CreateIssuePersonHasAnySubordinatesWorkflowConditionCommand : CreateIssuePersonHasAnySubordinatesConditionCommand
{
    /// <summary>
    /// Identifier of target Workflow.
    /// </summary>
    public Guid WorkflowId { get; set; }
}
