/*
 * View model for the agent list page. It bundles the agents grid with the hardware and software
 * scan view models so one view can render all three.
 */
using Pelbefen.Web.Console.Models.AssetManagement.HardwareScan;
using Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Agent
{
    public class AgentListVM
    {
        public IGridReport AgentsGrid { get; set; }
        public ScanHardwareVM Hardware { get; set; }
        public ScanSoftwareGridsVM SoftwareGrids { get; set; }
    }
}
