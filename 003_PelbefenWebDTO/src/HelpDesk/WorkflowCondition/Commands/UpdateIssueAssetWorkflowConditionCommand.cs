/*
 * Workflow-side name for the issue asset update payload; it adds no members.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands
{
    public class UpdateIssueAssetWorkflowConditionCommand : UpdateIssueAssetConditionCommand
    {        
    }
}
