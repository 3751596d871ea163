/*
 * Delete request for a workflow condition; it adds nothing to its base delete command.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands
{
    public class RemoveWorkflowConditionCommand : DeleteCommand
    {
    }
}
