/*
 * Deletes a scheduled-run log using only the inherited delete-command fields.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;

public class DeleteAgentTaskScheduledLogCommand : DeleteCommand
{
}
