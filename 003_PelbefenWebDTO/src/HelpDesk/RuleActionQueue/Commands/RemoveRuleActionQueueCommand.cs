/*
 * Delete request for a rule action queue entry; it adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionQueue.Commands
{
    public class RemoveRuleActionQueueCommand : DeleteCommand
    {
    }
}
