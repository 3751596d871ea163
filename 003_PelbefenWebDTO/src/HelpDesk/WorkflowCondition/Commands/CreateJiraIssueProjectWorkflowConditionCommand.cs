/*
 * Workflow-bound form of the issue project condition payload; its WorkflowId carries no validation
 * attribute.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands
{
    public class CreateJiraIssueProjectWorkflowConditionCommand : CreateJiraIssueProjectConditionCommand
    {
        public Guid WorkflowId { get; set; }
    }
}
