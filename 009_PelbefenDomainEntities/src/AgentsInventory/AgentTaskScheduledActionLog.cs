/*
 * The result of one action within an agent's scheduled-task log. It belongs to one
 * AgentTaskScheduledLog and one action definition. It records status, duration, exit code, both
 * output streams, and the domain and account used.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    public class AgentTaskScheduledActionLog : BaseModel
    {
        public AgentTaskScheduledLog AgentTaskScheduledLog { get; set; }
        public Guid AgentTaskScheduledLogId { get; set; }

        public AgentActionDefinition AgentActionDefinition { get; set; }
        public Guid AgentActionDefinitionId { get; set; }

        public AgentTaskLogStatus Status { get; set; }

        public int DurationInMilliseconds { get; set; } 

        /// <summary>
        /// Nullable, so a run with no exit code is stored as null rather than 0.
        /// </summary>
        public int? ExitCode { get; set; }

        public string StandardOutput { get; set; }

        public string ErrorOutput { get; set; }

        public string DomainName { get; set; }

        public string UserAccount { get; set; }
    }
}
