/*
 * Delete command for an issue category; all of its members come from DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands
{
    public class RemoveIssueCategoryCommand
        : DeleteCommand
    {
    }
}
