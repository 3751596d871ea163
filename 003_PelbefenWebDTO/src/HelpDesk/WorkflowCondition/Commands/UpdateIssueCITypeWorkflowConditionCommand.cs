/*
 * Workflow-side name for the CI type update payload; it adds no members.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands
{
    public class UpdateIssueCITypeWorkflowConditionCommand : UpdateIssueCITypeConditionCommand
    {        
    }
}
