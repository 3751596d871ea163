/*
 * Delete command for a comment template condition; all of its members come from DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands
{
    public class RemoveIssueCommentTemplateConditionCommand
        : DeleteCommand
    {
    }
}
