/*
 * Workflow update for the last status change, built directly on the general date-difference update
 * payload with no added members.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands
{
    public class UpdateIssueStatusLastChangedDateDifferenceWorkflowConditionCommand : UpdateDateDifferenceConditionCommand
    {        
    }
}
