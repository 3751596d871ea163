/*
 * Sets a new status on an existing task queue entry, which is identified by the inherited update
 * fields.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.AgentTaskQueues.Commands;

public class UpdateTaskQueueStatusCommand : UpdateCommand
{
    public AgentTaskQueueStatus Status { get; set; }
}
