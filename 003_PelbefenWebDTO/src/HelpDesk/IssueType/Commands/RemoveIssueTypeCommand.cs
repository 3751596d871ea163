/*
 * Adds no members. The target comes from DeleteCommand alone.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueType.Commands
{
    public class RemoveIssueTypeCommand : DeleteCommand
    {

    }
}
