/*
 * Model for a conditional group shown in a modal whose content view is
 * "AgentConditionalGroup/EditableAgentConditionalGroup", carrying its fields, a filter and a
 * preview grid of agents.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent
{
    public class AgentConditionalGroupVM : ModalContentVM, IPelbefenCloneable
    {
        public AgentConditionalGroupVM()
		: base("AgentConditionalGroup/EditableAgentConditionalGroup")
        {
        }
        public Guid Id { get; set; }
        /// <summary>
        /// Name is required and limited to 255 characters; Description below is optional, with a
        /// 1024-character limit.
        /// </summary>
        [Required]
        [MaxLength(255)]
        [Display(Name = nameof(Name))]
        public string Name { get; set; }
        [MaxLength(1024)]
        [Display(Name = nameof(Description))]
        public string Description { get; set; }
        /// <summary>
        /// Filters, a string, and Filter, an IFilter, are separate properties; nothing in this
        /// class links them.
        /// </summary>
        public string Filters { get; set; }
        [Display(Name = "Agent count")]
        public int AgentCount { get; set; }
        [Display(Name = "Filter")]
        public IFilter Filter { get; set; }

        public AgentGridVM PreviewGrid { get; set; }
    }
}
