/*
 * Holds one agent's scheduled task log entry: agent identity, scheduled task id and status, plus a
 * list of per-action logs. The inline DTO constructor starts that list empty and leaves Agent
 * unset.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledLog;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskScheduledLog
{
    public class AgentTaskScheduledLogVM
    {
        public AgentTaskScheduledLogVM() { }
        public AgentTaskScheduledLogVM(GetAgentTaskScheduledLogInlineDto dto)
        {
            this.Id = dto.Id;
            this.AgentId = dto.AgentId;
            this.AgentTaskScheduledId = dto.AgentTaskScheduledId;
            this.AgentName = dto.AgentName;
            this.Status = dto.Status;
            this.AgentTaskScheduledActionLogs = new List<AgentTaskScheduledLogActionVM>();
        }

        public Guid Id { get; set; }
        public Guid AgentId { get; set; }
        [Display(Name = "Agent name")]
        public string AgentName { get; set; }
        /// <summary>
        /// Agent shares the Agent name label with AgentName.
        /// </summary>
        [Display(Name = "Agent name")]
        public AgentGridInlineVM Agent { get; set; }
        public Guid AgentTaskScheduledId { get; set; }
        [Display(Name = "Status")]
        public AgentTaskLogStatus Status { get; set; }

        /// <summary>
        /// Null when the parameterless constructor is used; the DTO constructor sets an empty list.
        /// </summary>
        public List<AgentTaskScheduledLogActionVM> AgentTaskScheduledActionLogs { get; set; }
    }
}
