/*
 * Delete command for a work log entry that carries only what DeleteCommand defines.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands
{
    using Pelbefen.Web.DTO.Common.Commands;

    public class RemoveIssueWorkLogCommand : DeleteCommand
    {
    }
}
