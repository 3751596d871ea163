/*
 * Deletes one workflow node using only DeleteCommand's members.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands
{
    public class DeleteWorkflowNodeCommand : DeleteCommand
    {
    }
}
