/*
 * One scheduled occurrence of a task definition, holding its creation time, due time, status and
 * an Error string. AgentTaskScheduledLog rows refer to it through AgentTaskScheduledId.
 */
using System;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    public class AgentTaskScheduled : BaseModel
    {
        public Guid AgentTaskDefinitionId { get; set; }
        public virtual AgentTaskDefinition AgentTaskDefinition { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime ScheduledExecutionDate { get; set; }

        public AgentTaskScheduledStatus Status { get; set; }

        public string Error { get; set; }
    }
}
