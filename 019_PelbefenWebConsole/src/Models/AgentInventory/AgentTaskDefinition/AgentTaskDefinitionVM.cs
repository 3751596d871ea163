/*
 * Holds the form state for editing an agent task definition in a modal. It covers the task path
 * and optional scheduler it refers to, a scheduled execution date, and four id lists (agents,
 * organizational structures, location structures and conditional groups) that select targets. The
 * DTO constructor chains to the parameterless one, so the preview grid exists before any field is
 * copied.
 */
using Newtonsoft.Json;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskDefinition
{
    public class AgentTaskDefinitionVM : ModalContentVM
    {
        public AgentTaskDefinitionVM() : base("AgentTaskDefinition/EditableAgentTaskDefinitionView")
        {
            this.PreviewGrid = new AgentGridVM(true) { Unlocked = true };
        }
        public AgentTaskDefinitionVM(AgentTaskDefinitionDto dto) : this()
        {
            this.Id = dto.Id;
            // dto.AgentTaskPath must not be null, because the AgentTaskPathVM constructor reads
            // its Id, Name and Description. Type, TaskSchedulerDefinition, the date and the id
            // lists keep their defaults.
            this.AgentTaskPath = new AgentTaskPathVM(dto.AgentTaskPath);
            this.AgentTaskPathId = dto.AgentTaskPathId;
            this.TaskSchedulerDefinitionId = dto.TaskSchedulerDefinitionId;
        }

        public Guid Id { get; set; }
        public AgentTaskDefinitionType Type { get; set; }
        public AgentTaskPathVM? AgentTaskPath { get; set; }
        [Display(Name = "Task path")]
        public Guid AgentTaskPathId { get; set; }
        public TaskSchedulerDefinitionVM? TaskSchedulerDefinition { get; set; }
        [Display(Name = "Scheduler")]
        public Guid? TaskSchedulerDefinitionId { get; set; }
        [JsonIgnore]
        [Display(Name = "Preview")]
        public AgentGridVM PreviewGrid { get; set; }
        /// <summary>
        /// Defaults to the local time at construction, not UTC.
        /// </summary>
        public DateTime ScheduledExecutionDate { get; set; } = DateTime.Now;
        public List<Guid> AgentIds { get; set; } = new List<Guid>();
        public List<Guid> OrganizationalStructureIds { get; set; } = new List<Guid>();
        public List<Guid> LocationStructureIds { get; set; } = new List<Guid>();
        public List<Guid> AgentConditionalGroupIds { get; set; } = new List<Guid>();
    }
}
