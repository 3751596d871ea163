/*
 * Update command resuming a checklist item; it adds no members to UpdateCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands
{
    public class ResumeIssueChecklistItemCommand : UpdateCommand
    {
    }
}
