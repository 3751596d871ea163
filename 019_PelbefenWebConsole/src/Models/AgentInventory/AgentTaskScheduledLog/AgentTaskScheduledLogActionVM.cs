/*
 * Represents one action's execution log within a scheduled agent task run: status, duration, exit
 * code, output streams and the account it ran under. One constructor builds from an inline DTO and
 * creates a shallow parent log and an inline action definition from DTO fields. The other takes a
 * full DTO and a prebuilt action definition and leaves the parent log unset.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduledActionLog;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskScheduledLog
{
    public class AgentTaskScheduledLogActionVM
    {
        public AgentTaskScheduledLogActionVM()
        {
        }
        public AgentTaskScheduledLogActionVM(AgentTaskScheduledActionLogInlineDto dto)
        {
            this.Id = dto.Id;
            // dto.AgentTaskScheduledLog must not be null. The parent log gets an empty action list
            // rather than this instance, so there is no back reference from parent to child.
            this.AgentTaskScheduledLog = new AgentTaskScheduledLogVM
            {
                Id = dto.AgentTaskScheduledLog.Id,
                AgentId = dto.AgentTaskScheduledLog.AgentId,
                AgentName = dto.AgentTaskScheduledLog.AgentName,
                Status = dto.AgentTaskScheduledLog.Status,
                AgentTaskScheduledActionLogs = new List<AgentTaskScheduledLogActionVM>()
            };
            this.AgentTaskScheduledLogId = dto.AgentTaskScheduledLogId;
            this.AgentActionDefinitionId = dto.AgentActionDefinitionId;
            // The inline DTO supplies only the id and name, so the action definition carries
            // nothing more.
            this.AgentActionDefinition = new AgentActionDefinitionInlineVM() { Id = dto.AgentActionDefinitionId, Name = dto.AgentActionDefinitionName };
            this.Status = dto.Status;
            this.DurationInMilliseconds = dto.DurationInMilliseconds;
            this.ExitCode = dto.ExitCode;
            this.StandardOutput = dto.StandardOutput;
            this.ErrorOutput = dto.ErrorOutput;
            this.DomainName = dto.DomainName;
            this.UserAccount = dto.UserAccount;
        }
        public AgentTaskScheduledLogActionVM(AgentTaskScheduledActionLogDto dto, AgentActionDefinitionInlineVM agentActionDefinition)
        {
            this.Id = dto.Id;
            this.AgentTaskScheduledLogId = dto.AgentTaskScheduledLogId;
            this.AgentActionDefinitionId = dto.AgentActionDefinitionId;
            // The caller supplies the action definition, and AgentTaskScheduledLog stays null on
            // this path.
            this.AgentActionDefinition = agentActionDefinition;
            this.Status = dto.Status;
            this.DurationInMilliseconds = dto.DurationInMilliseconds;
            this.ExitCode = dto.ExitCode;
            this.StandardOutput = dto.StandardOutput;
            this.ErrorOutput = dto.ErrorOutput;
            this.DomainName = dto.DomainName;
            this.UserAccount = dto.UserAccount;
        }

        public Guid Id { get; set; }
        public AgentTaskScheduledLogVM AgentTaskScheduledLog { get; set; }
        public Guid AgentTaskScheduledLogId { get; set; }
        [Display(Name = "Action")]
        public AgentActionDefinitionInlineVM AgentActionDefinition { get; set; }
        /// <summary>
        /// The object and its id share the Action label.
        /// </summary>
        [Display(Name = "Action")]
        public Guid AgentActionDefinitionId { get; set; }
        [Display(Name = "Status")]
        public AgentTaskLogStatus Status { get; set; }
        [Display(Name = "Duration in milliseconds")]
        public int DurationInMilliseconds { get; set; }
        [Display(Name = "Exit code")]
        public int? ExitCode { get; set; }
        [Display(Name = "Standard output")]
        public string? StandardOutput { get; set; }
        [Display(Name = "Error output")]
        public string? ErrorOutput { get; set; }
        [Display(Name = "Domain name")]
        public string? DomainName { get; set; }
        [Display(Name = "User account")]
        public string? UserAccount { get; set; }
    }
}
