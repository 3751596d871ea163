/*
 * Delete command for a checklist item template that adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Commands
{
    public class DeleteIssueChecklistItemTemplateCommand : DeleteCommand
    {
    }
}
