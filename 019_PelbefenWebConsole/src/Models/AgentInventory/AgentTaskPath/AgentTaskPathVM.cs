/*
 * Modal form model for an agent task path's name, description and layout. The DTO constructor
 * copies only the id, name and description, so the layout stays null.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    public class AgentTaskPathVM : ModalContentVM
    {
        public AgentTaskPathVM() : base("AgentTaskPath/EditableAgentTaskPathView")
        { }
        public AgentTaskPathVM(AgentTaskPathDto agentTaskPath)
        : base("AgentTaskPath/EditableAgentTaskPathView")
        {
            this.Id = agentTaskPath.Id;
            this.Name = agentTaskPath.Name;
            this.Description = agentTaskPath.Description;
        }
        public Guid Id { get; set; }
        [Display(Name = "Name")]
        public string Name { get; set; }
        [Display(Name = "Description")]
        public string? Description { get; set; }
        public string? AgentTaskPathLayout { get; set; }
        /// <summary>
        /// Newtonsoft JSON serialization skips this flag.
        /// </summary>
        [JsonIgnore]
        public bool FromModal { get; set; }
    }
}
