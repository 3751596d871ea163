/*
 * Delete request for an issue comment; adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;

public class RemoveIssueCommentCommand : DeleteCommand
{
    
}
