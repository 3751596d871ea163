/*
 * Holds one tree view node: a numeric id, a display name and whether the node has children.
 */
using Microsoft.AspNetCore.Html;
using Newtonsoft.Json.Linq;

namespace Pelbefen.Web.Console.Models.AgentInventory.HardwareScans
{
    public class AgentHardwareTreeViewNodeVM
    {
        public int id { get; set; }

        public string Name { get; set; }

        public bool hasChildren { get; set; }
    }
}
