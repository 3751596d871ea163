/*
 * Update command closing a checklist item; it adds no members to UpdateCommand.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands
{
    public class CloseIssueChecklistItemCommand : UpdateCommand
    {
    }
}
