/*
 * Carries one node of an organization-structure tree: its id, display name, node type, whether it
 * has children, and an optional agent status.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AgentInventory.Agent
{
    public class OrganizationStructureTreeViewNodeVM
    {
        public Guid id { get; set; }
        public String Name { get; set; }
        public Boolean hasChildren { get; set; }
        public OrganizationStructureNodeType NodeType { get; set; }
        /// <summary>
        /// Nullable, so a node may carry no status.
        /// </summary>
        public AgentStatus? AgentStatus { get; set; }
    }
}
