/*
 * Delete request for a comment template; adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Commands;

public class RemoveIssueCommentTemplateCommand : DeleteCommand
{
    
}
