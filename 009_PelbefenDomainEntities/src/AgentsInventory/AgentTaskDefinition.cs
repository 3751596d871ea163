using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using System;

namespace Pelbefen.Domain.Entities.AgentsInventory
{
    /// <summary>
    /// Runs a task path either as an agent task or as a scheduled task, according to Type.
    /// </summary>
    public class AgentTaskDefinition : BaseModel
    {
        public string Name { get; set; }

        public AgentTaskPath AgentTaskPath { get; set; }
        public Guid AgentTaskPathId { get; set; }

        public TaskSchedulerDefinition TaskSchedulerDefinition { get; set; }
        /// <summary>
        /// Nullable, since only scheduled definitions need a scheduler.
        /// </summary>
        public Guid? TaskSchedulerDefinitionId { get; set; }

        /// <summary>
        ///  Defines the type of task execution the definition is used for (Agent task or schedule task)
        ///  until now there is no use case to execute same task definition in different context
        /// </summary>
        public AgentTaskDefinitionType Type { get; set; }

        /// <summary>
        /// The last run that was scheduled, which lets the scheduler tell whether the next run is
        /// due.
        /// </summary>
        public DateTime? LastScheduledExecutionDate { get; set; }
    }
}
