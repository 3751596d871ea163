/*
 * Derives from Command directly rather than from a create, update or delete base, and adds no
 * members.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class OptimizeIssueListCommand : Command
{       
}
