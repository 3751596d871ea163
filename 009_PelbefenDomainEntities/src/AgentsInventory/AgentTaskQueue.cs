/*
 * A queue entry for one agent and one task path. Both keys are required Guids, and the entry holds
 * an AgentTaskQueueStatus and its creation time.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.AgentsInventory;
using System;

namespace Pelbefen.Domain.Entities.AgentsInventory
{

    public class AgentTaskQueue : BaseModel
    {
        public AgentTaskPath AgentTaskPath { get; set; }
        public Guid AgentTaskPathId { get; set; }

        public Agent Agent { get; set; }
        public Guid AgentId { get; set; }

        public AgentTaskQueueStatus Status { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
