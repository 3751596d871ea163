/*
 * Delete command for an issue urgency that carries only what DeleteCommand defines.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands
{
    using Pelbefen.Web.DTO.Common.Commands;

    public class RemoveIssueUrgencyCommand : DeleteCommand
    {
    }
}
