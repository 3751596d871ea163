/*
 * Delete request for a comment type; adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;

public class DeleteIssueCommentTypeCommand : DeleteCommand
{
}
