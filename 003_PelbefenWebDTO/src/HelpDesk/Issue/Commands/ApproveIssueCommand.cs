/*
 * Update command that adds no members, so it carries only what UpdateCommand defines.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class ApproveIssueCommand : UpdateCommand
{
}
