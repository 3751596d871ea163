/*
 * Log of one scheduled task for one agent, with both keys required and an overall status.
 * AgentTaskScheduledActionLog rows point here to hold each action's detail.
 */
using System;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    public class AgentTaskScheduledLog : BaseModel
    {
        public Guid AgentId { get; set; }
        public Agent Agent { get; set; }

        public Guid AgentTaskScheduledId { get; set; }
        public AgentTaskScheduled AgentTaskScheduled { get; set; }

        public AgentTaskLogStatus Status { get; set; }
    }
}
