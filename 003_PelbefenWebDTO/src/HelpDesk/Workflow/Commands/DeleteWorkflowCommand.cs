/*
 * Deletes a whole workflow using only DeleteCommand's members.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands
{
    public class DeleteWorkflowCommand : DeleteCommand
    {
    }
}
