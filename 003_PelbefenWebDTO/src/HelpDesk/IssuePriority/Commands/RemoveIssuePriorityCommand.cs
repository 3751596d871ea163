/*
 * Delete request for an issue priority; adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriority.Commands;

public class RemoveIssuePriorityCommand : DeleteCommand
{
   
}
