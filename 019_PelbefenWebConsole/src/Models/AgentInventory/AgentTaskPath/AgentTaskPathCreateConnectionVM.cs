/*
 * Holds modal form state for creating a connection between two task path nodes: optional from and
 * to node ids with their display names, and the condition both as a filter object and as a string.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.DTO;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    public class AgentTaskPathCreateConnectionVM : ModalContentVM
    {
        public AgentTaskPathCreateConnectionVM() : base("AgentTaskPath/EditableConnectionDefinition")
        { }

        public Guid Id { get; set; }
        [Display(Name = "From")]
        public Guid? FromId { get; set; }
        public string FromName { get; set; }
        [Display(Name = "To")]
        public Guid? ToId { get; set; }
        public string ToName { get; set; }
        [Display(Name = "Condition")]
        public IFilter? Condition { get; set; }
        public string Conditions { get; set; }
    }
}
