/*
 * Changes the status of an existing run log, which is identified by the inherited update fields.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog.Commands;

public class UpdateAgentTaskScheduledLogCommand : UpdateCommand
{
    public AgentTaskLogStatus Status { get; set; }
}
