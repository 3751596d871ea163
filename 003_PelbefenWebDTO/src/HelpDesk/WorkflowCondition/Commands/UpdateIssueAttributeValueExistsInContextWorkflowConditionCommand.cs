/*
 * Workflow-side name for the attribute-value-exists-in-context payload; it inherits the
 * rule-condition update type unchanged.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands
{
    public class UpdateIssueAttributeValueExistsInContextWorkflowConditionCommand : UpdateIssueAttributeValueExistsInContextRuleConditionCommand
    {        
    }
}
